/*
 * Answers whether a device model supports a given firmware feature. HasFeature dispatches on the
 * feature to one private check per feature. Each check narrows the model first by type, then by
 * identifier, and for most identifiers compares the model's FirmwareVersion with a minimum
 * System.Version. A feature, device type or identifier that is not listed gives false, so a new
 * feature needs both a case in HasFeature and its own check method.
 */
using System;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models;

namespace GalraDor.TaurusConfigurator.Data.KnowledgeBase;

public static class FirmwareFeatureHelper
{
    public static bool HasFeature(this DeviceModel device, FirmwareFeature feature)
    {
        // Unlisted features return false rather than throwing.
        switch (feature)
        {
            case FirmwareFeature.Feature_20241001_ChildDevice_EnterWakeUpLinkCommand:
                return HasFeature_20241001_ChildDevice_EnterWakeUpLinkCommand(device);

            case FirmwareFeature.Feature_NetworkDevice_LinkQualityAnalysis:
                return HasFeature_NetworkDevice_LinkQualityAnalysis(device);

            case FirmwareFeature.Feature_ChildDevice_GreenLedTest:
                return HasFeature_ChildDevice_GreenLedTest(device);

            default:
                return false;
        }
    }

    /// <summary>
    /// Applies only to child devices; network devices and any other models get false.
    /// </summary>
    private static bool HasFeature_20241001_ChildDevice_EnterWakeUpLinkCommand(DeviceModel device)
    {
        if (device is ChildDeviceModel childDevice)
        {
            switch (childDevice.Identifier)
            {
                case DeviceIdentifier.FireDetector_Optical:
                case DeviceIdentifier.FireDetector_MultiCriteria:
                case DeviceIdentifier.FireDetector_Thermal_RoR:
                case DeviceIdentifier.FireDetector_Thermal_HT:
                    // Versions compare component by component, so 1.1.1 and 1.2.0 pass while 1.1.0
                    // fails.
                    return childDevice.FirmwareVersion >= new Version(1, 1, 1);

                case DeviceIdentifier.CallPoint_Default:
                    // Call points need one patch level more, so 1.1.1 fails here although it
                    // passes for detectors.
                    return childDevice.FirmwareVersion >= new Version(1, 1, 2);

                case DeviceIdentifier.InputModule_Default:
                    return childDevice.FirmwareVersion >= new Version(1, 1, 0);

                // These identifiers support the command at any firmware version.
                case DeviceIdentifier.InputModule_KeySwitch:
                case DeviceIdentifier.InputModule_HushButton:
                    return true;

                case DeviceIdentifier.AudioVisual_Synchronized_WallSounderModule_Sounder:
                case DeviceIdentifier.AudioVisual_Synchronized_WallSounderModule_SounderBeacon:
                case DeviceIdentifier.AudioVisual_Synchronized_WallSounderModule_Sounder_White:
                case DeviceIdentifier.AudioVisual_Synchronized_WallSounderModule_SounderBeacon_White:
                    return childDevice.FirmwareVersion >= new Version(1, 1, 0);

                // Base sounders share the 1.1.0 minimum with the wall sounder modules.
                case DeviceIdentifier.AudioVisual_Synchronized_BaseSounder:
                case DeviceIdentifier.AudioVisual_Synchronized_BaseSounderBeacon_Red:
                case DeviceIdentifier.AudioVisual_Synchronized_BaseSounderBeacon_White:
                    return childDevice.FirmwareVersion >= new Version(1, 1, 0);

                case DeviceIdentifier.OutputModule_Out24V:
                    return childDevice.FirmwareVersion >= new Version(1, 1, 1);

                case DeviceIdentifier.OutputModule_DoorHolder:
                    return true;

                case DeviceIdentifier.OutputModule_RemoteIndicator:
                    return childDevice.FirmwareVersion >= new Version(1, 1, 1);

                // Child identifiers not listed report no support until a case is added here.
                default:
                    return false;
            }
        }

        return false;
    }

    /// <summary>
    /// Depends on the identifier alone, with no firmware version check, and covers only the Mark2
    /// translator and the proximity detector.
    /// </summary>
    private static bool HasFeature_NetworkDevice_LinkQualityAnalysis(this DeviceModel device)
    {
        if (device is NetworkDeviceModel networkDevice)
        {
            switch (networkDevice.Identifier)
            {
                case DeviceIdentifier.NetworkDevice_VegaTranslatorMark2:
                case DeviceIdentifier.NetworkDevice_VegaProximityDetector:
                    return true;

                default:
                    return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Unlike the other checks, this one accepts both child and network devices, each handled by
    /// its own identifier switch.
    /// </summary>
    private static bool HasFeature_ChildDevice_GreenLedTest(DeviceModel device)
    {
        if (device is ChildDeviceModel childDevice)
        {
            switch (childDevice.Identifier)
            {
                case DeviceIdentifier.FireDetector_Optical:
                case DeviceIdentifier.FireDetector_MultiCriteria:
                case DeviceIdentifier.FireDetector_Thermal_RoR:
                case DeviceIdentifier.FireDetector_Thermal_HT:
                    // Detectors and call points need major version 2, so 1.9.9 fails and 2.0.0
                    // passes.
                    return childDevice.FirmwareVersion >= new Version(2, 0, 0);

                case DeviceIdentifier.CallPoint_Default:
                    return childDevice.FirmwareVersion >= new Version(2, 0, 0);

                // Listed identifiers that return false give the same answer as the default branch.
                case DeviceIdentifier.InputModule_Default:
                    return false;

                case DeviceIdentifier.InputModule_KeySwitch:
                case DeviceIdentifier.InputModule_HushButton:
                    return true;

                case DeviceIdentifier.AudioVisual_Synchronized_WallSounderModule_Sounder:
                case DeviceIdentifier.AudioVisual_Synchronized_WallSounderModule_SounderBeacon:
                case DeviceIdentifier.AudioVisual_Synchronized_WallSounderModule_Sounder_White:
                case DeviceIdentifier.AudioVisual_Synchronized_WallSounderModule_SounderBeacon_White:
                    return false;

                case DeviceIdentifier.AudioVisual_Synchronized_BaseSounder:
                case DeviceIdentifier.AudioVisual_Synchronized_BaseSounderBeacon_Red:
                case DeviceIdentifier.AudioVisual_Synchronized_BaseSounderBeacon_White:
                    return false;

                case DeviceIdentifier.OutputModule_Out24V:
                    return false;

                case DeviceIdentifier.OutputModule_DoorHolder:
                    return false;

                case DeviceIdentifier.OutputModule_RemoteIndicator:
                    return false;

                default:
                    return false;
            }
        }
        else
        if (device is NetworkDeviceModel networkDevice)
        {
            switch (networkDevice.Identifier)
            {
                // This network device set is the same as in the link quality analysis check.
                case DeviceIdentifier.NetworkDevice_VegaTranslatorMark2:
                case DeviceIdentifier.NetworkDevice_VegaProximityDetector:
                    return true;

                default:
                    return false;
            }
        }
        else
        {
            // Any model that is neither a child nor a network device reports no support.
            return false;
        }
    }
}
