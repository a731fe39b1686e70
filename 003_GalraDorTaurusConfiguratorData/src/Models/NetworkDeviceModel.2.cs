using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Definitions;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.Models
{
    /// <summary>
    /// Network module model whose values mostly live in two raw byte records, the index record and
    /// the details record; most properties read or write a fixed offset in them.
    /// </summary>
    public abstract class NetworkDeviceModel : DeviceModel, INetworkDeviceProperties
    {
        /// <summary>
        /// Exposes the 16 two-byte hop rows stored in the details record from offset 16 to 47.
        /// </summary>
        public class RoutingTableModel : RoutingTableBase
        {
            private readonly byte[] _detailsData;

            /// <summary>
            /// Initializes a new instance of the <see cref="RoutingTableModel"/> class.
            /// </summary>
            /// <param name="detailsData">The details data.</param>
            internal RoutingTableModel(ref byte[] detailsData)
            {
                // Holds the same array instance it was given, so every row write lands directly in
                // the details record of the owning model.
                _detailsData = detailsData;
            }

            /// <summary>Gets or sets a routing table row.</summary>
            /// <param name="index">The index of the row to get or set.</param>
            public override RoutingTableRow this[int index]
            {
                get
                {
                    // Valid indexes are 0 to 15; the last row occupies bytes 46 and 47.
                    Debug.Assert(index < 16);

                    // Each row takes two bytes, so row 3 starts at 16 + 3 * 2 = 22.
                    var offset = 16 + index * 2;
                    var row = new RoutingTableRow();
                    // A stored 255 means no hop is known and is read back as null.
                    if(_detailsData[offset] != 255)
                        row.HopA = _detailsData[offset];

                    if(_detailsData[offset + 1] != 255)
                        row.HopB = _detailsData[offset + 1];

                    return row;
                }
                set
                {
                    Debug.Assert(index < 16);
                    // A null HopA or HopB is written as 255, matching the read side.
                    Debug.Assert(value != null);

                    var offset = 16 + index * 2;
                    _detailsData[offset] = value.HopA ?? 255;
                    _detailsData[offset + 1] = value.HopB ?? 255;
                }
            }

            /// <summary>
            /// Only row 0, the route to the coordinator, is checked, and both of its hops must be
            /// known.
            /// </summary>
            public override bool HasPathToCoordinator => _detailsData[16] != 255 && _detailsData[17] != 255;
        }

        /// <summary>
        /// The mask for the PSUFlags field in the configuration record. This mask outlines the
        /// bits reserved for each of the signal modes used to configure PSU signaling.
        /// </summary>
        private const int PSU_SIGNAL_MODE_MASK = 3;

        /// <summary>
        /// Contains the initial offset of mains fault-based signaling bits for this device's PSU.
        /// </summary>
        private const int PSU_SIGNAL_MODE_OFFSET_MAIN_FAULT = 0;

        /// <summary>
        /// Contains the initial offset of battery fault-based signaling bits for this device's PSU.
        /// </summary>
        private const int PSU_SIGNAL_MODE_OFFSET_BATTERY_FAULT = 2;

        /// <summary>
        /// Contains the initial offset of battery high impedance-based signaling bits for this device's PSU.
        /// </summary>
        private const int PSU_SIGNAL_MODE_OFFSET_BATTERY_HIGH_IMPEDANCE = 4;

        /// <summary>
        /// Contains the initial offset of battery charger fault-based signaling bits for this device's PSU.
        /// </summary>
        private const int PSU_SIGNAL_MODE_OFFSET_BATTERY_CHARGER_FAULT = 6;

        /// <summary>
        /// Contains this device's variant byte - a configurable settings used by a Z-Bus device type to
        /// describe its full function capabilities.
        /// </summary>
        private byte _Variant;

        /// <summary>
        /// Gets the device address.
        /// </summary>
        public override DeviceAddress Address
        {
            get
            {
                // Without an expander number the address falls back to (0, 0).
                return ExpanderNumber != null ? new DeviceAddress(ExpanderNumber.Value, 0) : new DeviceAddress(0,0);
            }
        }

        /// <summary>
        /// Contains this specific device's <see cref="DeviceIdentifier">DeviceIdentifier</see>.
        /// This identifier, in addition to the device's type and subtype, determines this device's full set
        /// of capabilities and support.
        /// </summary>
        public override DeviceIdentifier Identifier
        {
            get
            {
                // Type and subtype come from index bytes 0 and 1, but the variant is kept in a
                // field outside the records.
                var deviceType = (DeviceType)_indexData[0];

                return DeviceIdentifierHelper.GetIdentifier(deviceType, _indexData[1], _Variant);
            }
            set
            {
                _indexData[0] = (byte)DeviceIdentifierHelper.GetDeviceType(value);
                _indexData[1] = DeviceIdentifierHelper.GetDeviceSubtype_Operational(value);
                // The variant is not written to either byte record, so it survives only as long as
                // this instance.
                _Variant = DeviceIdentifierHelper.GetDeviceVariant(value);
            }
        }

        /// <summary>
        /// Contains this specific device's unique 40-bit Serial ID.
        /// </summary>
        public override ulong UniqueID
        {
            get
            {
                ulong uniqueId = 0;

                // Reads the 40-bit ID from details bytes 1 to 5, most significant byte first:
                // bytes 01 02 03 04 05 give 0x0102030405.
                for(var i = 0; i < 5; i++)
                {
                    var shiftBits = (4 - i) * 8;
                    var uniqueIdPart = (ulong)_detailsData[i + 1] << shiftBits;

                    uniqueId |= uniqueIdPart;
                }

                return uniqueId;
            }
            set
            {
                // Only the low 40 bits are stored; higher bits of the value are shifted out and
                // ignored.
                for(var i = 0; i < 5; i++)
                {
                    var shiftBits = (4 - i) * 8;
                    // The mask keeps the result within 0 to 255, so Convert.ToByte never overflows
                    // here.
                    var uniqueIdPart = (value >> shiftBits) & 255;
                    _detailsData[i + 1] = Convert.ToByte(uniqueIdPart);
                }
            }
        }

        /// <summary>
        /// Contains device's production lot in which the device was produced.
        /// </summary>
        public override ProductionLot ProductionLot
        {
            // Week and year sit in index bytes 8 and 9.
            get => new ProductionLot(_indexData[8], _indexData[9]);
            set
            {
                _indexData[8] = value.Week;
                _indexData[9] = value.Year;
            }
        }

        /// <summary>
        /// Contains device's network ID which is used as device connection number on LCI device.
        /// </summary>
        public int NetworkDeviceID
        {
            get;
            set;
        }
        /// <summary>
        /// Contains the device's FCP number. This number is ignored by Taurus devices. Only used
        /// Phobos modules, withe minimum value of 00 and maximum value of 15.
        /// </summary>
        public ushort? FCPNumber
        {
            get;
            set;
        }
        /// <summary>
        /// Contains the device's FCP Loop number. This number is ignored by Taurus devices. Only used
        /// Phobos modules, withe minimum value of 00 and maximum value of 17.
        /// </summary>
        public ushort? FCPLoopNumber
        {
            get;
            set;
        }
        /// <summary>
        /// Contains this device's ExpanderD.
        /// </summary>
        public byte? ExpanderNumber
        {
            get
            {
                // The value 255 is the "no expander" marker, so it is read back as null and cannot
                // be used as a real expander number.
                return _detailsData[0] == 255 ? null : (byte?)_detailsData[0];
            }
            set
            {
                if (value != null)
                {
                    _detailsData[0] = (byte)value;
                }
                else
                {
                    // Null is stored as the 255 marker.
                    _detailsData[0] = 255;
                }
            }
        }
        /// <summary>
        /// Contains the current application microcontroller's firmware version. This firmware version describes
        /// both the generic set of functions implemented within the application MCU, as well as any
        /// configuration information that may describe the MCU's specific intended operation.
        /// </summary>
        public Version AppMCUFirmwareVersion
        {
            // Major, minor and build sit in index bytes 2 to 4.
            get => new Version(_indexData[2], _indexData[3], _indexData[4]);
            set
            {
                // Convert.ToByte throws for parts outside 0 to 255; a Version built from only two
                // parts has Build of -1 and is rejected.
                _indexData[2] = Convert.ToByte(value.Major);
                _indexData[3] = Convert.ToByte(value.Minor);
                _indexData[4] = Convert.ToByte(value.Build);
            }
        }
        /// <summary>
        /// Contains the current firmware version of the device, excluding any application microcontrollers.
        /// </summary>
        public Version DevFirmwareVersion
        {
            // Major, minor and build sit in index bytes 5 to 7.
            get => new Version(_indexData[5], _indexData[6], _indexData[7]);
            set
            {
                // Same 0 to 255 rule per part as the application firmware version.
                _indexData[5] = Convert.ToByte(value.Major);
                _indexData[6] = Convert.ToByte(value.Minor);
                _indexData[7] = Convert.ToByte(value.Build);
            }
        }
        /// <summary>
        /// Contains this device's diagnostics settings.
        /// </summary>
        public DiagnosysSettings DiagnosysSettings
        {
            // Stored as a single byte at details offset 15, just before the hop rows.
            get => (DiagnosysSettings)_detailsData[15];
            set
            {
                _detailsData[15] = (byte)value;
            }
        }
        /// <summary>
        /// Contains the flag that denotes whether or not this device connected with a passpartout key.
        /// </summary>
        public bool ConnectWithPasspartout
        {
            get;
            set;
        }
        /// <summary>
        /// Contains the content of 8 routing tables of 7 hops in size. Data available for hops 0 and up.
        /// Hop 0 contains path to coordinator, hop 1 contains path to parent, anything following is hops
        /// through children. If path is not know assign value 255 (0xFF).
        /// </summary>
        public IRoutingTable RoutingTable
        {
            get;
            private set;
        }
        /// <summary>
        /// Contains the device's channel used for Field transmission on Port A of the SLA.
        /// A value of 255 (0xFF) for this field denotes the MPCD should select the appropriate
        /// channel based on a simple search algorithm for this port.
        /// </summary>
        public RadioChannel FieldChannelA
        {
            // Configured field channels live at details offsets 13 and 14; the current channels
            // live at 60 to 63.
            get => (RadioChannel)_detailsData[13];
            set
            {
                _detailsData[13] = (byte)value;
            }
        }
        /// <summary>
        /// Contains the device's channel used for Field transmission on Port B of the SLA.
        /// A value of 255 (0xFF) for this field denotes the MPCD should select the appropriate
        /// channel based on a simple search algorithm for this port.
        /// </summary>
        public RadioChannel FieldChannelB
        {
            get => (RadioChannel)_detailsData[14];
            set
            {
                _detailsData[14] = (byte)value;
            }
        }
        /// <summary>
        /// Contains the current channel used for Network transmission on Port A of the SLA.
        /// </summary>
        public RadioChannel CurrentNetworkChannelA
        {
            // Offsets 60 to 63 hold the current network A, network B, field A and field B
            // channels, in that order.
            get => (RadioChannel)_detailsData[60];
            set
            {
                _detailsData[60] = (byte)value;
            }
        }
        /// <summary>
        /// Contains the current channel used for Network transmission on Port B of the SLA.
        /// </summary>
        public RadioChannel CurrentNetworkChannelB
        {
            get => (RadioChannel)_detailsData[61];
            set
            {
                _detailsData[61] = (byte)value;
            }
        }
        /// <summary>
        /// Contains the current channel used for Field transmission on Port A of the SLA.
        /// </summary>
        public RadioChannel CurrentFieldChannelA
        {
            get => (RadioChannel)_detailsData[62];
            set
            {
                _detailsData[62] = (byte)value;
            }
        }
        /// <summary>
        /// Contains the current channel used for Field transmission on Port B of the SLA.
        /// </summary>
        public RadioChannel CurrentFieldChannelB
        {
            get => (RadioChannel)_detailsData[63];
            set
            {
                _detailsData[63] = (byte)value;
            }
        }
        /// <summary>Gets or sets the raw value of this device's tampering configuration.</summary>
        public byte RawTamperConfiguration
        {
            // Tamper settings are the single details byte at offset 48.
            get => _detailsData[48];
            set
            {
                _detailsData[48] = value;
            }
        }
        /// <summary>Gets or sets this device's tamper configuration, using the correct flagged enum.</summary>
        internal TamperSettingsFlags TamperConfiguration
        {
            get => (TamperSettingsFlags)RawTamperConfiguration;
            set => RawTamperConfiguration = (byte)value;
        }
        /// <summary>Gets a flag describing whether any tampering is enabled on this device or not.</summary>
        public bool IsTamperEnabled
        {
            // Note: This specifically only checks the flag for whether or not the wall tamper is enabled.
            // This is for backwards-compatibility with MDT-Steel, which predates tamper dip-switch
            // compatibility and uses only the wall tamper flag to designate whether or not this device
            // should enable tampering.
            get => TamperConfiguration.HasFlag(TamperSettingsFlags.WallTamperEnabled);
            set
            {
                // Only the wall tamper flag is switched here; other tamper bits are left as they
                // are.
                if(value)
                    TamperConfiguration |= TamperSettingsFlags.WallTamperEnabled;
                else
                    TamperConfiguration &= (TamperSettingsFlags)254;
            }
        }

        /// <summary>Gets or sets the raw value of this device's PSU configuration.</summary>
        public byte RawPSUConfiguration
        {
            // PSU settings are the single details byte at offset 49, split into four two-bit
            // signal mode fields.
            get => _detailsData[49];
            set
            {
                _detailsData[49] = value;
            }
        }
        /// <summary>Gets or sets this device's PSU configuration, using the correct flagged enum.</summary>
        internal PSUSettingsFlags PSUConfiguration
        {
            get => (PSUSettingsFlags)RawPSUConfiguration;
            set => RawPSUConfiguration = (byte)value;
        }

        /// <summary>Gets or sets the mains fault signal mode configured on this device's PSU.</summary>
        public PSUSignalMode PSUMainsFault
        {
            get
            {
                // Bits 0 and 1 hold the mains fault mode; for example a stored 0b10110110 gives
                // mode 2.
                var signalModeValue = (byte)((int)RawPSUConfiguration & PSU_SIGNAL_MODE_MASK);
                return (PSUSignalMode)signalModeValue;
            }
            set
            {
                var signalMode = (byte)value;
                // ~3 is -4 as an int, and the cast to byte makes it 0xFC, clearing only bits 0 and
                // 1.
                var mask = ~(byte)PSU_SIGNAL_MODE_MASK;

                // The field is cleared before the OR so an earlier mode does not leave stray bits
                // behind.
                RawPSUConfiguration &= (byte)mask;
                // The mode must fit in two bits; anything wider would spill into the battery fault
                // field.
                RawPSUConfiguration |= signalMode;
            }
        }
        /// <summary>Gets or sets the battery fault signal mode configured on this device's PSU.</summary>
        public PSUSignalMode PSUBatteryFault
        {
            get
            {
                // Bits 2 and 3 hold the battery fault mode; 0b10110110 gives 1.
                var signalModeValue = (byte)(((int)RawPSUConfiguration >> 2) & PSU_SIGNAL_MODE_MASK);
                return (PSUSignalMode)signalModeValue;
            }
            set
            {
                var signalMode = (byte)((byte)value << 2);
                // Shifted mask is 0x0C, so ~ yields 0xF3 after the cast.
                var mask = ~(byte)(PSU_SIGNAL_MODE_MASK << 2);

                RawPSUConfiguration &= (byte)mask;
                RawPSUConfiguration |= signalMode;
            }
        }
        /// <summary>Gets or sets the battery high impedance signal mode configured on this device's PSU.</summary>
        public PSUSignalMode PSUBatteryHighImpedance
        {
            get
            {
                // Bits 4 and 5 hold the battery high impedance mode; 0b10110110 gives 3.
                var signalModeValue = (byte)(((int)RawPSUConfiguration >> 4) & PSU_SIGNAL_MODE_MASK);
                return (PSUSignalMode)signalModeValue;
            }
            set
            {
                var signalMode = (byte)((byte)value << 4);
                // Shifted mask is 0x30, so ~ yields 0xCF after the cast.
                var mask = ~(byte)(PSU_SIGNAL_MODE_MASK << 4);

                RawPSUConfiguration &= (byte)mask;
                RawPSUConfiguration |= signalMode;
            }
        }
        /// <summary>Gets or sets the battery charger fault signal mode configured on this device's PSU.</summary>
        public PSUSignalMode PSUBatteryChargerFault
        {
            get
            {
                // Bits 6 and 7 hold the battery charger fault mode; 0b10110110 gives 2.
                var signalModeValue = (byte)(((int)RawPSUConfiguration >> 6) & PSU_SIGNAL_MODE_MASK);
                return (PSUSignalMode)signalModeValue;
            }
            set
            {
                var signalMode = (byte)((byte)value << 6);
                // Shifted mask is 0xC0, so ~ yields 0x3F after the cast; any mode bits above two
                // are dropped by the byte cast.
                var mask = ~(byte)(PSU_SIGNAL_MODE_MASK << 6);

                RawPSUConfiguration &= (byte)mask;
                RawPSUConfiguration |= signalMode;
            }
        }

        /// <summary>Gets or sets the raw value of parameter 1, generically defined for this device.</summary>
        public byte RawParameter01
        {
            // The ten generic parameters occupy consecutive details bytes 50 to 59.
            get => _detailsData[50];
            set
            {
                _detailsData[50] = value;
            }
        }
        /// <summary>Gets or sets the raw value of parameter 2, generically defined for this device.</summary>
        public byte RawParameter02
        {
            get => _detailsData[51];
            set
            {
                _detailsData[51] = value;
            }
        }
        /// <summary>Gets or sets the raw value of parameter 3, generically defined for this device.</summary>
        public byte RawParameter03
        {
            get => _detailsData[52];
            set
            {
                _detailsData[52] = value;
            }
        }
        /// <summary>Gets or sets the raw value of parameter 4, generically defined for this device.</summary>
        public byte RawParameter04
        {
            get => _detailsData[53];
            set
            {
                _detailsData[53] = value;
            }
        }
        /// <summary>Gets or sets the raw value of parameter 5, generically defined for this device.</summary>
        public byte RawParameter05
        {
            get => _detailsData[54];
            set
            {
                _detailsData[54] = value;
            }
        }
        /// <summary>Gets or sets the raw value of parameter 6, generically defined for this device.</summary>
        public byte RawParameter06
        {
            get => _detailsData[55];
            set
            {
                _detailsData[55] = value;
            }
        }
        /// <summary>Gets or sets the raw value of parameter 7, generically defined for this device.</summary>
        public byte RawParameter07
        {
            get => _detailsData[56];
            set
            {
                _detailsData[56] = value;
            }
        }
        /// <summary>Gets or sets the raw value of parameter 8, generically defined for this device.</summary>
        public byte RawParameter08
        {
            get => _detailsData[57];
            set
            {
                _detailsData[57] = value;
            }
        }
        /// <summary>Gets or sets the raw value of parameter 9, generically defined for this device.</summary>
        public byte RawParameter09
        {
            get => _detailsData[58];
            set
            {
                _detailsData[58] = value;
            }
        }
        /// <summary>Gets or sets the raw value of parameter 10, generically defined for this device.</summary>
        public byte RawParameter10
        {
            get => _detailsData[59];
            set
            {
                _detailsData[59] = value;
            }
        }

        /// <summary>Gets or sets the raw value for the device flags consistency byte.</summary>
        protected NetworkDeviceConsistencyFlags ConsistencyFlags
        {
            // Index byte 10 holds the consistency flags: bit 0 for programming and bit 1 for
            // redundancy alignment.
            get => (NetworkDeviceConsistencyFlags)_indexData[10];
            set
            {
                _indexData[10] = (byte)value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether or not this device now requires programming.
        /// In case of ZBM module this is only true if no custom route information
        /// is set in the parameters file.
        /// </summary>
        public bool NeedProgramming
        {
            get => ConsistencyFlags.HasFlag(NetworkDeviceConsistencyFlags.NeedProgramming);
            set => SetIndexDataNeedProgramming(_indexData, value);
        }
        /// <summary>
        /// Static so a raw index record can be marked without building a model; only bit 0 of byte
        /// 10 changes.
        /// </summary>
        public static void SetIndexDataNeedProgramming(byte[] indexData, bool needProgramming)
        {
            if (needProgramming)
            {
                indexData[10] |= 0x01;
            }
            else
            {
                // 0xFE clears bit 0 and keeps all other consistency bits.
                indexData[10] &= 0xFE;
            }
        }
        /// <summary>Gets or sets a flag indicating whether or not this device needs redundancy alignment.</summary>
        public bool NeedRedundancyAlignment
        {
            get => ConsistencyFlags.HasFlag(NetworkDeviceConsistencyFlags.NeedRedundancyAlignment);
            set => SetIndexDataNeedRedundancyAlignment(_indexData, value);
        }
        /// <summary>
        /// Static for the same reason; only bit 1 of byte 10 changes.
        /// </summary>
        public static void SetIndexDataNeedRedundancyAlignment(byte[] indexData, bool needRedundancyAlignment)
        {
            if (needRedundancyAlignment)
            {
                indexData[10] |= 0x02;
            }
            else
            {
                // 0xFD clears bit 1 and keeps all other consistency bits.
                indexData[10] &= 0xFD;
            }
        }

        /// <summary>
        /// Base devices report no redundancy; the redundancy members below return fixed values and
        /// throw when set.
        /// </summary>
        public virtual bool IsRedundancySupported => false;

        /// <summary>Gets or sets the current redundancy mode this device is operating in.</summary>
        /// <remarks>Base implementation always returns Unknown.</remarks>
        public virtual RedundancyMode RedundancyMode
        {
            get => RedundancyMode.Unknown;
            set => throw new NotImplementedException();
        }

        /// <summary>Gets or sets whether or not this device is operating in a redundant mode.</summary>
        /// <remarks>Base implementation always returns false.</remarks>
        public virtual bool IsRedundancyEnabled
        {
            get => false;
            set => throw new NotImplementedException();
        }

        /// <summary>Gets or sets the cached Unique ID of the other device in a redundant pair.</summary>
        /// <remarks>Base implementation always returns 0.</remarks>
        public virtual ulong OtherUniqueID
        {
            get => 0;
            set => throw new NotImplementedException();
        }

        /// <summary>Gets or sets the cached Virtual Address of the other device in a redundant pair.</summary>
        /// <remarks>Base implementation always returns 65535.</remarks>
        public virtual ushort OtherVirtualAddress
        {
            // 65535 is the marker for an unknown address, which is what
            // HasValidOtherVirtualAddressValue tests.
            get => 65535;
            set => throw new NotImplementedException();
        }

        /// <summary>Gets a flag for whether the cached Other Virtual Address is valid.</summary>
        /// <remarks>
        /// Note that this value depends upon the state of the device, and how the underlying
        /// <see cref="OtherVirtualAddress"/> was right- or left-filled after being loaded from an
        /// RFPG file.
        /// </remarks>
        public bool HasValidOtherVirtualAddressValue => OtherVirtualAddress != 65535;

        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkDeviceModel"/> class.
        /// </summary>
        /// <param name="systemID">The system identifier.</param>
        /// <param name="networkDeviceID">This device's Network ID.</param>
        /// <param name="identifier">This specific device's identifier.</param>
        /// <param name="frequencyBand">The frequency band of the device.</param>
        public NetworkDeviceModel(int systemID, int networkDeviceID, DeviceIdentifier identifier, FrequencyBand frequencyBand)
            : base(systemID, identifier, TableID.IT_20CC, TableID.IT_21CC)
        {
            // Only network device identifiers are expected; the base constructor has already
            // stored the identifier.
            Debug.Assert(identifier.GetDeviceType() == DeviceType.NetworkDevice);

            this.NetworkDeviceID = networkDeviceID;
            this.FCPNumber = DefaultValues.Devices.NetworkDevices.DEFAULT_FCP_NUMBER;
            this.FCPLoopNumber = DefaultValues.Devices.NetworkDevices.DEFAULT_FCP_LOOP_NUMBER;
            // Writes the 255 marker, so ExpanderNumber starts as null and Address as (0, 0).
            this.ExpanderNumber = 255;
            this.AppMCUFirmwareVersion = new Version(0, 0, 0);
            this.DevFirmwareVersion = new Version(0, 0, 0);
            // The configured field channels are set first because the current field channels copy
            // them just below.
            this.FieldChannelA = frequencyBand.GetDefaultFieldChannelA();
            this.FieldChannelB = frequencyBand.GetDefaultFieldChannelB();
            this.CurrentNetworkChannelA = frequencyBand.GetDefaultNetworkChannelA();
            this.CurrentNetworkChannelB = frequencyBand.GetDefaultNetworkChannelB();
            this.CurrentFieldChannelA = this.FieldChannelA;
            this.CurrentFieldChannelB = this.FieldChannelB;
            // Created after the base constructor so it shares the details array allocated there.
            this.RoutingTable = new RoutingTableModel(ref _detailsData);
            // This replaces the whole PSU byte, so all four signal modes start from the Disabled
            // value.
            this.PSUConfiguration = PSUSettingsFlags.Disabled;
            this.TamperConfiguration = TamperSettingsFlags.WallTamperEnabled;
            // Assigning the whole flag set means a new device starts with only the programming
            // flag set.
            this.ConsistencyFlags = NetworkDeviceConsistencyFlags.NeedProgramming;
            this.DiagnosysSettings = DiagnosysSettings.Disabled;
            this.ConnectWithPasspartout = false;
            // Every generic parameter starts at 0xFF.
            this.RawParameter01 = 0xFF;
            this.RawParameter02 = 0xFF;
            this.RawParameter03 = 0xFF;
            this.RawParameter04 = 0xFF;
            this.RawParameter05 = 0xFF;
            this.RawParameter06 = 0xFF;
            this.RawParameter07 = 0xFF;
            this.RawParameter08 = 0xFF;
            this.RawParameter09 = 0xFF;
            this.RawParameter10 = 0xFF;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkDeviceModel"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public NetworkDeviceModel(NetworkDeviceModel source) :
            base(source.SystemID, source.Identifier, TableID.IT_20CC, TableID.IT_21CC)
        {
            Debug.Assert(source != null);

            // The routing view must exist before CopyTo fills the records it reads.
            this.RoutingTable = new RoutingTableModel(ref _detailsData);
            source.CopyTo(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkDeviceModel"/> class.
        /// This is for reflection use only!
        /// </summary>
        protected NetworkDeviceModel() : base(TableID.IT_20CC, TableID.IT_21CC)
        {
            // Still binds the routing view so reflection-created instances have a working
            // RoutingTable.
            this.RoutingTable = new RoutingTableModel(ref _detailsData);
        }

        /// <summary>
        /// Sets the data of this model.
        /// </summary>
        /// <param name="indexData">The index data.</param>
        /// <param name="detailsData">The details data.</param>
        public override void SetData(byte[] indexData, byte[] detailsData = null)
        {
            base.SetData(indexData, detailsData);
        }

        /// <summary>
        /// Copies all values of this device model instance to the target.
        /// </summary>
        /// <param name="target">The target.</param>
        public override void CopyTo(DeviceModel target)
        {
            Debug.Assert(target != null);

            // Network ID and FCP numbers are kept outside the byte records, so they are copied
            // here after the base copy.
            base.CopyTo(target);

            // A target of another model type receives only what the base copy transfers.
            if (target is NetworkDeviceModel m)
            {
                m.NetworkDeviceID = this.NetworkDeviceID;
                m.FCPNumber = this.FCPNumber;
                m.FCPLoopNumber = this.FCPLoopNumber;
            }
        }

        /// <summary>
        /// Check if the other device model instance is equal to this instance by their device properties.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns></returns>
        public override bool Equals(DeviceModel other)
        {
            Debug.Assert(other != null);

            // && binds tighter than ?:, so the result is false only when other is a network device
            // whose ID or FCP numbers differ; every other case, including a non-network other,
            // goes to base.Equals.
            return other is NetworkDeviceModel m &&
                   !(this.NetworkDeviceID == m.NetworkDeviceID && this.FCPNumber == m.FCPNumber && this.FCPLoopNumber == m.FCPLoopNumber) ?
                   false : base.Equals(other);
        }
    }
}
