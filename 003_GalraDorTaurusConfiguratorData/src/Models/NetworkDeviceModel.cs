/*
 * Maps a wireless network device's configuration onto two byte arrays inherited from DeviceModel:
 * the index bytes hold type, firmware versions, production lot and the programming flag, and the
 * detail bytes hold expander, unique ID, channels, routing table, tamper, PSU and raw parameters.
 * Almost every property reads or writes a fixed offset directly, so the model has no separate
 * state for these settings, and whatever SetData or CopyTo puts in the arrays is what the
 * properties report. The nested routing table works on the same detail array. Only
 * NetworkDeviceID, the FCP numbers and ConnectWithPasspartout live outside the arrays, which is
 * why CopyTo and Equals handle the first three explicitly.
 */
using GalraDor.TaurusConfigurator.Data.Definitions;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.Models
{
    public abstract class NetworkDeviceModel : DeviceModel
    {
        /// <summary>
        /// Each PSU fault kind uses a two-bit field in the PSU byte; the offsets below put main
        /// fault in bits 0-1, battery fault in 2-3, high impedance in 4-5 and charger fault in 6-7.
        /// </summary>
        private const int PSU_SIGNAL_MODE_MASK = 0b11;
        private const int PSU_SIGNAL_MODE_OFFSET_MAIN_FAULT = 0;
        private const int PSU_SIGNAL_MODE_OFFSET_BATTERY_FAULT = 2;
        private const int PSU_SIGNAL_MODE_OFFSET_BATTERY_HIGH_IMPEDANCE = 4;
        private const int PSU_SIGNAL_MODE_OFFSET_BATTERY_CHARGER_FAULT = 6;

        /// <summary>
        /// Presents detail bytes 16..47 as 16 rows of two hops each; it keeps the array it is given
        /// and holds no data of its own.
        /// </summary>
        public class RoutingTableModel : RoutingTableBase
        {
            private readonly byte[] _detailsData;

            internal RoutingTableModel(ref byte[] detailsData)
            {
                _detailsData = detailsData;
            }

            /// <summary>
            /// Index must be 0..15 (checked only in debug builds); index 3, for example, uses
            /// detail bytes 22 and 23, and a byte of 0xFF reads as a missing hop (null).
            /// </summary>
            public override RoutingTableRow this[int index]
            {
                get
                {
                    Debug.Assert((index < 16));

                    // rest ist in details data. Jeder Eintrag hat 2 Einträge
                    int offset = 16 + index * 2;

                    var res = new RoutingTableRow();

                    if (_detailsData[offset] != 0xFF)
                        res.HopA = _detailsData[offset];

                    if (_detailsData[offset + 1] != 0xFF)
                        res.HopB = _detailsData[offset + 1];

                    return res;
                }
                set
                {
                    Debug.Assert((index < 16));
                    Debug.Assert(value != null);

                    // rest ist in details data. Jeder Eintrag hat 2 Einträge
                    int offset = 16 + index * 2;

                    // A null hop is stored as 0xFF, so it reads back as null through the getter.
                    _detailsData[offset] = value.HopA ?? 0xFF;
                    _detailsData[offset + 1] = value.HopB ?? 0xFF;
                }
            }

            /// <summary>
            /// True only when both hops of row 0 (detail bytes 16 and 17) are set.
            /// </summary>
            public bool HasPathToCoordinator => _detailsData[16] != 0xFF && _detailsData[17] != 0xFF;
        }

        /// <summary>
        /// Returns the expander number as the first component, or 0 when the expander byte is 0xFF;
        /// the second component is always 0.
        /// </summary>
        public override DeviceAddress Address
        {
            get
            {
                if (ExpanderNumber != null)
                    return new DeviceAddress(ExpanderNumber.Value, 0);

                return new DeviceAddress(0, 0);
            }
        }
        public override DeviceIdentifier Identifier
        {
            get
            {
                // Index byte 0 holds the device type and byte 1 the subtype; the setter writes the
                // operational subtype.
                DeviceType deviceType = (DeviceType)_indexData[0];
                return DeviceIdentifierHelper.GetIdentifier(deviceType, _indexData[1]);
            }
            protected set
            {
                _indexData[0] = (byte)DeviceIdentifierHelper.GetDeviceType(value);
                _indexData[1] = DeviceIdentifierHelper.GetDeviceSubtype_Operational(value);
            }
        }
        /// <summary>
        /// Reads detail bytes 1..5 as a big-endian 40-bit number: bytes 01 02 03 04 05 give
        /// 0x0102030405.
        /// </summary>
        public override ulong UniqueID
        {
            get
            {
                ulong res = 0;

                for (int i = 0; i < 5; i++)
                {
                    int shift = (4 - i) * 8;   
                    ulong tmp = (ulong)_detailsData[i + 1] << shift;
                    res = res | tmp;
                }

                return res;
            }
            set
            {
                // Only the low 40 bits of the value are stored; masking with 0xFF keeps each
                // Convert.ToByte in range, so higher bits are dropped silently.
                for (int i = 0; i < 5; i++)
                {
                    int shift = (4 - i) * 8;
                    ulong tmp = ((value >> shift) & 0xFF);
                    _detailsData[i + 1] = System.Convert.ToByte(tmp);
                }

                // Bytes 6..12 are zeroed whenever the ID is set.
                for (int i = 5; i < 12; i++)
                {
                    _detailsData[i + 1] = 0;
                }
            }
        }
        public override DataTypes.ProductionLot ProductionLot
        {
            // Index byte 8 is the week and byte 9 the year.
            get => new DataTypes.ProductionLot(_indexData[8], _indexData[9]);
            set
            {
                _indexData[8] = value.Week;
                _indexData[9] = value.Year;
            }
        }
        public int NetworkDeviceID { get; private set; }
        public ushort? FCPNumber { get; set; }
        public ushort? FCPLoopNumber { get; set; }
        /// <summary>
        /// Detail byte 0; writing null stores 0xFF, and writing 0xFF also reads back as null.
        /// </summary>
        public byte? ExpanderNumber
        {
            // 0xFF = kein Expander
            get => _detailsData[0] == 0xFF ? (byte?)null : _detailsData[0];
            set
            {
                _detailsData[0] = (byte)(value.HasValue ? value.Value : 0xFF);
            }
        }
        /// <summary>
        /// Index bytes 2..4; Convert.ToByte throws OverflowException for a component above 255 or
        /// below 0, including Build being -1 when a Version was built from only Major and Minor.
        /// </summary>
        public System.Version AppMCUFirmwareVersion
        {
            // Major.Minor.Revision
            get => new System.Version(_indexData[2], _indexData[3], _indexData[4]);
            set
            {
                _indexData[2] = System.Convert.ToByte(value.Major);
                _indexData[3] = System.Convert.ToByte(value.Minor);
                _indexData[4] = System.Convert.ToByte(value.Build);
            }
        }
        /// <summary>
        /// Index bytes 5..7, with the same byte-range rules as AppMCUFirmwareVersion.
        /// </summary>
        public System.Version DevFirmwareVersion
        {
            // Major.Minor.Revision
            get => new System.Version(_indexData[5], _indexData[6], _indexData[7]);
            set
            {
                _indexData[5] = System.Convert.ToByte(value.Major);
                _indexData[6] = System.Convert.ToByte(value.Minor);
                _indexData[7] = System.Convert.ToByte(value.Build);
            }
        }
        /// <summary>
        /// Detail byte 15, stored as the enum's numeric value.
        /// </summary>
        public DataTypes.NetworkDevices.DiagnosysSettings DiagnosysSettings
        {
            get => (DataTypes.NetworkDevices.DiagnosysSettings)_detailsData[15];
            set => _detailsData[15] = (byte)value;
        }
        public bool ConnectWithPasspartout { get; set; }
        public RoutingTableModel RoutingTable { get; private set; }
        /// <summary>
        /// Configured field channels sit in detail bytes 13 and 14; the Current channels below are
        /// separate bytes 60..63.
        /// </summary>
        public RadioChannel FieldChannelA
        {
            get => (RadioChannel)_detailsData[13];
            set => _detailsData[13] = (byte)value;
        }
        public RadioChannel FieldChannelB
        {
            get => (RadioChannel)_detailsData[14];
            set => _detailsData[14] = (byte)value;
        }
        public RadioChannel CurrentNetworkChannelA
        {
            get => (RadioChannel)_detailsData[60];
            set => _detailsData[60] = (byte)value;
        }
        public RadioChannel CurrentNetworkChannelB
        {
            get => (RadioChannel)_detailsData[61];
            set => _detailsData[61] = (byte)value;
        }
        public RadioChannel CurrentFieldChannelA
        {
            get => (RadioChannel)_detailsData[62];
            set => _detailsData[62] = (byte)value;
        }
        public RadioChannel CurrentFieldChannelB
        {
            get => (RadioChannel)_detailsData[63];
            set => _detailsData[63] = (byte)value;
        }

        /// <summary>
        /// Detail byte 48; TamperConfiguration and IsTamperEnabled are views of the same byte.
        /// </summary>
        public byte RawTamperConfiguration
        {
            get => _detailsData[48];
            set => _detailsData[48] = value;
        }
        internal TamperSettingsFlags TamperConfiguration
        {
            get => (TamperSettingsFlags)RawTamperConfiguration;
            set => RawTamperConfiguration = (byte)value;
        }
        public bool IsTamperEnabled
        {
            get => TamperConfiguration.HasFlag(TamperSettingsFlags.WallTamperEnabled);
            // Only the WallTamperEnabled bit changes; other tamper flags in the byte are left as
            // they were.
            set
            {
                if (value)
                    TamperConfiguration |= TamperSettingsFlags.WallTamperEnabled;
                else
                    TamperConfiguration &= ~TamperSettingsFlags.WallTamperEnabled;
            }
        }


        /// <summary>
        /// Detail byte 49, shared by the four PSU signal-mode fields below.
        /// </summary>
        public byte RawPSUConfiguration
        {
            get => _detailsData[49];
            set => _detailsData[49] = value;
        }
        internal PSUSettingsFlags PSUConfiguration
        {
            get => (PSUSettingsFlags)RawPSUConfiguration;
            set => RawPSUConfiguration = (byte)value;
        }

        /// <summary>
        /// Example: raw byte 0b1001_0110 gives main fault 2, battery fault 1, high impedance 1 and
        /// charger fault 2.
        /// </summary>
        public PSUSignalMode PSUMainFault
        {
            get
            {
                byte rawPSUMask = (byte)(RawPSUConfiguration & PSU_SIGNAL_MODE_MASK);

                return (PSUSignalMode)rawPSUMask;
            }
            set
            {
                // create the PSU corresponding mask and value
                byte setValue = (byte)value;

                byte setMask = 0b0000_0011;

                // delete all current bits associated with this PSU mode
                RawPSUConfiguration &= (byte)~setMask;

                // write the setValue with set mask to the bits associated with this PSU mode
                RawPSUConfiguration |= setValue;
            }
        }
        public PSUSignalMode PSUBatteryFault
        {
            get
            {
                byte rawPSUMask = (byte)((RawPSUConfiguration >> PSU_SIGNAL_MODE_OFFSET_BATTERY_FAULT) & PSU_SIGNAL_MODE_MASK);

                return (PSUSignalMode)rawPSUMask;
            }
            set
            {
                // create the PSU corresponding mask and value
                byte setValue = (byte)((byte)value << PSU_SIGNAL_MODE_OFFSET_BATTERY_FAULT);

                byte setMask = 0b0000_1100;

                // delete all current bits associated with this PSU mode
                RawPSUConfiguration &= (byte)~setMask;

                // write the setValue with set mask to the bits associated with this PSU mode
                RawPSUConfiguration |= setValue;
            }
        }
        public PSUSignalMode PSUBatteryHighImpedance
        {
            get
            {
                byte rawPSUMask = (byte)((RawPSUConfiguration >> PSU_SIGNAL_MODE_OFFSET_BATTERY_HIGH_IMPEDANCE) & PSU_SIGNAL_MODE_MASK);

                return (PSUSignalMode)rawPSUMask;
            }
            set
            {
                // create the PSU corresponding mask and value
                byte setValue = (byte)((byte)value << PSU_SIGNAL_MODE_OFFSET_BATTERY_HIGH_IMPEDANCE);

                byte setMask = 0b0011_0000;

                // delete all current bits associated with this PSU mode
                RawPSUConfiguration &= (byte)~setMask;

                // write the setValue with set mask to the bits associated with this PSU mode
                RawPSUConfiguration |= setValue;
            }
        }
        public PSUSignalMode PSUBatteryChargerFault
        {
            get
            {
                byte rawPSUMask = (byte)((RawPSUConfiguration >> PSU_SIGNAL_MODE_OFFSET_BATTERY_CHARGER_FAULT) & PSU_SIGNAL_MODE_MASK);

                return (PSUSignalMode)rawPSUMask;
            }
            set
            {
                // create the PSU corresponding mask and value
                byte setValue = (byte)((byte)value << PSU_SIGNAL_MODE_OFFSET_BATTERY_CHARGER_FAULT);

                byte setMask = 0b1100_0000;

                // delete all current bits associated with this PSU mode
                RawPSUConfiguration &= (byte)~setMask;

                // write the setValue with set mask to the bits associated with this PSU mode
                RawPSUConfiguration |= setValue;
            }
        }

        /// <summary>
        /// Ten opaque bytes at detail offsets 50..59, passed through without interpretation.
        /// </summary>
        public byte RawParameter01
        {
            get => _detailsData[50];
            set => _detailsData[50] = value;
        }
        public byte RawParameter02
        {
            get => _detailsData[51];
            set => _detailsData[51] = value;
        }
        public byte RawParameter03
        {
            get => _detailsData[52];
            set => _detailsData[52] = value;
        }
        public byte RawParameter04
        {
            get => _detailsData[53];
            set => _detailsData[53] = value;
        }
        public byte RawParameter05
        {
            get => _detailsData[54];
            set => _detailsData[54] = value;
        }
        public byte RawParameter06
        {
            get => _detailsData[55];
            set => _detailsData[55] = value;
        }
        public byte RawParameter07
        {
            get => _detailsData[56];
            set => _detailsData[56] = value;
        }
        public byte RawParameter08
        {
            get => _detailsData[57];
            set => _detailsData[57] = value;
        }
        public byte RawParameter09
        {
            get => _detailsData[58];
            set => _detailsData[58] = value;
        }
        public byte RawParameter10
        {
            get => _detailsData[59];
            set => _detailsData[59] = value;
        }

        /// <summary>
        /// Reads bit 0 of index byte 10; the setter goes through the static helper, which rewrites
        /// the whole byte.
        /// </summary>
        public bool NeedProgramming
        {
            get => (_indexData[10] & 0b0000_0001) != 0;
            set => SetIndexDataNeedProgramming(_indexData, value);
        }

        /// <summary>
        /// Fills both arrays with defaults for a new device; the identifier must be a network
        /// device type, which is checked only in debug builds.
        /// </summary>
        public NetworkDeviceModel(int systemID, int networkDeviceID, DeviceIdentifier identifier, FrequencyBand frequencyBand)
            :
            base(systemID,
                identifier,
                TableID.PanelNetworkDevices,
                TableID.ComponentNetworkDevices)
        {
            Debug.Assert(DeviceIdentifierHelper.GetDeviceType(identifier) == DeviceType.NetworkDevice);

            NetworkDeviceID = networkDeviceID;
            FCPNumber = DefaultValues.Devices.NetworkDevices.DEFAULT_FCP_NUMBER;
            FCPLoopNumber = DefaultValues.Devices.NetworkDevices.DEFAULT_FCP_LOOP_NUMBER;
            // Stores 0xFF, so ExpanderNumber reads as null and Address as (0, 0).
            ExpanderNumber = 0xFF;
            AppMCUFirmwareVersion = new System.Version(0, 0, 0);
            DevFirmwareVersion = new System.Version(0, 0, 0);
            FieldChannelA = RadioChannelHelper.GetDefaultFieldChannelA(frequencyBand);
            FieldChannelB = RadioChannelHelper.GetDefaultFieldChannelB(frequencyBand);
            CurrentNetworkChannelA = RadioChannelHelper.GetDefaultNetworkChannelA(frequencyBand);
            CurrentNetworkChannelB = RadioChannelHelper.GetDefaultNetworkChannelB(frequencyBand);
            // Must come after the FieldChannel assignments, because it copies the values just
            // written.
            CurrentFieldChannelA = FieldChannelA;
            CurrentFieldChannelB = FieldChannelB;
            // The routing table wraps this instance's detail array, so it must exist before
            // callers use RoutingTable; bytes 16..47 are not given defaults here.
            RoutingTable = new RoutingTableModel(ref _detailsData);
            // Tamper and PSU are assigned as whole bytes, so no earlier bits in bytes 48 and 49
            // survive.
            PSUConfiguration = PSUSettingsFlags.Disabled;
            TamperConfiguration = TamperSettingsFlags.WallTamperEnabled;
            NeedProgramming = true;

            DiagnosysSettings = DataTypes.NetworkDevices.DiagnosysSettings.Disabled;
            ConnectWithPasspartout = false;

            RawParameter01 = 0xFF;
            RawParameter02 = 0xFF;
            RawParameter03 = 0xFF;
            RawParameter04 = 0xFF;
            RawParameter05 = 0xFF;
            RawParameter06 = 0xFF;
            RawParameter07 = 0xFF;
            RawParameter08 = 0xFF;
            RawParameter09 = 0xFF;
            RawParameter10 = 0xFF;
        }
        /// <summary>
        /// Builds from the source's system ID and identifier, then lets source.CopyTo fill in the
        /// rest, including the values held outside the byte arrays.
        /// </summary>
        public NetworkDeviceModel(NetworkDeviceModel source)
             :
            base(source.SystemID,
                source.Identifier,
                TableID.PanelNetworkDevices,
                TableID.ComponentNetworkDevices)
        {
            Debug.Assert(source != null);

            // The routing table is bound to this instance's own detail array, not to the source's.
            RoutingTable = new RoutingTableModel(ref _detailsData);

            source.CopyTo(this);
        }
        /// <summary>
        /// Sets no defaults and creates no routing table, so RoutingTable stays null with this
        /// constructor.
        /// </summary>
        protected NetworkDeviceModel()
            :
            base(TableID.PanelNetworkDevices,
                 TableID.ComponentNetworkDevices)
        {
        }

        public override void SetData(byte[] indexData, byte[] detailsData = null)
        {
            base.SetData(indexData, detailsData);
        }

        /// <summary>
        /// The only way to change NetworkDeviceID after construction apart from CopyTo.
        /// </summary>
        public void OverwriteNetworkDeviceID(int networkDeviceID) => NetworkDeviceID = networkDeviceID;

        /// <summary>
        /// Static so that callers can set the flag in a raw index array without creating a model;
        /// it replaces the whole byte 10 with 1 or 0.
        /// </summary>
        public static void SetIndexDataNeedProgramming(byte[] indexData, bool needProgramming)
        {
            indexData[10] = (byte)(needProgramming ? 0b0000_0001 : 0b0000_0000);
        }

        /// <summary>
        /// After the base copy, adds the ID and FCP numbers, which are held in properties rather
        /// than in the byte arrays; they are only copied when the target is also a
        /// NetworkDeviceModel.
        /// </summary>
        public override void CopyTo(DeviceModel target)
        {
            Debug.Assert(target != null);

            base.CopyTo(target);

            if (target is NetworkDeviceModel networkDevice)
            {
                networkDevice.NetworkDeviceID = NetworkDeviceID;
                networkDevice.FCPNumber = FCPNumber;
                networkDevice.FCPLoopNumber = FCPLoopNumber;
            }
        }

        /// <summary>
        /// Rejects the match early when the ID or either FCP number differs; a target of another
        /// type goes straight to the base comparison.
        /// </summary>
        public override bool Equals(DeviceModel other)
        {
            Debug.Assert(other != null);

            if (other is NetworkDeviceModel networkDevice)
            {
                // The int? casts give lifted equality: two nulls count as equal, and null against
                // a value counts as different.
                if (    NetworkDeviceID != networkDevice.NetworkDeviceID ||
                        (int?)FCPNumber != (int?)networkDevice.FCPNumber ||
                        (int?)FCPLoopNumber != (int?)networkDevice.FCPLoopNumber)
                {
                    return false;
                }
            }
            return base.Equals(other);
        }
    }
}
