/*
 * Extension methods that read settings held only by network devices from any device view model.
 * For devices of other types they return false and a fixed out value, so callers need no type
 * checks.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    public static class DeviceViewModelHelper
    {
        public static bool HasRedundancyEnabled(this DeviceViewModel device)
        {
            if (device is NetworkDeviceViewModel nvm)
            {
                return nvm.Properties.IsRedundancyEnabled;
            }
            return false;
        }

        public static bool HasValidOtherVirtualAddressValue(this DeviceViewModel device, out ushort otherVirtualAddress)
        {
            if (device is NetworkDeviceViewModel nvm)
            {
                otherVirtualAddress = nvm.Properties.OtherVirtualAddress;
                return nvm.Properties.HasValidOtherVirtualAddressValue;
            }

            // 65535 is the ushort maximum and is returned with false for devices that are not
            // network devices.
            otherVirtualAddress = 65535;
            return false;
        }

        public static bool HasValidOtherUniqueIDValue(this DeviceViewModel device, out string? otherUniqueID)
        {
            if (device is NetworkDeviceViewModel nvm)
            {
                otherUniqueID = nvm.Properties.OtherUniqueIDString;
                return nvm.Properties.HasOtherUniqueID;
            }

            otherUniqueID = null;
            return false;
        }

        public static bool HasControlPanelSensitivityControlEnabled(this DeviceViewModel device)
        {
            // This tests the type of the properties view model, not of the device, so the answer
            // depends on which properties object the device holds.
            if (device.Properties is NetworkDevices.VegaTranslatorMark2PropertiesViewModel translator)
            {
                return translator.IsControlPanelSensitivityControlEnabled;
            }

            return false;
        }
    }
}
