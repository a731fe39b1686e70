/*
 * Model of a thermal detector used for the Thermal_RoR, Thermal_Static and Thermal_HT subtypes.
 * Its default thermal class is chosen from the operational subtype of its identifier. When the
 * model is created, the channel view writes that class and the enabled flags into RawParameter02.
 * The thermal class is exposed read-only.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.ChildDeviceDictionary;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.FireDetectors;


namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors {
   public sealed class ThermalDetectorModel : ChildDeviceModel_FireDetector {

      private readonly ThermalChannelData _thermalChannel;

      protected override ThermalClass DEFAULT_THERMAL_CLASS {
         get {
            // Example: Thermal_RoR gives A1R, and any subtype outside the three thermal cases
            // gives None. This is read while the channel view is built with defaults, so
            // Identifier must already be set by then.
            var deviceSubtype = (DeviceSubtype_FireDetector)Identifier.GetDeviceSubtype_Operational();
            switch (deviceSubtype) {

               case DeviceSubtype_FireDetector.Thermal_HT:
                  return ThermalClass.HighTemperature;

               case DeviceSubtype_FireDetector.Thermal_RoR:
                  return ThermalClass.A1R;

               case DeviceSubtype_FireDetector.Thermal_Static:
                  return ThermalClass.Fixed;
            }

            return ThermalClass.None;
         }
      }

      protected override ThermalChannelSettingsFlags DEFAULT_THERMAL_CONFIGURATION {
         get => ThermalChannelSettingsFlags.ChannelEnabled | ThermalChannelSettingsFlags.DifferentialChannelEnabled;
      }

      public ThermalClass ThermalClass {
         get => _thermalChannel.ThermalClass;
      }

      public ThermalDetectorModel(int systemID, int childDeviceID, DeviceIdentifier identifier)
         : base(systemID, childDeviceID, identifier) {

         // Debug-only check that the identifier is one of the three thermal ones. Release builds
         // go on to write defaults for whatever identifier was given.
         switch (identifier) {

            case DeviceIdentifier.FireDetector_Thermal_HT:
            case DeviceIdentifier.FireDetector_Thermal_RoR:
            case DeviceIdentifier.FireDetector_Thermal_Static:
               break;

            default:
               System.Diagnostics.Debug.Assert(false);
               break;
         }

         _thermalChannel = new ThermalChannelData(this, true);
      }

      public ThermalDetectorModel(ThermalDetectorModel source)
         : base(source) {

         // Passing false keeps the existing RawParameter02 instead of deriving the defaults again.
         _thermalChannel = new ThermalChannelData(this, false);
      }

      internal ThermalDetectorModel(byte expanderNumber, byte deviceNumber)
         : base(expanderNumber, deviceNumber) {

         _thermalChannel = new ThermalChannelData(this, true);
      }
   }
}
