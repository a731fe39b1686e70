/*
 * Multi-criteria detector with CO that adds no channel objects and no default overrides of its
 * own. Each constructor only forwards to the fire-detector base, so the inherited DEFAULT_ optical
 * and thermal properties are never read here.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors
{
    public sealed class MultiCriteriaWithCODetectorModel : ChildDeviceModel_FireDetector
    {
        public MultiCriteriaWithCODetectorModel(int systemID, int childDeviceID)
            : base(systemID, childDeviceID, DeviceIdentifier.FireDetector_MultiCriteriaWithCO)
        {

        }

        public MultiCriteriaWithCODetectorModel(MultiCriteriaWithCODetectorModel source)
            : base(source)
        {

        }

        internal MultiCriteriaWithCODetectorModel(byte expanderNumber, byte deviceNumber)
            : base(expanderNumber, deviceNumber)
        {

        }

        public override DeviceModel Clone()
        {
            return new MultiCriteriaWithCODetectorModel(this);
        }
    }
}
