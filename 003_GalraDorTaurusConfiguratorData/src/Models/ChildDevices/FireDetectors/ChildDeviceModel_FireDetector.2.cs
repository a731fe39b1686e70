/*
 * Shared base for fire-detector inputs that packs detector settings into the owner's raw parameter
 * bytes. OpticalChannelData reads and writes bit fields of RawParameter01, and ThermalChannelData
 * does the same for RawParameter02, so neither holds a value of its own. A derived model creates
 * the channel objects it needs in its own constructors. When a channel is created with
 * setDefaultValues, it clears its byte and then reads the owner's DEFAULT_ properties, which each
 * derived model overrides for the channels it uses.
 */
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.FireDetectors;
using GalraDor.TaurusConfigurator.Data.DataTypes.ChildDeviceDictionary;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;
using System;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors
{
    public abstract class ChildDeviceModel_FireDetector : ChildDeviceModel_Input
    {
        /// <summary>
        /// New fire detectors start with only the wall tamper flag set.
        /// </summary>
        protected override TamperSettingsFlags DEFAULT_TAMPER_CONFIGURATION
        {
            get
            {
                return TamperSettingsFlags.WallTamperEnabled;
            }
        }

        /// <summary>
        /// The base version throws. OpticalChannelData reads this property only when it is built
        /// with setDefaultValues, so a model that creates an optical channel with defaults must
        /// override both this and DEFAULT_OPTICAL_CONFIGURATION.
        /// </summary>
        protected virtual OpticalSensitivity DEFAULT_OPTICAL_SENSITIVITY
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        protected virtual OpticalChannelSettingsFlags DEFAULT_OPTICAL_CONFIGURATION
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// The same rule applies to the thermal channel: ThermalChannelData reads this and
        /// DEFAULT_THERMAL_CONFIGURATION when built with setDefaultValues, so models that create
        /// that channel with defaults must override both.
        /// </summary>
        protected virtual ThermalClass DEFAULT_THERMAL_CLASS
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        protected virtual ThermalChannelSettingsFlags DEFAULT_THERMAL_CONFIGURATION
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// The boolean maps onto the WallTamperEnabled bit alone, and any other tamper flags in
        /// TamperConfiguration keep their values.
        /// </summary>
        public override bool IsTamperEnabled
        {
            get
            {
                return this.TamperConfiguration.HasFlag(TamperSettingsFlags.WallTamperEnabled);
            }
            set
            {
                if (value)
                    this.TamperConfiguration |= TamperSettingsFlags.WallTamperEnabled;
                else
                    this.TamperConfiguration &= ~TamperSettingsFlags.WallTamperEnabled;
            }
        }

        public ChildDeviceModel_FireDetector(int systemID, int childDeviceID, DeviceIdentifier identifier)
            : base(systemID, childDeviceID, identifier)
        {
            Debug.Assert(DeviceIdentifierHelper.GetDeviceType(identifier) == DeviceType.FireDetector);
        }

        public ChildDeviceModel_FireDetector(ChildDeviceModel_FireDetector source)
            : base(source)
        {
        }

        protected ChildDeviceModel_FireDetector(byte expanderNumber, byte deviceNumber)
            : base(expanderNumber, deviceNumber)
        {
        }

        /// <summary>
        /// View over the owner's RawParameter01: bits 0 and 3 hold the Others flags and bits 1–2
        /// hold the sensitivity. Both properties edit this one shared byte by read-modify-write.
        /// </summary>
        protected class OpticalChannelData
        {
            #region Variables

            /// <summary>
            /// This mask covers bits 0 and 3. Bits 4–7 belong to neither mask, and within this
            /// class only the default reset in the constructor clears them.
            /// </summary>
            private const int OPTICAL_CHANNEL_OTHER_SETTINGS_MASK = 0b1001;

            private const int OPTICAL_CHANNEL_SENSITIVITY_OFFSET = 1;
            private const int OPTICAL_CHANNEL_SENSITIVITY_MASK = 0b0110;

            private readonly ChildDeviceModel_FireDetector _owner;

            #endregion

            #region Properties

            /// <summary>
            /// Reads and writes go straight to the owner's field, so this object keeps no state
            /// beyond the owner reference.
            /// </summary>
            public byte RawData
            {
                get
                {
                    return _owner.RawParameter01;
                }

                private set
                {
                    _owner.RawParameter01 = value;
                }
            }

            #endregion

            #region Constructor

            public OpticalChannelData(ChildDeviceModel_FireDetector owner, bool setDefaultValues)
            {
                Debug.Assert(owner != null);

                _owner = owner;

                // The byte is zeroed first so that bits outside both masks start clear, and then
                // the sensitivity and flags are written into it. Copy constructors pass false so
                // that the byte the owner already holds is kept.
                if (setDefaultValues)
                {
                    this.RawData = 0x00;
                    this.OpticalSensitivity = owner.DEFAULT_OPTICAL_SENSITIVITY;
                    this.Others = owner.DEFAULT_OPTICAL_CONFIGURATION;
                }
            }

            #endregion

            #region Interface

            internal OpticalChannelSettingsFlags Others
            {
                get
                {
                    // Example: raw 0b1011 gives Others 0b1001, because the sensitivity bits are
                    // masked away.
                    return (OpticalChannelSettingsFlags)(this.RawData & OPTICAL_CHANNEL_OTHER_SETTINGS_MASK);
                }
                set
                {
                    // The value is ORed in without masking, so it must carry only bits 0 and 3 to
                    // leave the sensitivity bits untouched.
                    this.RawData &= unchecked((byte)(~OPTICAL_CHANNEL_OTHER_SETTINGS_MASK));
                    this.RawData |= (byte)value;
                }
            }

            internal OpticalSensitivity OpticalSensitivity
            {
                get
                {
                    // Example: raw 0b1011 masked with 0b0110 gives 0b0010, and shifting right by
                    // one gives sensitivity 1.
                    byte rawData = (byte)((this.RawData & OPTICAL_CHANNEL_SENSITIVITY_MASK) >> OPTICAL_CHANNEL_SENSITIVITY_OFFSET);

                    return (OpticalSensitivity)rawData;
                }
                set
                {
                    // Example: setting 2 on raw 0b1011 shifts to 0b0100, clearing bits 1–2 leaves
                    // 0b1001, and the OR gives 0b1101. The value must lie in 0–3 to fit the
                    // two-bit field.
                    byte rawData = (byte)((byte)value << OPTICAL_CHANNEL_SENSITIVITY_OFFSET);

                    this.RawData &= unchecked((byte)(~OPTICAL_CHANNEL_SENSITIVITY_MASK));
                    this.RawData |= rawData;
                }
            }

            #endregion
        }

        /// <summary>
        /// Same layout as the optical channel, but over RawParameter02: bits 0 and 3 hold the
        /// Others flags and bits 1–2 hold the thermal class.
        /// </summary>
        protected class ThermalChannelData
        {
            #region Variables

            private const int THERMAL_CHANNEL_OTHER_SETTINGS_MASK = 0b1001;

            private const int THERMAL_CHANNEL_CLASS_OFFSET = 1;
            private const int THERMAL_CHANNEL_CLASS_MASK = 0b0000_0110;

            private readonly ChildDeviceModel_FireDetector _owner;

            #endregion

            #region Properties

            public byte RawData
            {
                get
                {
                    return _owner.RawParameter02;
                }

                private set
                {
                    _owner.RawParameter02 = value;
                }
            }

            #endregion

            #region Constructor

            public ThermalChannelData(ChildDeviceModel_FireDetector owner, bool setDefaultValues)
            {
                Debug.Assert(owner != null);

                _owner = owner;

                // As with the optical channel, clearing first leaves bits 4–7 zero, and passing
                // false keeps the owner's existing byte.
                if (setDefaultValues)
                {
                    this.RawData = 0x00;
                    this.ThermalClass = owner.DEFAULT_THERMAL_CLASS;
                    this.Others = owner.DEFAULT_THERMAL_CONFIGURATION;
                }
            }

            #endregion

            #region Interface

            internal ThermalChannelSettingsFlags Others
            {
                get
                {
                    return (ThermalChannelSettingsFlags)(this.RawData & THERMAL_CHANNEL_OTHER_SETTINGS_MASK);
                }
                set
                {
                    this.RawData &= unchecked((byte)(~THERMAL_CHANNEL_OTHER_SETTINGS_MASK));
                    this.RawData |= (byte)value;
                }
            }

            internal ThermalClass ThermalClass
            {
                get
                {
                    // Example: raw 0b0101 masked with 0b0110 gives 0b0100, and shifting right
                    // gives class value 2; Others would read 0b0001.
                    byte rawData = (byte)((this.RawData & THERMAL_CHANNEL_CLASS_MASK) >> THERMAL_CHANNEL_CLASS_OFFSET);

                    return (ThermalClass)rawData;
                }
                set
                {
                    // The class value must lie in 0–3 to fit bits 1–2, because it is not masked
                    // before the OR.
                    byte rawData = (byte)((byte)value << THERMAL_CHANNEL_CLASS_OFFSET);

                    this.RawData &= unchecked((byte)(~THERMAL_CHANNEL_CLASS_MASK));
                    this.RawData |= rawData;
                }
            }

            #endregion
        }
    }
}
