/*
 * Keeps a radio system's settings in two places: a fixed-layout byte row, _data, shaped as a
 * system-table row, and ordinary properties for the IDs, GUID, color, description and last
 * checksum. Each row-backed property reads and writes one slot of _data, so GetData and SetData
 * move only the row bytes and leave the other properties untouched. The constructor must create
 * _data before any setter runs, because every setter writes into it. SystemModelHelper reads two
 * of the same offsets from a raw row without building a model.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GalraDor.TaurusConfigurator.Data.Models
{
    /// <summary>
    /// Row layout: byte 0 is the system code; 1 and 2 are network channels A and B; 3 to 5 are the
    /// external jamming level, duration and action; 6 to 8 are backup network channels C to E; 9 to
    /// 11 are backup field channels C to E; 12 is the last edit source; 13 is the discovery flag;
    /// 14 to 17 hold the view and edit passwords as two-byte values. The row must therefore hold at
    /// least 18 bytes.
    /// </summary>
    public class SystemModel : ITrackableModel<SystemModel>, IEquatable<SystemModel>
    {
        #region Fields

        /// <summary>
        /// Vettore che memorizza i dati dell'SystemModel.
        /// </summary>
        private readonly byte[] _data;

        #endregion

        #region Default values

        private const string DEFAULT_COLOR = "#FF00BFFF";
        private static readonly string DEFAULT_DESCRIPTION = GettextHelper.Catalog.GetString("New system");
        public const byte DEFAULT_SYSTEM_CODE = 0x25;
        private const sbyte DEFAULT_EXTERNAL_JAMMING_LEVEL = -75;
        private const byte DEFAULT_EXTERNAL_JAMMING_DURATION = 40;
        private const ExternalJammingAction DEFAULT_EXTERNAL_JAMMING_ACTION = ExternalJammingAction.DisplayOnly;
        /// <summary>
        /// Because these backup channel defaults are null and the setters store null as 0xFF, a new
        /// system has no backup channels.
        /// </summary>
        private static readonly RadioChannel? DEFAULT_BACKUP_NETWORK_CHANNEL_C = null;
        private static readonly RadioChannel? DEFAULT_BACKUP_NETWORK_CHANNEL_D = null;
        private static readonly RadioChannel? DEFAULT_BACKUP_NETWORK_CHANNEL_E = null;
        private static readonly RadioChannel? DEFAULT_BACKUP_FIELD_CHANNEL_C = null;
        private static readonly RadioChannel? DEFAULT_BACKUP_FIELD_CHANNEL_D = null;
        private static readonly RadioChannel? DEFAULT_BACKUP_FIELD_CHANNEL_E = null;
        private const bool TEMP_DEFAULT_NEED_DISCOVERY = false;
        private const SystemEditSource TEMP_LAST_EDIT_SOURCE = SystemEditSource.TauREX;
        public const ushort DEFAULT_PASSWORD_VIEW = 1;
        public const ushort DEFAULT_PASSWORD_EDIT = 2;
        public static readonly uint? DEFAULT_LAST_CHECKSUM = null;

        #endregion

        #region Properties

        public int SiteID { get; set; }

        public int SystemID { get; set; }

        public Guid? GUID { get; set; }

        public string Description { get; set; }

        public string Color { get; set; }

        public byte SystemCode
        {
            get
            {
                return _data[0];
            }
            set
            {
                _data[0] = value;
            }
        }

        public RadioChannel NetworkChannelA
        {
            get
            {
                return (RadioChannel)_data[1];
            }
            set
            {
                _data[1] = (byte)value;
            }
        }

        public RadioChannel NetworkChannelB
        {
            get
            {
                return (RadioChannel)_data[2];
            }
            set
            {
                _data[2] = (byte)value;
            }
        }

        /// <summary>
        /// The level is a signed byte stored bit for bit: the default -75 is written as 0xB5 (181)
        /// and reads back as -75.
        /// </summary>
        public sbyte ExternalJammingLevel
        {
            get
            {
                return (sbyte)_data[3];
            }
            set
            {
                _data[3] = (byte)value;
            }
        }

        public byte ExternalJammingDuration
        {
            get
            {
                return _data[4];
            }
            set
            {
                _data[4] = value;
            }
        }

        public ExternalJammingAction ExternalJammingAction
        {
            get
            {
                return (ExternalJammingAction)_data[5];
            }
            set
            {
                _data[5] = (byte)value;
            }
        }

        /// <summary>
        /// In a backup slot, 0xFF means no channel: setting null writes 0xFF, and reading 0xFF
        /// gives null, so a channel value of 0xFF is never returned. The same rule holds for the
        /// five other backup channels below.
        /// </summary>
        public RadioChannel? BackupNetworkChannelC
        {
            get
            {
                if (_data[6] == 0xFF)
                    return null;
                else
                    return (RadioChannel)_data[6];
            }
            set
            {
                if (value.HasValue)
                    _data[6] = (byte)value.Value;
                else
                    _data[6] = 0xFF;
            }
        }

        public RadioChannel? BackupNetworkChannelD
        {
            get
            {
                if (_data[7] == 0xFF)
                    return null;
                else
                    return (RadioChannel)_data[7];
            }
            set
            {
                if (value.HasValue)
                    _data[7] = (byte)value.Value;
                else
                    _data[7] = 0xFF;
            }
        }

        public RadioChannel? BackupNetworkChannelE
        {
            get
            {
                if (_data[8] == 0xFF)
                    return null;
                else
                    return (RadioChannel)_data[8];
            }
            set
            {
                if (value.HasValue)
                    _data[8] = (byte)value.Value;
                else
                    _data[8] = 0xFF;
            }
        }

        public RadioChannel? BackupFieldsChannelC
        {
            get
            {
                if (_data[9] == 0xFF)
                    return null;
                else
                    return (RadioChannel)_data[9];
            }
            set
            {
                if (value.HasValue)
                    _data[9] = (byte)value.Value;
                else
                    _data[9] = 0xFF;
            }
        }

        public RadioChannel? BackupFieldsChannelD
        {
            get
            {
                if (_data[10] == 0xFF)
                    return null;
                else
                    return (RadioChannel)_data[10];
            }
            set
            {
                if (value.HasValue)
                    _data[10] = (byte)value.Value;
                else
                    _data[10] = 0xFF;
            }
        }

        public RadioChannel? BackupFieldsChannelE
        {
            get
            {
                if (_data[11] == 0xFF)
                    return null;
                else
                    return (RadioChannel)_data[11];
            }
            set
            {
                if (value.HasValue)
                    _data[11] = (byte)value.Value;
                else
                    _data[11] = 0xFF;
            }
        }

        public SystemEditSource LastEditSource
        {
            get
            {
                return (SystemEditSource)_data[12];
            }
            set
            {
                _data[12] = (byte)value;
            }
        }

        public bool NeedDiscovery
        {
            get
            {
                // Only bit 0 counts, so 0x01 and 0xFF read as true and 0x02 reads false. The
                // setter writes exactly 0 or 1, which clears the other bits.
                return (_data[13] & 0x01) != 0; // Bool is &1
            }
            set
            {
                _data[13] = (byte)(value ? 1 : 0);
            }
        }

        public ushort PasswordView
        {
            get
            {
                // BitConverter uses the machine's byte order. On a little-endian machine, the
                // default 1 sits in the row as bytes 0x01, 0x00 at offsets 14 and 15.
                return BitConverter.ToUInt16(_data, 14);
            }
            set
            {
                byte[] valueBytes = BitConverter.GetBytes(value);
                Array.Copy(valueBytes, 0, _data, 14, 2);
            }
        }

        public ushort PasswordEdit
        {
            get
            {
                return BitConverter.ToUInt16(_data, 16);
            }
            set
            {
                byte[] valueBytes = BitConverter.GetBytes(value);
                Array.Copy(valueBytes, 0, _data, 16, 2);
            }
        }

        /// <summary>
        /// Gets last checksum calculated on this system. This information is used to import new informations correctly.
        /// </summary>
        public uint? LastChecksum { get; set; }


        #endregion

        /// <summary>
        /// Starts from an empty system-table row and then sets every row slot listed in the layout.
        /// Random.Next(256) excludes 256, so the system code is between 0 and 255. Channels A and B
        /// come from the frequency band's defaults. Each call creates its own Random instance.
        /// </summary>
        public SystemModel(FrequencyBand frequencyBand)
        {
            // Crea una riga vuota per il _data
            _data = TableHelper.CreateEmptyRow(TableID.SystemTable, 0xFF);

            SiteID = 0;
            SystemID = 0;
            GUID = null;

            Color = DEFAULT_COLOR;
            Description = DEFAULT_DESCRIPTION;
            Random rng = new Random();
            SystemCode = (byte)rng.Next(256);
            NetworkChannelA = frequencyBand.GetDefaultNetworkChannelA();
            NetworkChannelB = frequencyBand.GetDefaultNetworkChannelB();
            ExternalJammingLevel = DEFAULT_EXTERNAL_JAMMING_LEVEL;
            ExternalJammingDuration = DEFAULT_EXTERNAL_JAMMING_DURATION;
            ExternalJammingAction = DEFAULT_EXTERNAL_JAMMING_ACTION;
            BackupNetworkChannelC = DEFAULT_BACKUP_NETWORK_CHANNEL_C;
            BackupNetworkChannelD = DEFAULT_BACKUP_NETWORK_CHANNEL_D;
            BackupNetworkChannelE = DEFAULT_BACKUP_NETWORK_CHANNEL_E;
            BackupFieldsChannelC = DEFAULT_BACKUP_FIELD_CHANNEL_C;
            BackupFieldsChannelD = DEFAULT_BACKUP_FIELD_CHANNEL_D;
            BackupFieldsChannelE = DEFAULT_BACKUP_FIELD_CHANNEL_E;
            LastEditSource = TEMP_LAST_EDIT_SOURCE;
            NeedDiscovery = TEMP_DEFAULT_NEED_DISCOVERY;
            PasswordEdit = DEFAULT_PASSWORD_EDIT;
            PasswordView = DEFAULT_PASSWORD_VIEW;
            LastChecksum = DEFAULT_LAST_CHECKSUM;
        }

        /// <summary>
        /// Runs the band-based constructor first, so only the two IDs differ from its defaults.
        /// </summary>
        public SystemModel(int siteID, int systemID, FrequencyBand frequencyBand) : this(frequencyBand)
        {
            SiteID = siteID;
            SystemID = systemID;
        }
        /// <summary>
        /// Creates its own row before calling CopyTo, because CopyTo copies bytes into the target's
        /// existing array rather than replacing it.
        /// </summary>
        public SystemModel(SystemModel source)
        {
            System.Diagnostics.Debug.Assert(source != null);

            // Init new fields
            _data = TableHelper.CreateEmptyRow(TableID.SystemTable, 0xFF);
            // Copy source to me
            source.CopyTo(this);
        }

        public byte[] GetData() => TableHelper.CreateRowCopy(_data);
        /// <summary>
        /// Overwrites the row in place from the caller's array, whose length should equal _data's;
        /// an array shorter than the row makes Array.Copy throw. The IDs, GUID, color, description
        /// and checksum keep their values.
        /// </summary>
        public void SetData(byte[] data)
        {
            System.Diagnostics.Debug.Assert(data != null && data.Length == _data.Length);

            // Override the _data fields and keep the other properties
            Array.Copy(data, _data, _data.Length);
        }

        /// <summary>
        /// Copies the row bytes into the target's own array and then the separate properties, so
        /// both kinds of state end up equal. The target's row must be at least as long as this
        /// one's.
        /// </summary>
        public void CopyTo(SystemModel target)
        {
            System.Diagnostics.Debug.Assert(target != null);

            // Copy _data: useless if you already copied the different properties
            Array.Copy(_data, target._data, _data.Length);

            // Copy other properties
            target.SiteID = SiteID;
            target.SystemID = SystemID;
            target.GUID = GUID;
            target.Color = Color;
            target.Description = Description;
            target.LastChecksum = LastChecksum;
        }

        /// <summary>
        /// Two systems are equal when they have the same IDs, color, description and checksum and
        /// byte-for-byte identical rows; GUID is not compared. other must not be null.
        /// </summary>
        public bool Equals(SystemModel other)
        {
            System.Diagnostics.Debug.Assert(other != null);

            return
                SiteID == other.SiteID &&
                SystemID == other.SystemID &&
                string.Equals(Color, other.Color) &&
                string.Equals(Description, other.Description) &&
                LastChecksum == other.LastChecksum &&
                Enumerable.SequenceEqual(_data, other._data);
        }

        /// <summary>
        /// Uses the copy constructor, so the clone owns a separate row array.
        /// </summary>
        public SystemModel Clone()
        {
            var target = new SystemModel(this);
            return target;
        }
    }



    public static class SystemModelHelper
    {
        /// <summary>
        /// Reads the system code at offset 0 of a raw system-table row, the same slot as
        /// SystemCode, without creating a SystemModel.
        /// </summary>
        public static byte GetSystemCode(byte[] rowData)
        {
            System.Diagnostics.Debug.Assert(rowData != null);

            return rowData[0];
        }

        /// <summary>
        /// Offset 12 holds the last edit source, the same slot that LastEditSource reads.
        /// </summary>
        public static SystemEditSource GetLastEditSource(byte[] rowData)
        {
            System.Diagnostics.Debug.Assert(rowData != null);

            return (SystemEditSource)rowData[12];
        }
    }
}
