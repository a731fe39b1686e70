/*
 * Heat-only fire detector for the rate-of-rise, static and high-temperature subtypes, each backed
 * by one thermal channel over RawParameter02. The default thermal class is chosen from the model's
 * own identifier, so this single class gives each subtype a different starting class. The default
 * flags are the same for all three subtypes. The thermal class is exposed read-only.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.FireDetectors;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors
{
    public sealed class ThermalDetectorModel : ChildDeviceModel_FireDetector,
                                               IThermalDetectorProperties
    {
        private readonly ThermalChannelData _thermalChannel;

        protected override ThermalClass DEFAULT_THERMAL_CLASS
        {
            get
            {
                // Example: for a Thermal_Static identifier this returns Fixed, which the channel
                // writes into bits 1–2 of RawParameter02. An identifier of any other subtype falls
                // through to None.
                DeviceSubtype_FireDetector deviceSubtype = (DeviceSubtype_FireDetector)DeviceIdentifierHelper.GetDeviceSubtype_Operational(this.Identifier);

                switch (deviceSubtype)
                {
                    case DeviceSubtype_FireDetector.Thermal_RoR:
                        return ThermalClass.A1R;

                    case DeviceSubtype_FireDetector.Thermal_Static:
                        return ThermalClass.Fixed;

                    case DeviceSubtype_FireDetector.Thermal_HT:
                        return ThermalClass.HighTemperature;

                    default:
                        return ThermalClass.None;
                }
            }
        }

        protected override ThermalChannelSettingsFlags DEFAULT_THERMAL_CONFIGURATION
        {
            get
            {
                return ThermalChannelSettingsFlags.ChannelEnabled | ThermalChannelSettingsFlags.DifferentialChannelEnabled;
            }
        }

        public ThermalClass ThermalClass
        {
            get
            {
                return _thermalChannel.ThermalClass;
            }
        }

        public ThermalDetectorModel(int systemID, int childDeviceID, DeviceIdentifier identifier)
            : base(systemID, childDeviceID, identifier)
        {
            // This check runs only in debug builds and limits the identifier to the three heat
            // subtypes; release builds accept any identifier.
            Debug.Assert(identifier == DeviceIdentifier.FireDetector_Thermal_HT ||
                         identifier == DeviceIdentifier.FireDetector_Thermal_RoR ||
                         identifier == DeviceIdentifier.FireDetector_Thermal_Static);

            // Creating the channel with defaults reads DEFAULT_THERMAL_CLASS, so the starting
            // class follows the identifier passed to this constructor.
            _thermalChannel = new ThermalChannelData(this, setDefaultValues: true);
        }

        public ThermalDetectorModel(ThermalDetectorModel source)
            : base(source)
        {
            // Passing false keeps the thermal byte held after base(source) instead of recomputing
            // the defaults from the identifier.
            _thermalChannel = new ThermalChannelData(this, setDefaultValues: false);
        }

        internal ThermalDetectorModel(byte expanderNumber, byte deviceNumber)
            : base(expanderNumber, deviceNumber)
        {
            _thermalChannel = new ThermalChannelData(this, setDefaultValues: true);
        }

        public override DeviceModel Clone()
        {
            return new ThermalDetectorModel(this);
        }
    }
}
