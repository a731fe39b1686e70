/*
 * Model of a multi-criteria detector with CO, with its identifier fixed to
 * FireDetector_MultiCriteriaWithCO. It creates no channel views, so nothing here writes
 * RawParameter01 or RawParameter02.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;


namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors {

   public sealed class MultiCriteriaWithCODetectorModel : ChildDeviceModel_FireDetector {

      public MultiCriteriaWithCODetectorModel(int systemID, int childDeviceID)
         : base(systemID, childDeviceID, DeviceIdentifier.FireDetector_MultiCriteriaWithCO) {
      }

      public MultiCriteriaWithCODetectorModel(MultiCriteriaWithCODetectorModel source)
         : base(source) {
      }

      internal MultiCriteriaWithCODetectorModel(byte expanderNumber, byte deviceNumber)
         : base(expanderNumber, deviceNumber) {
      }
   }
}
