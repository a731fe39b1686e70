/*
 * Shared base for output-module child devices, each carrying one output channel and one relay
 * channel. Each channel's settings are packed as bit fields into a single raw parameter byte:
 * parameter 1 for the output, parameter 3 for the relay. The nested OutputChannelData and
 * RelayChannelData classes read and write those bytes on the owning model and hold nothing else.
 * Public channel properties go through these views, while the signal and supervision periods map
 * straight to raw parameters 2, 4 and 5.
 */
using System.Diagnostics;

using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.OutputModules;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.OutputModules
{
    public abstract class ChildDeviceModel_OutputModule : ChildDeviceModel_Output
    {
        /// <summary>
        /// Both views are assigned in every constructor; every channel property dereferences them,
        /// so none of those properties works before that assignment.
        /// </summary>
        private readonly OutputChannelData _outputChannel;
        private readonly RelayChannelData _relayChannel;

        protected override AlarmLedSettings
            DEFAULT_ALARM_LED_CONFIGURATION => AlarmLedSettings.OnExpanderAck;

        protected override LedSettingsFlags DEFAULT_OTHER_LED_CONFIGURATION =>
                LedSettingsFlags.FaultEnabled
                | LedSettingsFlags.TamperRelationEnabled;

        protected override TamperSettingsFlags DEFAULT_TAMPER_CONFIGURATION => TamperSettingsFlags.WallTamperEnabled;

        /// <summary>
        /// These channel defaults are plain protected properties, not overrides. The channel views
        /// read them only when built with setDefaultValues true.
        /// </summary>
        protected OutputType DEFAULT_OUTPUT_CHANNEL_OUT_TYPE => OutputType.Continuous;

        protected OutputVoltage DEFAULT_OUTPUT_CHANNEL_OUT_VOLTAGE => OutputVoltage.Output_24V;

        protected OutputChannelSettingsFlags DEFAULT_OUTPUT_CHANNEL_CONFIGURATION => OutputChannelSettingsFlags.SupervisionEnabled;

        protected OutputType DEFAULT_RELAY_CHANNEL_OUT_TYPE => OutputType.Continuous;

        protected RelayChannelSettingsFlags DEFAULT_RELAY_CHANNEL_CONFIGURATION => RelayChannelSettingsFlags.ChannelEnabled;

        /// <summary>
        /// Sets or clears only WallTamperEnabled; other bits of TamperConfiguration are kept.
        /// </summary>
        public override bool IsTamperEnabled
        {
            get { return TamperConfiguration.HasFlag(TamperSettingsFlags.WallTamperEnabled); }

            set
            {
                if (value)
                    TamperConfiguration |= TamperSettingsFlags.WallTamperEnabled;
                else
                    TamperConfiguration &= (TamperSettingsFlags)~TamperSettingsFlags.WallTamperEnabled;
            }
        }

        /// <summary>
        /// This is a read-modify-write through Others. The getter returns all bits under mask 0x13,
        /// the flag is added or removed, and the setter writes them back, so the other bits in that
        /// mask survive, including 0x10.
        /// </summary>
        public bool IsOutputEnabled
        {
            get { return _outputChannel.Others.HasFlag(OutputChannelSettingsFlags.ChannelEnabled); }

            set
            {
                if (value)
                    _outputChannel.Others |= OutputChannelSettingsFlags.ChannelEnabled;
                else
                    _outputChannel.Others &= (OutputChannelSettingsFlags)~OutputChannelSettingsFlags.ChannelEnabled;
            }
        }

        public bool IsOutputSupervised
        {
            get { return _outputChannel.Others.HasFlag(OutputChannelSettingsFlags.SupervisionEnabled); }

            set
            {
                if (value)
                    _outputChannel.Others |= OutputChannelSettingsFlags.SupervisionEnabled;
                else
                    _outputChannel.Others &= (OutputChannelSettingsFlags)~OutputChannelSettingsFlags.SupervisionEnabled;
            }
        }

        public OutputVoltage OutputVoltage
        {
            get { return _outputChannel.OutputVoltage; }
            set { _outputChannel.OutputVoltage = value; }
        }

        public OutputType OutputSignalType
        {
            get { return _outputChannel.OutputType; }
            set { _outputChannel.OutputType = value; }
        }

        /// <summary>
        /// This follows the same pattern on the relay byte, where Others covers only bits 0x03, so
        /// the relay output type bits are left alone.
        /// </summary>
        public bool IsRelayEnabled
        {
            get { return _relayChannel.Others.HasFlag(RelayChannelSettingsFlags.ChannelEnabled); }

            set
            {
                if (value)
                    _relayChannel.Others |= RelayChannelSettingsFlags.ChannelEnabled;
                else
                    _relayChannel.Others &=
                        (RelayChannelSettingsFlags)~RelayChannelSettingsFlags.ChannelEnabled;
            }
        }

        public bool IsRelaySupervised
        {
            get { return _relayChannel.Others.HasFlag(RelayChannelSettingsFlags.SupervisionEnabled); }

            set
            {
                if (value)
                    _relayChannel.Others |= RelayChannelSettingsFlags.SupervisionEnabled;
                else
                    _relayChannel.Others &=
                        (RelayChannelSettingsFlags)~RelayChannelSettingsFlags.SupervisionEnabled;
            }
        }

        public OutputType RelaySignalType
        {
            get { return _relayChannel.OutputType; }
            set { _relayChannel.OutputType = value; }
        }


        /// <summary>
        /// These three periods are whole raw parameters 2, 4 and 5, separate from the packed
        /// channel bytes.
        /// </summary>
        public byte OutputSignalPeriod
        {
            get { return RawParameter02; }
            set { RawParameter02 = value; }
        }

        public byte RelaySignalPeriod
        {
            get { return RawParameter04; }
            set { RawParameter04 = value; }
        }

        public byte ModuleSupervisionPeriod
        {
            get { return RawParameter05; }
            set { RawParameter05 = value; }
        }

        public ChildDeviceModel_OutputModule(
            int systemID
            , int childDeviceID
            , DeviceIdentifier identifier
            )
            : base(systemID, childDeviceID, identifier)
        {
            Debug.Assert(
                DeviceIdentifierHelper.GetDeviceType(identifier)
                == DeviceType.OutputModule
                );

            // With setDefaultValues true, the views zero RawParameter01 and RawParameter03 and
            // write the channel defaults. The periods are set below.
            _outputChannel = new OutputChannelData(this, true);
            _relayChannel = new RelayChannelData(this, true);

            //default values:
            OutputSignalPeriod = 1;
            RelaySignalPeriod = 1;
            ModuleSupervisionPeriod = 10;
        }

        public ChildDeviceModel_OutputModule(
            ChildDeviceModel_OutputModule source
            )
            : base(source)
        {
            // With setDefaultValues false, the views leave RawParameter01 and RawParameter03
            // exactly as the base copy constructor left them.
            _outputChannel = new OutputChannelData(this, false);
            _relayChannel = new RelayChannelData(this, false);
        }

        internal
            ChildDeviceModel_OutputModule(
            byte expanderNumber
            , byte deviceNumber
            )
            : base(expanderNumber, deviceNumber)
        {
            // The factory path writes channel defaults but, unlike the public constructor, does
            // not assign the three period parameters.
            _outputChannel = new OutputChannelData(this, true);
            _relayChannel = new RelayChannelData(this, true);
        }

        /// <summary>
        /// Layout of RawParameter01: mask 0x13 holds the other-settings flags, mask 0x0C shifted by
        /// 2 holds the output type, and bit 0x10 shifted by 4 holds the voltage. Bit 0x10 lies in
        /// both the other-settings mask and the voltage mask, so writing Others also rewrites the
        /// voltage bit.
        /// </summary>
        protected class OutputChannelData
        {
            private const int OUTPUT_CHANNEL_OTHER_SETTINGS_MASK = 0x13;
            private const int OUTPUT_CHANNEL_OUT_TYPE_OFFSET = 0x02;
            private const int OUTPUT_CHANNEL_OUT_TYPE_MASK = 0x0C;
            private const int OUTPUT_CHANNEL_OUT_VOLTAGE_OFFSET = 0x04;
            private const int OUTPUT_CHANNEL_OUT_VOLTAGE_MASK = 0x10;

            private readonly ChildDeviceModel_OutputModule _owner;

            /// <summary>
            /// Every access goes to the owner's RawParameter01, so this class keeps no state
            /// besides the owner reference.
            /// </summary>
            private byte RawData
            {
                get { return _owner.RawParameter01; }
                set { _owner.RawParameter01 = value; }
            }

            public OutputChannelData(ChildDeviceModel_OutputModule owner, bool setDefaultValues)
            {
                Debug.Assert(owner != null);

                _owner = owner;

                if (setDefaultValues)
                {
                    // Clearing the byte first means any bit no default sets starts at zero.
                    RawData = 0;

                    Others = owner.DEFAULT_OUTPUT_CHANNEL_CONFIGURATION;

                    OutputType = owner.DEFAULT_OUTPUT_CHANNEL_OUT_TYPE;
                    // Voltage is written after Others because Others' mask includes bit 0x10. In
                    // the reverse order, the voltage would be replaced by whatever bit 0x10 the
                    // default flags carry.
                    OutputVoltage = owner.DEFAULT_OUTPUT_CHANNEL_OUT_VOLTAGE;
                }
            }

            internal OutputChannelSettingsFlags Others
            {
                get
                {
                    byte result = (byte)(RawData & OUTPUT_CHANNEL_OTHER_SETTINGS_MASK);
                    return (OutputChannelSettingsFlags)result;
                }

                set
                {
                    // Clears the masked bits and ORs in the value as given. The value itself is
                    // not masked, so any of its bits outside 0x13 would also land in the byte.
                    RawData = (byte)(RawData & ~OUTPUT_CHANNEL_OTHER_SETTINGS_MASK);
                    RawData |= (byte)value;
                }
            }

            internal OutputType OutputType
            {
                get
                {
                    // Example: RawData 0x0D masked with 0x0C gives 0x0C, and shifting right by 2
                    // gives type 3.
                    byte result = (byte)((RawData & OUTPUT_CHANNEL_OUT_TYPE_MASK) >> OUTPUT_CHANNEL_OUT_TYPE_OFFSET);
                    return (OutputType)result;
                }

                set
                {
                    // Example: type 2 shifted left by 2 gives 0x08, which replaces the cleared
                    // 0x0C bits while all other bits are kept.
                    byte mask = (byte)((byte)value << OUTPUT_CHANNEL_OUT_TYPE_OFFSET);

                    RawData = (byte)(RawData & ~OUTPUT_CHANNEL_OUT_TYPE_MASK);
                    RawData |= mask;
                }
            }

            internal OutputVoltage OutputVoltage
            {
                get
                {
                    // Only one bit is masked, so the result is 0 or 1.
                    byte result = (byte)((RawData & OUTPUT_CHANNEL_OUT_VOLTAGE_MASK)
                                         >> OUTPUT_CHANNEL_OUT_VOLTAGE_OFFSET);
                    return (OutputVoltage)result;
                }

                set
                {
                    // Example: voltage value 1 shifted left by 4 gives 0x10.
                    byte mask = (byte)((int)value << OUTPUT_CHANNEL_OUT_VOLTAGE_OFFSET);

                    RawData = (byte)(RawData & ~OUTPUT_CHANNEL_OUT_VOLTAGE_MASK);
                    RawData |= mask;
                }
            }
        }

        /// <summary>
        /// Layout of RawParameter03: mask 0x03 holds the relay flags and mask 0x0C shifted by 2
        /// holds the relay output type. The masks do not overlap, so the order of writes does not
        /// change the result.
        /// </summary>
        protected class RelayChannelData
        {
            private const int RELAY_CHANNEL_OTHER_SETTINGS_MASK = 0x03;

            private const int RELAY_CHANNEL_OUT_TYPE_OFFSET = 0x02;
            private const int RELAY_CHANNEL_OUT_TYPE_MASK = 0x0C;

            private readonly ChildDeviceModel_OutputModule _owner;

            private byte RawData
            {
                get { return _owner.RawParameter03; }
                set { _owner.RawParameter03 = value; }
            }

            public RelayChannelData(ChildDeviceModel_OutputModule owner, bool setDefaultValues)
            {
                Debug.Assert(owner != null);

                _owner = owner;

                if (setDefaultValues)
                {
                    RawData = 0;

                    Others = owner.DEFAULT_RELAY_CHANNEL_CONFIGURATION;

                    OutputType = owner.DEFAULT_RELAY_CHANNEL_OUT_TYPE;
                }
            }

            internal RelayChannelSettingsFlags Others
            {
                get
                {
                    byte result = (byte)(RawData & RELAY_CHANNEL_OTHER_SETTINGS_MASK);
                    return (RelayChannelSettingsFlags)result;
                }

                set
                {
                    // As in the output byte, the value is ORed in without being masked to 0x03.
                    RawData = (byte)(RawData & ~RELAY_CHANNEL_OTHER_SETTINGS_MASK);
                    RawData |= (byte)value;
                }
            }

            internal OutputType OutputType
            {
                get
                {
                    // Example: RawData 0x05 gives (0x05 & 0x0C) >> 2 = 1.
                    byte result = (byte)((RawData & RELAY_CHANNEL_OUT_TYPE_MASK) >> RELAY_CHANNEL_OUT_TYPE_OFFSET);
                    return (OutputType)result;
                }

                set
                {
                    byte mask = (byte)((byte)value << RELAY_CHANNEL_OUT_TYPE_OFFSET);

                    RawData = (byte)(RawData & ~RELAY_CHANNEL_OUT_TYPE_MASK);
                    RawData |= mask;
                }
            }
        }
    }
}
