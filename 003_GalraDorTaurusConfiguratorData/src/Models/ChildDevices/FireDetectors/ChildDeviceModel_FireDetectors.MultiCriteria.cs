/*
 * Model of a multi-criteria detector, which has both an optical and a thermal channel. It
 * overrides the channel defaults to Normal sensitivity with ChannelEnabled and DoubleAngleEnabled,
 * and to class A1R with ChannelEnabled and DifferentialChannelEnabled. It creates one view per
 * channel over the owner's raw parameter bytes. Optical sensitivity can be edited, while the
 * thermal class is exposed read-only.
 */
using System.Collections.Generic;

using GalraDor.TaurusConfigurator.Data.DataTypes.ChildDeviceDictionary;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.FireDetectors;


namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors {
   public sealed class MultiCriteriaDetectorModel : ChildDeviceModel_FireDetector, IOpticalChannel, IThermalChannel {

      /// <summary>
      /// Views over RawParameter01 and RawParameter02; each holds only a reference back to this
      /// object.
      /// </summary>
      private readonly OpticalChannelData _opticalChannel;
      private readonly ThermalChannelData _thermalChannel;

      protected override OpticalSensitivity DEFAULT_OPTICAL_SENSITIVITY {
         get => OpticalSensitivity.Normal;
      }

      protected override OpticalChannelSettingsFlags DEFAULT_OPTICAL_CONFIGURATION {
         get => OpticalChannelSettingsFlags.ChannelEnabled | OpticalChannelSettingsFlags.DoubleAngleEnabled;
      }

      protected override ThermalClass DEFAULT_THERMAL_CLASS {
         get => ThermalClass.A1R;
      }

      protected override ThermalChannelSettingsFlags DEFAULT_THERMAL_CONFIGURATION {
         get => ThermalChannelSettingsFlags.ChannelEnabled | ThermalChannelSettingsFlags.DifferentialChannelEnabled;
      }

      public OpticalSensitivity OpticalSensitivity {
         get => _opticalChannel.OpticalSensitivity;
         set => _opticalChannel.OpticalSensitivity = value;
      }

      public ThermalClass ThermalClass {
         // Read-only, so the class stays at whatever was written when the thermal view was created
         // or copied.
         get => _thermalChannel.ThermalClass;
      }

      public MultiCriteriaDetectorModel(int systemID, int childDeviceID)
         : base(systemID, childDeviceID, DeviceIdentifier.FireDetector_MultiCriteria) {

         // These are created after the base constructor has run, so the view constructors see this
         // class's default overrides and write them into the raw bytes.
         _opticalChannel = new OpticalChannelData(this, true);
         _thermalChannel = new ThermalChannelData(this, true);
      }

      public MultiCriteriaDetectorModel(MultiCriteriaDetectorModel source)
         : base(source) {

         // Passing false leaves the raw bytes as the base copy constructor left them, instead of
         // resetting them to defaults.
         _opticalChannel = new OpticalChannelData(this, false);
         _thermalChannel = new ThermalChannelData(this, false);
      }

      internal MultiCriteriaDetectorModel(byte expanderNumber, byte deviceNumber)
         : base(expanderNumber, deviceNumber) {

         _opticalChannel = new OpticalChannelData(this, true);
         _thermalChannel = new ThermalChannelData(this, true);
      }

      public override IEnumerable<ChildDeviceDictionaryEntry> GetDictionaryEntries() {

         // The base entries are copied into a new list so that appending does not alter the base
         // result. PARAMETER_1 carries the whole optical byte, with flags and sensitivity
         // together.
         var ceParent = base.GetDictionaryEntries();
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
