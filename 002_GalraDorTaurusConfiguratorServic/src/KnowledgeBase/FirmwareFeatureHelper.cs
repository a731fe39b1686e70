/*
 * Adds extension methods so that child-device and network-device view models can answer
 * firmware-feature queries. Each method casts the view model's Model to DeviceModel and passes it
 * to the data-layer helper of the same name, which gives the answer.
 */
using GalraDor.TaurusConfigurator.Data.KnowledgeBase;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.ViewModels;

namespace GalraDor.TaurusConfigurator.Services.KnowledgeBase
{
    public static class FirmwareFeatureHelper
    {
        public static bool HasFeature(this ChildDeviceViewModel device, FirmwareFeature feature)
        {
            return Data.KnowledgeBase.FirmwareFeatureHelper.HasFeature((DeviceModel)device.Model, feature);
        }

        public static bool HasFeature(this NetworkDeviceViewModel device, FirmwareFeature feature)
        {
            return Data.KnowledgeBase.FirmwareFeatureHelper.HasFeature((DeviceModel)device.Model, feature);
        }
    }
}
