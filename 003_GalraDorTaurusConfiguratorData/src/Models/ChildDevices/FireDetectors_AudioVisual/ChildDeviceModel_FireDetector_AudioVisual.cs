/*
 * Base for audio-visual fire detectors, which are both input and output child devices. It makes
 * wall tamper the default tamper setting and maps the tamper switch onto that single flag, so
 * reading or writing tamper status touches one bit of TamperConfiguration.
 */
using System.Diagnostics;

using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;


namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors_AudioVisual {

   public abstract class ChildDeviceModel_FireDetector_AudioVisual : ChildDeviceModel_InputOutput {

      protected override TamperSettingsFlags DEFAULT_TAMPER_CONFIGURATION => TamperSettingsFlags.WallTamperEnabled;

      public override bool IsTamperEnabled {
         // Setting true ORs in the wall-tamper bit and false clears it with the inverted flag, so
         // any other tamper flags keep their values.
         get => TamperConfiguration.HasFlag(TamperSettingsFlags.WallTamperEnabled);
         set {
            if (value)
               TamperConfiguration |= TamperSettingsFlags.WallTamperEnabled;
            else
               TamperConfiguration &= ~TamperSettingsFlags.WallTamperEnabled;
         }
      }

      public ChildDeviceModel_FireDetector_AudioVisual(int systemID, int childDeviceID, DeviceIdentifier identifier)
         : base(systemID, childDeviceID, identifier) {
         // Checked only in debug builds; a release build accepts any identifier here.
         Debug.Assert(identifier.GetDeviceType() == DeviceType.FireDetector_AudioVisual);
      }

      public ChildDeviceModel_FireDetector_AudioVisual(ChildDeviceModel_FireDetector_AudioVisual source)
         : base(source) {
      }

      protected ChildDeviceModel_FireDetector_AudioVisual(byte expanderNumber, byte deviceNumber)
         : base(expanderNumber, deviceNumber) {
      }
   }
}
