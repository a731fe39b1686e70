using System;
using System.Collections.Generic;

using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Definitions;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;
using ChildDeviceDictionary = GalraDor.TaurusConfigurator.Data.DataTypes.ChildDeviceDictionary;

using GalaSoft.MvvmLight;

namespace GalraDor.TaurusConfigurator.Data.Models
{
    /// <summary>
    /// Represents a child device model.
    /// </summary>
    public abstract class ChildDeviceModel : DeviceModel, IChildDeviceProperties
    {
        /// <summary>
        /// Gets the default tamper setting for the device.
        /// </summary>
        protected abstract TamperSettingsFlags DEFAULT_TAMPER_CONFIGURATION { get; }

        /// <summary>
        /// Gets the default alarm setting for the device.
        /// </summary>
        protected abstract AlarmSettingsFlags DEFAULT_ALARM_CONFIGURATION { get; }

        /// <summary>
        /// Gets the default alarm LED setting for the device.
        /// </summary>
        protected virtual AlarmLedSettings DEFAULT_ALARM_LED_CONFIGURATION => AlarmLedSettings.Disabled;

        /// <summary>
        /// Gets the default batteries LED setting for the device.
        /// </summary>
        protected virtual BatteriesLedSettings DEFAULT_BATTERIES_LED_CONFIGURATION => BatteriesLedSettings.Disabled;

        /// <summary>
        /// Gets the default other LED settings for the device.
        /// </summary>
        protected virtual LedSettingsFlags DEFAULT_OTHER_LED_CONFIGURATION => LedSettingsFlags.Disabled;

        /// <summary>
        /// Gets the default auto shutdown period for the device.
        /// </summary>
        protected virtual byte DEFAULT_AUTO_SHUTDOWN_PERIOD => 0;

        /// <summary>
        /// The three masks are disjoint and together cover bits 0-6; bit 7 of the LED byte belongs
        /// to none of them.
        /// </summary>
        private const Int32 OTHER_LED_SETTINGS_MASK = 0b0100_0011;
        private const Int32 BATTERIES_LED_SETTINGS_MASK = 0b0000_1100;
        private const Int32 ALARM_LED_SETTINGS_MASK = 0b0011_0000;

        /// <summary>
        /// The unique ID takes 5 bytes of the 12-byte unique ID field of the details row.
        /// </summary>
        private const Int32 DEVICE_UNIQUE_ID_SIZE = 5;
        private const Int32 DETAILS_TABLE_UNIQUE_ID_BYTECOUNT = 12;
        private const Int32 CHILD_DEVICE_SPECIFIC_PARAMETERS_BYTECOUNT = 15;

        /// <summary>
        /// Kept outside the index table, so it is rebuilt from the identifier and not read back
        /// from raw table data.
        /// </summary>
        private byte _Variant;

        /// <summary>
        /// Gets the device address.
        /// </summary>
        public override DeviceAddress Address
        {
            get
            {
                // A child device without both numbers reports address 0/0 rather than throwing.
                if (ExpanderNumber.HasValue && DeviceNumber.HasValue)
                    return new DeviceAddress(ExpanderNumber.Value, DeviceNumber.Value);
                else
                    return new DeviceAddress(0, 0);
            }
        }

        /// <summary>
        /// Gets or sets the device identifier.
        /// </summary>
        public override DeviceIdentifier Identifier
        {
            get
            {
                // The identifier is stored only as type and subtype bytes in the index table plus
                // the variant field, and rebuilt on every read.
                DeviceType type = (DeviceType)_indexData[(int)ParameterIndexTableIndex.DeviceType];
                return DeviceIdentifierHelper.GetIdentifier(type, _indexData[(int)ParameterIndexTableIndex.DeviceSubtype], _Variant);
            }
            set
            {
                _indexData[(int)ParameterIndexTableIndex.DeviceType] = (byte)DeviceIdentifierHelper.GetDeviceType(value);
                // The operational subtype is what gets stored, which need not be the subtype the
                // identifier itself carries.
                _indexData[(int)ParameterIndexTableIndex.DeviceSubtype] = DeviceIdentifierHelper.GetDeviceSubtype_Operational(value);
                _Variant = DeviceIdentifierHelper.GetDeviceVariant(value);
            }
        }

        /// <summary>
        /// Gets or sets the unique ID of the device.
        /// </summary>
        public override UInt64 UniqueID
        {
            get
            {
                UInt64 uniqueID = 0;

                // Big-endian: the most significant byte goes to the lowest index. With a size of
                // 5, byte 1 is shifted by 32 and byte 5 by 0.
                for (Int32 i = 0; i < DEVICE_UNIQUE_ID_SIZE; ++i)
                {
                    Int32 dataShift = (DEVICE_UNIQUE_ID_SIZE - 1 - i) * 8;
                    // The unique ID starts at details offset 1; offset 0 is left to other data.
                    UInt64 value = Convert.ToUInt64(_detailsData[1 + i]) << dataShift;
                    uniqueID |= value;
                }

                return uniqueID;
            }
            set
            {
                // Bits above DEVICE_UNIQUE_ID_SIZE bytes are dropped; with a size of 5,
                // 0x0102_0304_0506_0708 stores 04 05 06 07 08.
                for (Int32 i = 0; i < DEVICE_UNIQUE_ID_SIZE; ++i)
                {
                    Int32 dataShift = (DEVICE_UNIQUE_ID_SIZE - 1 - i) * 8;
                    UInt64 dataMask = ((UInt64)byte.MaxValue) << dataShift;
                    _detailsData[1 + i] = Convert.ToByte((value & dataMask) >> dataShift);
                }

                // Clears the rest of the reserved unique-ID field so stale bytes from an earlier
                // longer value cannot stay.
                for (Int32 i = DEVICE_UNIQUE_ID_SIZE; i < DETAILS_TABLE_UNIQUE_ID_BYTECOUNT; ++i)
                {
                    _detailsData[1 + i] = 0;
                }
            }
        }

        /// <summary>
        /// Gets or sets the production lot of the device.
        /// </summary>
        public override ProductionLot ProductionLot
        {
            get => new ProductionLot(_indexData[(int)ParameterIndexTableIndex.DeviceWeek],
                _indexData[(int)ParameterIndexTableIndex.DeviceYear]);
            set
            {
                _indexData[(int)ParameterIndexTableIndex.DeviceWeek] = value.Week;
                _indexData[(int)ParameterIndexTableIndex.DeviceYear] = value.Year;
            }
        }

        /// <summary>
        /// Gets or sets the network device ID.
        /// </summary>
        public Int32? NetworkDeviceID { get; set; }

        /// <summary>
        /// Gets or sets the child device ID.
        /// </summary>
        public Int32 ChildDeviceID { get; set; }

        /// <summary>
        /// Gets or sets the expander number of the device.
        /// </summary>
        public byte? ExpanderNumber { get; set; }

        /// <summary>
        /// Gets or sets the device number.
        /// </summary>
        public byte? DeviceNumber { get; set; }

        /// <summary>
        /// Gets or sets the link index of the device.
        /// </summary>
        public byte LinkIndex
        {
            // The link index takes only the two low bits of the flags byte, so it ranges 0..3.
            get => (byte)(_detailsData[(int)ParameterDetailsTableIndex.Flags] & 0b0000_0011);
            set
            {
                // Clears only bits 0-1, keeping the other flags such as the NeedLink bit.
                _detailsData[(int)ParameterDetailsTableIndex.Flags] =
                    (byte)(_detailsData[(int)ParameterDetailsTableIndex.Flags] & 0b1111_1100);
                // Values above 3 are truncated to their two low bits, so 5 is stored as 1.
                _detailsData[(int)ParameterDetailsTableIndex.Flags] |= (byte)(value & 0b0000_0011);
            }
        }

        /// <summary>
        /// Gets or sets the firmware version of the device.
        /// </summary>
        public Version FirmwareVersion
        {
            get => new Version(_indexData[(Int32)ParameterIndexTableIndex.FW_Major],
                _indexData[(Int32)ParameterIndexTableIndex.FW_Minor],
                _indexData[(Int32)ParameterIndexTableIndex.FW_Revision]);
            set
            {
                // Convert.ToByte throws OverflowException for components above 255. A Version
                // built with only two parts has Build -1, which also throws.
                _indexData[(Int32)ParameterIndexTableIndex.FW_Major] = Convert.ToByte(value.Major);
                _indexData[(Int32)ParameterIndexTableIndex.FW_Minor] = Convert.ToByte(value.Minor);
                // The third version component, Build, is stored as the revision.
                _indexData[(Int32)ParameterIndexTableIndex.FW_Revision] = Convert.ToByte(value.Build);
            }
        }

        /// <summary>
        /// Gets or sets the supervision period of the device.
        /// </summary>
        public byte SupervisionPeriod
        {
            get => _detailsData[(Int32)ParameterDetailsTableIndex.SupervisionPeriod];
            set { _detailsData[(Int32)ParameterDetailsTableIndex.SupervisionPeriod] = value; }
        }

        /// <summary>
        /// Gets or sets the value of the link fault timeout.
        /// </summary>
        public byte LinkFaultTimeout
        {
            get => _detailsData[(Int32)ParameterDetailsTableIndex.LinkFaultTimeout];
            set { _detailsData[(Int32)ParameterDetailsTableIndex.LinkFaultTimeout] = value; }
        }

        /// <summary>
        /// Gets or sets the raw LED configuration of the device.
        /// </summary>
        public byte RawLedConfiguration
        {
            get => _detailsData[(Int32)ParameterDetailsTableIndex.LedConfiguration];
            set { _detailsData[(Int32)ParameterDetailsTableIndex.LedConfiguration] = value; }
        }

        /// <summary>
        /// Gets the LED configuration of the device.
        /// </summary>
        protected LedConfigurationData LedConfiguration { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the alarm LED is enabled.
        /// </summary>
        public Boolean IsAlarmLedEnabled
        {
            // Any non-disabled alarm LED mode counts as enabled, but switching it on always
            // selects OnExpanderAck.
            get => LedConfiguration.Alarm != AlarmLedSettings.Disabled;
            set
            {
                if (value)
                    LedConfiguration.Alarm = AlarmLedSettings.OnExpanderAck;
                else
                    LedConfiguration.Alarm = AlarmLedSettings.Disabled;
            }
        }

        /// <summary>
        /// Gets or sets whether the fault LED is enabled.
        /// </summary>
        public Boolean IsFaultLedEnabled
        {
            get => LedConfiguration.Others.HasFlag(LedSettingsFlags.FaultEnabled);
            set
            {
                if (value)
                    LedConfiguration.Others |= LedSettingsFlags.FaultEnabled;
                else
                    LedConfiguration.Others &= ~LedSettingsFlags.FaultEnabled;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the communication LED is enabled.
        /// </summary>
        public Boolean IsCommunicationLedEnabled
        {
            get => LedConfiguration.Others.HasFlag(LedSettingsFlags.CommunicationEnabled);
            set
            {
                if (value)
                    LedConfiguration.Others |= LedSettingsFlags.CommunicationEnabled;
                else
                    LedConfiguration.Others &= ~LedSettingsFlags.CommunicationEnabled;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether tamper detection is enabled.
        /// </summary>
        public abstract Boolean IsTamperEnabled { get; set; }

        /// <summary>
        /// Gets or sets the raw tamper configuration of the device.
        /// </summary>
        public byte RawTamperConfiguration
        {
            get => _detailsData[(Int32)ParameterDetailsTableIndex.TamperConfiguration];
            set { _detailsData[(Int32)ParameterDetailsTableIndex.TamperConfiguration] = value; }
        }

        /// <summary>
        /// Gets or sets the tamper configuration of the device.
        /// </summary>
        protected TamperSettingsFlags TamperConfiguration
        {
            get => (TamperSettingsFlags)RawTamperConfiguration;
            set => RawTamperConfiguration = (byte)value;
        }

        /// <summary>
        /// Gets or sets the raw alarm configuration of the device.
        /// </summary>
        public byte RawAlarmConfiguration
        {
            get => _detailsData[(Int32)ParameterDetailsTableIndex.AlarmConfiguration];
            set { _detailsData[(Int32)ParameterDetailsTableIndex.AlarmConfiguration] = value; }
        }

        /// <summary>
        /// Gets or sets the alarm configuration of the device.
        /// </summary>
        protected AlarmSettingsFlags AlarmConfiguration
        {
            get => (AlarmSettingsFlags)RawAlarmConfiguration;
            set => RawAlarmConfiguration = (byte)value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the input latch is enabled.
        /// </summary>
        public Boolean IsInputLatchEnabled
        {
            get => AlarmConfiguration.HasFlag(AlarmSettingsFlags.AlarmLatchEnabled);
            set
            {
                if (value)
                    AlarmConfiguration |= AlarmSettingsFlags.AlarmLatchEnabled;
                else
                    AlarmConfiguration &= ~AlarmSettingsFlags.AlarmLatchEnabled;
            }
        }

        /// <summary>
        /// Gets or sets the auto shutdown period of the device.
        /// </summary>
        public byte AutoShutdownPeriod
        {
            get => _detailsData[(Int32)ParameterDetailsTableIndex.AutomaticOutputShutdownPeriod];
            set { _detailsData[(Int32)ParameterDetailsTableIndex.AutomaticOutputShutdownPeriod] = value; }
        }

        /// <summary>
        /// Gets or sets the raw value of parameter 01.
        /// </summary>
        public byte RawParameter01
        {
            get => _detailsData[(Int32)ParameterDetailsTableIndex.Parameter01];
            set
            {
                _detailsData[(Int32)ParameterDetailsTableIndex.Parameter01] = value;
            }
        }

        /// <summary>
        /// Gets or sets the raw value of parameter 02.
        /// </summary>
        public byte RawParameter02
        {
            get => _detailsData[(Int32)ParameterDetailsTableIndex.Parameter02];
            set
            {
                _detailsData[(Int32)ParameterDetailsTableIndex.Parameter02] = value;
            }
        }

        /// <summary>
        /// Gets or sets the raw value of parameter 03.
        /// </summary>
        public byte RawParameter03
        {
            get => _detailsData[(Int32)ParameterDetailsTableIndex.Parameter03];
            set
            {
                _detailsData[(Int32)ParameterDetailsTableIndex.Parameter03] = value;
            }
        }

        /// <summary>
        /// Gets or sets the raw value of parameter 04.
        /// </summary>
        public byte RawParameter04
        {
            get => _detailsData[(Int32)ParameterDetailsTableIndex.Parameter04];
            set
            {
                _detailsData[(Int32)ParameterDetailsTableIndex.Parameter04] = value;
            }
        }

        /// <summary>
        /// Gets or sets the raw value of parameter 05.
        /// </summary>
        public byte RawParameter05
        {
            get => _detailsData[(Int32)ParameterDetailsTableIndex.Parameter05];
            set
            {
                _detailsData[(Int32)ParameterDetailsTableIndex.Parameter05] = value;
            }
        }

        /// <summary>
        /// Gets or sets the raw value of parameter 06.
        /// </summary>
        public byte RawParameter06
        {
            get => _detailsData[(Int32)ParameterDetailsTableIndex.Parameter06];
            set
            {
                _detailsData[(Int32)ParameterDetailsTableIndex.Parameter06] = value;
            }
        }

        /// <summary>
        /// Gets or sets the raw value of parameter 07.
        /// </summary>
        public byte RawParameter07
        {
            get => _detailsData[(Int32)ParameterDetailsTableIndex.Parameter07];
            set
            {
                _detailsData[(Int32)ParameterDetailsTableIndex.Parameter07] = value;
            }
        }

        /// <summary>
        /// Gets or sets the raw value of parameter 08.
        /// </summary>
        public byte RawParameter08
        {
            get => _detailsData[(Int32)ParameterDetailsTableIndex.Parameter08];
            set
            {
                _detailsData[(Int32)ParameterDetailsTableIndex.Parameter08] = value;
            }
        }

        /// <summary>
        /// Gets or sets the raw value of parameter 09.
        /// </summary>
        public byte RawParameter09
        {
            get => _detailsData[(Int32)ParameterDetailsTableIndex.Parameter09];
            set
            {
                _detailsData[(Int32)ParameterDetailsTableIndex.Parameter09] = value;
            }
        }

        /// <summary>
        /// Gets or sets the raw value of parameter 10.
        /// </summary>
        public byte RawParameter10
        {
            get => _detailsData[(Int32)ParameterDetailsTableIndex.Parameter10];
            set
            {
                _detailsData[(Int32)ParameterDetailsTableIndex.Parameter10] = value;
            }
        }

        /// <summary>
        /// Gets or sets the raw value of parameter 11.
        /// </summary>
        public byte RawParameter11
        {
            get => _detailsData[(Int32)ParameterDetailsTableIndex.Parameter11];
            set
            {
                _detailsData[(Int32)ParameterDetailsTableIndex.Parameter11] = value;
            }
        }

        /// <summary>
        /// Gets or sets the raw value of parameter 12.
        /// </summary>
        public byte RawParameter12
        {
            get => _detailsData[(Int32)ParameterDetailsTableIndex.Parameter12];
            set
            {
                _detailsData[(Int32)ParameterDetailsTableIndex.Parameter12] = value;
            }
        }

        /// <summary>
        /// Gets or sets the raw value of parameter 13.
        /// </summary>
        public byte RawParameter13
        {
            get => _detailsData[(Int32)ParameterDetailsTableIndex.Parameter13];
            set
            {
                _detailsData[(Int32)ParameterDetailsTableIndex.Parameter13] = value;
            }
        }

        /// <summary>
        /// Gets or sets the raw value of parameter 14.
        /// </summary>
        public byte RawParameter14
        {
            get => _detailsData[(Int32)ParameterDetailsTableIndex.Parameter14];
            set
            {
                _detailsData[(Int32)ParameterDetailsTableIndex.Parameter14] = value;
            }
        }

        /// <summary>
        /// Gets or sets the raw value of parameter 15.
        /// </summary>
        public byte RawParameter15
        {
            get => _detailsData[(Int32)ParameterDetailsTableIndex.Parameter15];
            set
            {
                _detailsData[(Int32)ParameterDetailsTableIndex.Parameter15] = value;
            }
        }

        /// <summary>
        /// Gets the raw specific parameters of the device.
        /// </summary>
        public byte[] RawSpecificParameters
        {
            get
            {
                Byte[] raw = new byte[CHILD_DEVICE_SPECIFIC_PARAMETERS_BYTECOUNT];
                Array.Copy(_detailsData, (Int32)ParameterDetailsTableIndex.SpecificParameter_01, raw, 0,
                    raw.Length);
                return raw;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the device needs to link.
        /// </summary>
        public Boolean NeedLink
        {
            // The bit has inverted sense: clear means a link is needed, set means the device is
            // linked.
            get => (_detailsData[(Int32)ParameterDetailsTableIndex.Flags] & Constants.BIT(2)) ==
                   0;
            set
            {
                // Always clear first, then set only when no link is needed, so the bit ends up
                // matching the value.
                _detailsData[(Int32)ParameterDetailsTableIndex.Flags] =
                    (byte)(_detailsData[(Int32)ParameterDetailsTableIndex.Flags] & ~Constants.BIT(2));
                if (!value)
                {
                    _detailsData[(Int32)ParameterDetailsTableIndex.Flags] |= Constants.BIT(2);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the device needs to be updated.
        /// </summary>
        public Boolean NeedUpdate
        {
            // Unlike NeedLink, this bit uses direct sense: set means an update is pending.
            get => (_indexData[(Int32)ParameterIndexTableIndex.Flags] & Constants.BIT(0)) != 0;
            set
            {
                _indexData[(Int32)ParameterIndexTableIndex.Flags] =
                    (byte)(_indexData[(Int32)ParameterIndexTableIndex.Flags] & ~Constants.BIT(0));
                if (value)
                {
                    _indexData[(Int32)ParameterIndexTableIndex.Flags] |= Constants.BIT(0);
                }
            }
        }

        /// <summary>
        /// Creates a new instance of <see cref="ChildDeviceModel"/>.
        /// </summary>
        /// <param name="systemID">The system ID.</param>
        /// <param name="childDeviceID">The child device ID.</param>
        public ChildDeviceModel(Int32 systemID, Int32 childDeviceID,
            DeviceIdentifier identifier) :
            base(systemID, identifier, DataTypes.TableID.ParameterIndexChildDevice,
                 DataTypes.TableID.ParameterDetailsChildDevice)
        {
            // Child devices must carry a child device type; the check runs only in debug builds.
            System.Diagnostics.Debug.Assert(DeviceIdentifierHelper.GetDeviceType(identifier).IsChildDevice());

            NetworkDeviceID = DefaultValues.Devices.ChildDevices.DEFAULT_NETWORK_DEVICE_ID;
            ChildDeviceID = childDeviceID;
            ExpanderNumber = DefaultValues.Devices.ChildDevices.DEFAULT_EXPANDER_NUMBER;
            DeviceNumber = DefaultValues.Devices.ChildDevices.DEFAULT_DEVICE_NUMBER;
            LinkIndex = 0;
            NeedLink = true;
            NeedUpdate = false;
            FirmwareVersion = new Version(0, 0, 0);
            // Defaults for new devices. Both bytes go straight into the details table, so values
            // above 255 cannot be set.
            SupervisionPeriod = 120;
            LinkFaultTimeout = 254;

            // Must come after the details table exists and before anything reads the LED
            // properties. Its constructor overwrites the LED byte with the defaults.
            LedConfiguration = new LedConfigurationData(this);

            // Reads abstract properties from inside the constructor, so derived overrides must not
            // depend on fields the derived constructor has not yet set.
            TamperConfiguration = DEFAULT_TAMPER_CONFIGURATION;
            AlarmConfiguration = DEFAULT_ALARM_CONFIGURATION;

            AutoShutdownPeriod = DEFAULT_AUTO_SHUTDOWN_PERIOD;

            // Every generic parameter byte starts at 0xff.
            RawParameter01 = 0xff;
            RawParameter02 = 0xff;
            RawParameter03 = 0xff;
            RawParameter04 = 0xff;
            RawParameter05 = 0xff;
            RawParameter06 = 0xff;
            RawParameter07 = 0xff;
            RawParameter08 = 0xff;
            RawParameter09 = 0xff;
            RawParameter10 = 0xff;
            RawParameter11 = 0xff;
            RawParameter12 = 0xff;
            RawParameter13 = 0xff;
            RawParameter14 = 0xff;
            RawParameter15 = 0xff;
        }

        /// <summary>
        /// Creates instance of child device model as copy of the specified instance.
        /// </summary>
        /// <param name="source">The child device instance to copy.</param>
        public ChildDeviceModel(ChildDeviceModel source) :
            base(source.SystemID, source.Identifier, TableHelper.GetChildDeviceIndexTableID(source.ExpanderNumber), TableHelper.GetChildDeviceDetailsTableID(source.ExpanderNumber))
        {
            System.Diagnostics.Debug.Assert(source != null);

            // Created before CopyTo so copying does not run against a null helper. Its default
            // write to the LED byte is then overwritten by the copied tables.
            LedConfiguration = new LedConfigurationData(this);

            source.CopyTo(this);
        }

        /// <summary>
        /// Sets the address and creates the LED helper, which writes the default LED byte; the
        /// other defaults from the public constructor are not applied.
        /// </summary>
        protected ChildDeviceModel(byte expanderNumber, byte deviceNumber) :
            base(TableHelper.GetChildDeviceIndexTableID(expanderNumber), TableHelper.GetChildDeviceDetailsTableID(expanderNumber))
        {
            // Expanders are numbered 1..16 and devices 1..32; only debug builds enforce this.
            System.Diagnostics.Debug.Assert(expanderNumber > 0 && expanderNumber <= 16);
            System.Diagnostics.Debug.Assert(deviceNumber > 0 && deviceNumber <= 32);

            ExpanderNumber = expanderNumber;
            DeviceNumber = deviceNumber;

            LedConfiguration = new LedConfigurationData(this);
        }

        /// <summary>
        /// Gets the dictionary entries of the device.
        /// </summary>
        /// <returns>A collection of the dictionary entries.</returns>
        public virtual IEnumerable<ChildDeviceDictionary.ChildDeviceDictionaryEntry> GetDictionaryEntries()
        {
            var entries = new List<ChildDeviceDictionary.ChildDeviceDictionaryEntry>();

            ChildDeviceDictionary.ChildDeviceDictionaryEntry entry = new()
            {
                Register = ChildDeviceDictionary.ChildDeviceDictionaryRegister.ROM_SupervisionTime_Default,
                Value = SupervisionPeriod
            };
            entries.Add(entry);

            entry = new()
            {
                Register = ChildDeviceDictionary.ChildDeviceDictionaryRegister.ROM_AutomaticOutputShutdownPeriod,
                Value = AutoShutdownPeriod
            };
            entries.Add(entry);

            return entries;
        }

        /// <summary>
        /// Restores the default tamper configuration for the device.
        /// </summary>
        public void RestoreDefaultTamperConfiguration()
        {
            TamperConfiguration = DEFAULT_TAMPER_CONFIGURATION;
        }

        /// <summary>
        /// Restores the default LED configuration for the device.
        /// </summary>
        public void RestoreDefaultLedConfiguration() => LedConfiguration.RestoreDefaultValues();

        // ITrackableModel implementation

        /// <summary>
        /// Copies the current model to the specified target.
        /// </summary>
        /// <param name="target">The target to which the current model is copied.</param>
        public override void CopyTo(DeviceModel target)
        {
            System.Diagnostics.Debug.Assert(target != null);

            base.CopyTo(target);

            // Child-specific fields are copied only when the target is also a child device; other
            // targets get the base copy alone.
            if (target is ChildDeviceModel targetModel)
            {
                targetModel.NetworkDeviceID = NetworkDeviceID;
                targetModel.ChildDeviceID = ChildDeviceID;
                targetModel.ExpanderNumber = ExpanderNumber;
                targetModel.DeviceNumber = DeviceNumber;
            }
        }

        /// <summary>
        /// Determines whether the specified model is equal to the current model.
        /// </summary>
        /// <param name="other">The model to compare with the current model.</param>
        /// <returns>True if the two models are logically equal.</returns>
        public override Boolean Equals(DeviceModel other)
        {
            System.Diagnostics.Debug.Assert(other != null);

            // A non-child model skips these checks and falls through to the base comparison.
            if (other is ChildDeviceModel otherModel
                && (NetworkDeviceID != otherModel.NetworkDeviceID
                    || ChildDeviceID != otherModel.ChildDeviceID
                    || ExpanderNumber != otherModel.ExpanderNumber
                    || DeviceNumber != otherModel.DeviceNumber))
            {
                return false;
            }

            return base.Equals(other);
        }

        /// <summary>
        /// Helper class for dealing with LED setting.
        /// </summary>
        protected class LedConfigurationData
        {
            private readonly ChildDeviceModel _owner;

            private byte RawData
            {
                get => _owner.RawLedConfiguration;
                set => _owner.RawLedConfiguration = value;
            }

            internal LedSettingsFlags Others
            {
                // Reads only bits 0, 1 and 6, so the other LED groups never leak into the returned
                // flags.
                get => (LedSettingsFlags)(byte)(RawData & OTHER_LED_SETTINGS_MASK);
                set
                {
                    // Only this group's bits are cleared. The new value is ORed in unmasked, so a
                    // value with bits outside the mask would change other groups.
                    RawData = (byte)(RawData & ~OTHER_LED_SETTINGS_MASK);
                    RawData |= (byte)value;
                }
            }

            internal BatteriesLedSettings Batteries
            {
                get => (BatteriesLedSettings)(byte)(RawData & BATTERIES_LED_SETTINGS_MASK);
                set
                {
                    RawData = (byte)(RawData & ~BATTERIES_LED_SETTINGS_MASK);
                    RawData |= (byte)value;
                }
            }

            internal AlarmLedSettings Alarm
            {
                get => (AlarmLedSettings)(byte)(RawData & ALARM_LED_SETTINGS_MASK);
                set
                {
                    RawData = (byte)(RawData & ~ALARM_LED_SETTINGS_MASK);
                    RawData |= (byte)value;
                }
            }

            internal LedConfigurationData(ChildDeviceModel owner)
            {
                System.Diagnostics.Debug.Assert(owner != null);

                _owner = owner;

                RestoreDefaultValues();
            }

            internal void RestoreDefaultValues()
            {
                // Zeroes the whole byte, bit 7 included, before the three groups are written back.
                RawData = 0;

                // Defaults come from virtual members, so each derived device type decides its own
                // LED defaults.
                Alarm = _owner.DEFAULT_ALARM_LED_CONFIGURATION;
                Batteries = _owner.DEFAULT_BATTERIES_LED_CONFIGURATION;
                Others = _owner.DEFAULT_OTHER_LED_CONFIGURATION;
            }
        }
    }
}
