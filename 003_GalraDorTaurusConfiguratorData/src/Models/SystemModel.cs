/*
 * Holds one alarm system's settings in two kinds of storage. The IDs, GUID, description, colour
 * and last checksum are ordinary properties. Every radio, jamming, flag and password setting is
 * packed into one fixed-length system-table row. Each row-backed property reads or writes its own
 * byte offset in _data, so GetData and SetData can move the row as raw bytes. A new instance gets
 * a random system code and band-dependent network channels. Copies are made by allocating a row
 * and letting CopyTo overwrite it in place. Equals compares every field except GUID.
 */
using System;
using System.Diagnostics;
using System.Linq;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GetText;

namespace GalraDor.TaurusConfigurator.Data.Models
{
    public class SystemModel : ITrackableModel<SystemModel>, IEquatable<SystemModel>
    {
        #region Constants
        /// <summary>
        /// Looked up through the GetText catalog once, when the type is first initialized, so every
        /// later instance gets the text in the language active at that moment.
        /// </summary>
        private static readonly string DEFAULT_DESCRIPTION = GettextHelper.Catalog.GetString("New system");
        private const string DEFAULT_COLOR = "#FF00BFFF";                                           // Default color

        public const byte DEFAULT_SYSTEM_CODE = 37;                                                 // Default system code
        private static readonly RadioChannel? DEFAULT_BACKUP_NETWORK_CHANNEL_C = null;              // Default backup network channel C
        private static readonly RadioChannel? DEFAULT_BACKUP_NETWORK_CHANNEL_D = null;              // Default backup network channel D
        private static readonly RadioChannel? DEFAULT_BACKUP_NETWORK_CHANNEL_E = null;              // Default backup network channel E
        private static readonly RadioChannel? DEFAULT_BACKUP_FIELD_CHANNEL_C = null;                // Default backup field channel C
        private static readonly RadioChannel? DEFAULT_BACKUP_FIELD_CHANNEL_D = null;                // Default backup field channel D
        private static readonly RadioChannel? DEFAULT_BACKUP_FIELD_CHANNEL_E = null;                // Default backup field channel E
        private const sbyte DEFAULT_EXTERNAL_JAMMING_LEVEL = -75;                                   // Default external jamming level
        private const byte DEFAULT_EXTERNAL_JAMMING_DURATION = 40;                                  // Default external jamming duration
        private const ExternalJammingAction DEFAULT_EXTERNAL_JAMMING_ACTION = ExternalJammingAction.DisplayOnly;   // Default external jamming action
        private const bool TEMP_DEFAULT_NEED_DISCOVERY = false;                                                     // Temporary default value for need-for-discovery flag
        private const SystemEditSource TEMP_LAST_EDIT_SOURCE = SystemEditSource.TauREX;                             // Temporary default value for last-edit-source flag
        public static readonly uint? DEFAULT_LAST_CHECKSUM = null;                                                  // Default last checksum
        public const ushort DEFAULT_PASSWORD_VIEW = 0x0001;                                         // Default password for viewing system properties
        public const ushort DEFAULT_PASSWORD_EDIT = 0x0002;                                         // Default password for editing system properties
        #endregion

        #region Private variables
        /// <summary>
        /// Raw row behind all byte-backed properties. Layout: 0 code, 1–2 network channels A/B, 3
        /// jamming level, 4 jamming duration, 5 jamming action, 6–8 backup network C–E, 9–11 backup
        /// field C–E, 12 last edit source, 13 flags, 14–15 view password, 16–17 edit password. The
        /// array is created once per instance and only overwritten in place, so its length never
        /// changes.
        /// </summary>
        private readonly byte[] _data;
        #endregion

        #region Column properties
        /// <summary>
        /// Neither ID lives in the row, so GetData and SetData don't carry them; from outside they
        /// change only through OverwriteSiteID and OverwriteSystemID.
        /// </summary>
        public int SiteID { get; private set; }                                                                 // ID of site this system belongs to
        public int SystemID { get; private set; }                                                               // ID of this system within its site
        public Guid? GUID { get; set; }                                                                         // The system's GUID (Nullable while it's not saved yet)
        public string Description { get; set; }                                                                 // The system's description
        public string Color { get; set; }                                                                       // The system's color
        #endregion

        #region Properties stored in byte-array
        public byte SystemCode                                                                                  // The system's code
        {
            // SystemModelHelper.GetSystemCode reads the same offset from a raw row, so both must
            // move together.
            get => _data[0];
            set => _data[0] = value;
        }
        public RadioChannel NetworkChannelA                                                                     // Network channel A
        {
            get => (RadioChannel)_data[1];
            set => _data[1] = (byte)value;
        }
        public RadioChannel NetworkChannelB                                                                     // Network channel B
        {
            get => (RadioChannel)_data[2];
            set => _data[2] = (byte)value;
        }
        public sbyte ExternalJammingLevel                                                                       // External jamming level
        {
            get => (sbyte)_data[3];
            // The cast keeps the bit pattern: the default -75 is stored as 0xB5 (181), and the
            // getter's sbyte cast turns it back into -75.
            set => _data[3] = (byte)value;
        }
        public byte ExternalJammingDuration                                                                     // External jamming duration (in seconds)
        {
            get => _data[4];
            set => _data[4] = value;
        }
        public ExternalJammingAction ExternalJammingAction                                                      // External jamming action
        {
            get => (ExternalJammingAction)_data[5];
            set => _data[5] = (byte)value;
        }
        public RadioChannel? BackupNetworkChannelC                                                              // Backup network channel C (use 1st when NetworkChannelA malfunctions)
        {
            get
            {
                // All six backup channels use one encoding: 0xFF means no channel and maps to
                // null; any other byte is cast to RadioChannel, so a channel whose numeric value
                // is 0xFF reads back as null.
                byte b = _data[6];
                return (b == 0xFF) ? null : (RadioChannel?)_data[6];
            }
            set
            {
                // Writing null stores the 0xFF marker; the constructor uses this to mark all six
                // backups as unset.
                if (value != null)
                    _data[6] = (byte)value;
                else
                    _data[6] = 0xFF;
            }
        }
        public RadioChannel? BackupNetworkChannelD                                                              // Backup network channel D (use 2nd when NetworkChannelB malfunctions)
        {
            get
            {
                // Same 0xFF-as-null encoding, at byte 7.
                byte b = _data[7];
                return (b == 0xFF) ? null : (RadioChannel?)_data[7];
            }
            set
            {
                if (value != null)
                    _data[7] = (byte)value;
                else
                    _data[7] = 0xFF;
            }
        }
        public RadioChannel? BackupNetworkChannelE                                                              // Backup network channel E (use 3rd when NetworkChannelA and NetworkChannelB malfunctions)
        {
            get
            {
                // Same encoding, at byte 8.
                byte b = _data[8];
                return (b == 0xFF) ? null : (RadioChannel?)_data[8];
            }
            set
            {
                if (value != null)
                    _data[8] = (byte)value;
                else
                    _data[8] = 0xFF;
            }
        }
        public RadioChannel? BackupFieldsChannelC                                                               // Backup field channel C (use 1st when NetworkChannelA malfunctions)
        {
            get
            {
                // Same encoding, at byte 9; bytes 10 and 11 below follow the same pattern.
                byte b = _data[9];
                return (b == 0xFF) ? null : (RadioChannel?)_data[9];
            }
            set
            {
                if (value != null)
                    _data[9] = (byte)value;
                else
                    _data[9] = 0xFF;
            }
        }
        public RadioChannel? BackupFieldsChannelD                                                               // Backup field channel D (use 2nd when NetworkChannelA and BackupFieldsChannelC malfunctions)
        {
            get
            {
                byte b = _data[10];
                return (b == 0xFF) ? null : (RadioChannel?)_data[10];
            }
            set
            {
                if (value != null)
                    _data[10] = (byte)value;
                else
                    _data[10] = 0xFF;
            }
        }
        public RadioChannel? BackupFieldsChannelE                                                               // Backup field channel E (use 3rd when NetworkChannelA, BackupFieldsChannelC and BackupFieldsChannelD malfunction)
        {
            get
            {
                byte b = _data[11];
                return (b == 0xFF) ? null : (RadioChannel?)_data[11];
            }
            set
            {
                if (value != null)
                    _data[11] = (byte)value;
                else
                    _data[11] = 0xFF;
            }
        }
        public SystemEditSource LastEditSource                                                                  // The source by which the system was last updated
        {
            // SystemModelHelper.GetLastEditSource reads offset 12 directly from raw rows, so the
            // two offsets must stay in step.
            get => (SystemEditSource)_data[12];
            set => _data[12] = (byte)value;
        }
        public bool NeedDiscovery                                                                               // Flag whether this system needs a discovery to be completed before further synchronization 
        {
            get
            {
                var flags = _data[13];
                // Only bit 0 of byte 13 is tested, whatever the other bits of an imported row
                // hold.
                var needDiscovery = (flags & (1 << 0)) != 0;
                return needDiscovery;
            }
            // The whole byte is written as 1 or 0, so each write leaves bits 1–7 of byte 13 at
            // zero.
            set => _data[13] = (byte)(value ? 1 : 0);
        }
        public ushort PasswordView                                                                              // Password required to view system properties
        {
            get
            {
                return BitConverter.ToUInt16(_data, 14);
            }
            set
            {
                // BitConverter uses the machine's byte order, little-endian on x86/x64, so the
                // default 0x0001 lands as 01 00 in bytes 14 and 15.
                var b = BitConverter.GetBytes(value);
                Array.Copy(b, 0, _data, 14, sizeof(ushort));
            }
        }
        public ushort PasswordEdit                                                                              // Password required to edit system properties
        {
            get
            {
                return BitConverter.ToUInt16(_data, 16);
            }
            set
            {
                // Bytes 16 and 17, same byte order; the default 0x0002 is stored as 02 00.
                var b = BitConverter.GetBytes(value);
                Array.Copy(b, 0, _data, 16, sizeof(ushort));
            }
        }
        /// <summary>
        /// Because it is outside _data, GetData and SetData don't carry it, yet CopyTo and Equals
        /// include it.
        /// </summary>
        public uint? LastChecksum { get; set; }                                                            // Checksum collateral generated by last successful TauREX export (nullable; not stored in table)
        #endregion

        #region Ctor/dtor
        /// <summary>
        /// Create a new model
        /// </summary>
        /// <param name="siteID">SiteID of site this system belongs to</param>
        /// <param name="systemID">SystemID of this instance within specified site</param>
        /// <param name="frequencyBand">Frequency band for synced default network channels A and B</param>
        public SystemModel(
            int siteID, 
            int systemID, 
            FrequencyBand frequencyBand
            ) 
        {
            // The row must exist before any row-backed setter below runs, since each writes
            // straight into _data. 0xFF is the byte the backup-channel getters treat as unset.
            _data = TableHelper.CreateEmptyRow(TableID.SystemTable, 0xFF);

            SiteID = siteID;
            SystemID = systemID;
            GUID = null;
            Color = DEFAULT_COLOR;
            Description = DEFAULT_DESCRIPTION;
            var random = new Random();
            // Next(256) returns 0..255, so any byte value can become the system code.
            SystemCode = (byte)random.Next(256);
            // Channels A and B come from the frequency band, so models created for different bands
            // get different defaults.
            NetworkChannelA = RadioChannelHelper.GetDefaultNetworkChannelA(frequencyBand);
            NetworkChannelB = RadioChannelHelper.GetDefaultNetworkChannelB(frequencyBand);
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
        /// Copy constructor (deep clone)
        /// </summary>
        /// <param name="source">The instance to copy (must not be `null`)</param>
        public SystemModel(SystemModel source)
        {
            // The assert runs only in debug builds; in release a null source fails with
            // NullReferenceException at source.CopyTo.
            Debug.Assert(source != null);
            // _data is readonly and CopyTo overwrites target._data in place, so the row must be
            // allocated before copying.
            _data = TableHelper.CreateEmptyRow(TableID.SystemTable, 0xFF);
            source.CopyTo(this);
        }
        #endregion

        #region Overrides from ITrackableModel

        /// <summary>
        /// Overwrite SiteID after re-indexing SystemID references
        /// </summary>
        /// <param name="siteID">The new SiteID</param>
        public void OverwriteSiteID(int siteID) => SiteID = siteID;

        /// <summary>
        /// Overwrite SystemID after re-indexing SystemID references
        /// </summary>
        /// <param name="systemID">The new SystemID</param>
        public void OverwriteSystemID(int systemID) => SystemID = systemID;

        /// <summary>
        /// Copy all values of this instance to another instance
        /// </summary>
        /// <param name="target">The instance to copy to (must not be `null`)</param>
        public void CopyTo(SystemModel target)
        {
            Debug.Assert(target != null);
            // Both arrays are system-table rows from TableHelper, so copying _data.Length bytes
            // fills the target exactly.
            Array.Copy(_data, target._data, _data.Length);
            target.SiteID = SiteID;
            target.SystemID = SystemID;
            target.GUID = GUID;
            target.Color = Color;
            target.Description = Description;
            target.LastChecksum = LastChecksum;
        }
        #endregion

        #region Overrides from IEquatable
        /// <summary>
        /// Compare this instance with another instance (the GUID is not compared)
        /// </summary>
        /// <param name="other">The instance to compare with (must not be `null`)</param>
        /// <returns>`true` if both instances are equal</returns>
        public bool Equals(SystemModel other)
        {
            Debug.Assert(other != null);
            // GUID is left out, so an unsaved copy equals the saved original. string.Equals treats
            // two null descriptions or colours as equal, and the byte-wise SequenceEqual runs
            // last.
            return SiteID == other.SiteID
                && SystemID == other.SystemID
                && string.Equals(Color, other.Color)
                && string.Equals(Description, other.Description)
                && LastChecksum == other.LastChecksum
                && _data.SequenceEqual(other._data);
        }
        #endregion

        #region Table import/export
        /// <summary>
        /// Only row-backed settings go out here; the IDs, GUID, description, colour and checksum
        /// travel separately.
        /// </summary>
        public byte[] GetData() => TableHelper.CreateRowCopy(_data);

        public void SetData(byte[] data)
        {
            // Without the debug assert, a shorter array makes Array.Copy throw ArgumentException,
            // and extra bytes in a longer one are ignored.
            Debug.Assert(data != null && data.Length == _data.Length);
            // Copies into the existing row, so later changes to the caller's array don't reach
            // this model.
            Array.Copy(data, _data, _data.Length);
        }
        #endregion
    }
}
