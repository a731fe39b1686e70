/*
 * Model of an optical fire detector with one optical channel stored in RawParameter01. It defaults
 * to Normal sensitivity with ChannelEnabled and DoubleAngleEnabled. It exposes sensitivity for
 * editing and appends the packed optical byte to the register entries written to the device.
 */
using System.Collections.Generic;

using GalraDor.TaurusConfigurator.Data.DataTypes.ChildDeviceDictionary;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.FireDetectors;

using GalraDor.TaurusConfigurator.Localization;


namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors {
   public sealed class OpticalDetectorModel : ChildDeviceModel_FireDetector, IOpticalChannel {

      private readonly OpticalChannelData _opticalChannel;

      protected override OpticalSensitivity DEFAULT_OPTICAL_SENSITIVITY {
         get => OpticalSensitivity.Normal;
      }

      protected override OpticalChannelSettingsFlags DEFAULT_OPTICAL_CONFIGURATION {
         get => OpticalChannelSettingsFlags.ChannelEnabled | OpticalChannelSettingsFlags.DoubleAngleEnabled;
      }

      public OpticalSensitivity OpticalSensitivity {
         get => _opticalChannel.OpticalSensitivity;
         set => _opticalChannel.OpticalSensitivity = value;
      }

      public OpticalDetectorModel(int systemID, int childDeviceID)
         : base(systemID, childDeviceID, DeviceIdentifier.FireDetector_Optical) {

         // Passing true clears RawParameter01 and then writes the defaults.
         _opticalChannel = new OpticalChannelData(this, true);
      }

      public OpticalDetectorModel(OpticalDetectorModel source)
         : base(source) {

         // Passing false keeps whatever optical byte the base copy constructor left in place.
         _opticalChannel = new OpticalChannelData(this, false);
      }

      internal OpticalDetectorModel(byte expanderNumber, byte deviceNumber)
         : base(expanderNumber, deviceNumber) {

         _opticalChannel = new OpticalChannelData(this, true);
      }

      public override IEnumerable<ChildDeviceDictionaryEntry> GetDictionaryEntries() {

         var ceParent = base.GetDictionaryEntries();
         // With the defaults, the appended PARAMETER_1 value is the Normal sensitivity shifted
         // left by one, ORed with the ChannelEnabled and DoubleAngleEnabled bits.
         var ceResult = new List<ChildDeviceDictionaryEntry>(ceParent);

         var entry = new ChildDeviceDictionaryEntry {

            Register = ChildDeviceDictionaryRegister.PARAMETER_1,
            Value = _opticalChannel.RawData,
         };

         ceResult.Add(entry);

         return ceResult;
      }
   }
}
