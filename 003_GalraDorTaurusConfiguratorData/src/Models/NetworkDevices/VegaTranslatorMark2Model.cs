/*
 * Models the Vega translator Mark 2, which adds redundancy pairing and a feature flag byte to the
 * Vega coordinator. The redundancy mode sits in the low two bits of raw parameter byte 01. The
 * partner's unique ID is packed big-endian into details bytes 6 to 10, and its virtual address
 * little-endian into bytes 11 and 12. Feature flags live in byte 08.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    public sealed class VegaTranslatorMark2Model : VegaCoordinatorModel
    {
        #region Properties

        //
        // Property binding helpers
        //        
                        
        public override bool UseLegacyBehavior
        {
            // This overrides the base mapping so that true writes the Mark 2 legacy mode; the Mark
            // 1 mode now reads as false.
            get => (CompatibilityMode == VegaCoordinatorCompatibilityMode.LegacyBehavior_Mark2);
            set { CompatibilityMode = (value ? VegaCoordinatorCompatibilityMode.LegacyBehavior_Mark2 : VegaCoordinatorCompatibilityMode.Disabled); }
        }
        public bool UseBackwardIDMode
        {
            // This and UseLegacyBehavior share one compatibility byte. Setting either one true
            // replaces the other, and setting either one false resets the byte to Disabled even if
            // the other mode was the active one.
            get => (CompatibilityMode == VegaCoordinatorCompatibilityMode.BackwardIDMode_Mark2);
            set { CompatibilityMode = (value ? VegaCoordinatorCompatibilityMode.BackwardIDMode_Mark2 : VegaCoordinatorCompatibilityMode.Disabled); }
        }

        public override bool IsRedundancySupported
        {
            get => true;
        }
        public byte RedundancyConfiguration
        {
            get => RawParameter01;
            set => RawParameter01 = value;
        }
        public override RedundancyMode RedundancyMode
        {
            // Only the low two bits carry the mode; for example, a configuration byte of 0x06
            // masks to 0x02, which is then cast to the enum.
            get => (RedundancyMode)(byte)(RedundancyConfiguration & 0x03);
            set
            {
                // This clears the two mode bits and keeps the upper six. Only Master or Slave is
                // then written, so any other value, Disabled included, leaves the bits at zero.
                RedundancyConfiguration &= 0xFC;
                if (value == RedundancyMode.Master || value == RedundancyMode.Slave)
                {
                    RedundancyConfiguration |= (byte)value;
                }
            }
        }
        public override bool IsRedundancyEnabled
        {
            get => ((RedundancyMode == RedundancyMode.Master) || (RedundancyMode == RedundancyMode.Slave));
            set
            {
                // Enabling always picks Master, never Slave; disabling writes Disabled, which
                // clears the mode bits.
                if (value == true) RedundancyMode = RedundancyMode.Master;
                else RedundancyMode = RedundancyMode.Disabled;
            }
        }
        public override ulong OtherUniqueID
        {
            get
            {
                // Builds a 40-bit value from details bytes 6 to 10, most significant first: byte 6
                // lands in bits 32 to 39 and byte 10 in bits 0 to 7.
                ulong result = 0;
                for (int i = 0; i < 5; i++)
                {
                    int shift = (4 - i) * 8;
                    ulong nOfBits = (ulong)_detailsData[i + 6] << shift;
                    result |= (ulong)nOfBits;
                }
                return result;
            }
            set 
            {
                // Writes the low 40 bits back to bytes 6 to 10 in the same order; any bits of the
                // value above bit 39 are dropped.
                for (int i = 0; i < 5; i++)
                {
                    int shift = (4 - i) * 8;
                    ulong nOfBits = ((value) >> shift) & 0xFF;
                    _detailsData[i + 6] = System.Convert.ToByte(nOfBits);
                }
            }
        }
        public override ushort OtherVirtualAddress
        {
            get
            {
                ushort result = 0;
                // Byte 11 is the low byte and byte 12 the high byte, so the bytes 0x34 and 0x12
                // give 0x1234.
                result |= (ushort)(_detailsData[12] << 8);
                result |= _detailsData[11];
                return result;
            }
            set
            {
                _detailsData[11] = (byte)((value) & 0xFF);
                _detailsData[12] = (byte)(((value) >> 8) & 0xFF);
            }
        }

        /// <summary>
        /// This is private, so outside code changes byte 08 only through
        /// IsControlPanelSensitivityControlEnabled.
        /// </summary>
        private VegaCoordinatorFeatureFlags FeatureFlags
        {
            get => (VegaCoordinatorFeatureFlags)RawParameter08;
            set => RawParameter08 = (byte)value;
        }
        public bool IsControlPanelSensitivityControlEnabled
        {
            // This reads true only when the sensitivity flag is set and FeatureFlags does not
            // contain every bit of UnsupportedFeatureFlags, since HasFlag needs all bits of its
            // argument.
            get =>
                (!FeatureFlags.HasFlag(VegaCoordinatorFeatureFlags.UnsupportedFeatureFlags)
                && FeatureFlags.HasFlag(VegaCoordinatorFeatureFlags.ControlPanelSensitivityControlEnabled));
            set
            {
                // Enabling ORs in one flag. Disabling masks the byte down to the reserved bits and
                // UnsupportedFeatureFlags, so any other flag in byte 08 is cleared along with the
                // sensitivity flag.
                if (value) FeatureFlags |= VegaCoordinatorFeatureFlags.ControlPanelSensitivityControlEnabled;
                else FeatureFlags &= VegaCoordinatorFeatureFlags._Reserved_b1
                    | VegaCoordinatorFeatureFlags._Reserved_b2
                    | VegaCoordinatorFeatureFlags._Reserved_b3
                    | VegaCoordinatorFeatureFlags._Reserved_b4
                    | VegaCoordinatorFeatureFlags._Reserved_b5
                    | VegaCoordinatorFeatureFlags._Reserved_b6
                    | VegaCoordinatorFeatureFlags.UnsupportedFeatureFlags;
            }
        }

        #endregion

        #region Constructors & Destructors

        public VegaTranslatorMark2Model(int systemID, int networkDeviceID, FrequencyBand frequencyBand)
            : base(systemID, networkDeviceID, DeviceIdentifier.NetworkDevice_VegaTranslatorMark2, frequencyBand)
        {
            // Default initial settings

            CompatibilityMode = VegaCoordinatorCompatibilityMode.Disabled;
            // These run after the base constructors, so they replace any PSU defaults set further
            // up the chain.
            PSUMainsFault = PSUSignalMode.Disabled;
            PSUBatteryFault = PSUSignalMode.Disabled;
            PSUBatteryHighImpedance = PSUSignalMode.Disabled;
            PSUBatteryChargerFault = PSUSignalMode.Disabled;

            // Zeroing the configuration byte clears the mode bits, so a new model reports
            // redundancy as disabled.
            RedundancyConfiguration = 0x00;
            OtherUniqueID = 0x00000000_00000000;
            OtherVirtualAddress = 0xFFFF;

            FeatureFlags = VegaCoordinatorFeatureFlags.None_00;
        }

        public VegaTranslatorMark2Model(VegaTranslatorMark2Model source)
            : base(source)
        {
        }

        internal VegaTranslatorMark2Model()
        {
        }

        #endregion

        #region Methods

        public override DeviceModel Clone()
        {
            return new VegaTranslatorMark2Model(this);
        }

        #endregion
    }
}
