/*
 * Answers whether a device's firmware supports a given FirmwareFeature, as an extension method on
 * DeviceViewModel. HasFeature sends each known feature to a private check, and any feature without
 * a case yields false. The only check here accepts child devices alone and compares their
 * FirmwareVersion with a minimum Version chosen by DeviceIdentifier. Other device kinds and
 * unlisted identifiers are reported as lacking the feature.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using System;

namespace GalraDor.TaurusConfigurator.WPF.KnowledgeBase
{
    internal static class FirmwareFeatureHelper
    {
        #region  Public Methods

        /// <summary>
        /// Each supported feature needs a case that calls its own check; the switch itself holds no
        /// version logic.
        /// </summary>
        public static bool HasFeature(this DeviceViewModel device, FirmwareFeature feature)
        {
            switch (feature)
            {
#pragma warning disable CS0618 // Type or member is obsolete
                case FirmwareFeature.Feature_20241001_ChildDevice_EnterWakeUpLinkCommand: return HasFeature_20241001_ChildDevice_EnterWakeUpLinkCommand(device);
#pragma warning restore CS0618 // Type or member is obsolete
            }

            // A feature value without a case falls through to here, so every device reports it as
            // unsupported.
            return false;
        }

        #endregion  //Public Methods

        #region Obsolete

        #region FirmwareFeature._20241001_ChildDevice_EnterWakeUpLinkCommand 

        /// <summary>
        /// System.Version compares component by component. Example: firmware 1.1.0 passes the 1.1.0
        /// threshold of the EXP_8 modules but fails the 1.1.1 threshold of the LZSG_8 modules, and
        /// a two-part 1.1 counts as lower than 1.1.0.
        /// </summary>
        private static bool HasFeature_20241001_ChildDevice_EnterWakeUpLinkCommand(DeviceViewModel device)
        {
            //Select where the firmware feature applies
            if (device is ChildDeviceViewModel childDevice)
            {
                //Check whether the firmware version meets the requirement of the underlying device
                switch (childDevice.Identifier)
                {
                    case DeviceIdentifier.MSKalpha_LZSG_8_mini_SSG_8_Modul: return childDevice.FirmwareVersion >= new Version(1, 1, 1);
                    case DeviceIdentifier.MSKalpha_LZSG_8_mini_PAN2_SSG_8_Modul: return childDevice.FirmwareVersion >= new Version(1, 1, 1);
                    // The 16-channel mini module needs 1.1.2, one build above its 8-channel
                    // counterparts.
                    case DeviceIdentifier.MSKalpha_LZSG_16_mini_SSG_16_Modul: return childDevice.FirmwareVersion >= new Version(1, 1, 2);

                    case DeviceIdentifier.MSKalpha_EXP_4_SSG_4_Klemmenmodul: return childDevice.FirmwareVersion >= new Version(1, 1, 1);
                    case DeviceIdentifier.MSKalpha_EXP_4_PAN2_SSG_4_Klemmenmodul: return childDevice.FirmwareVersion >= new Version(1, 1, 1);
                    case DeviceIdentifier.MSKalpha_EXP_8_SSG_8_Modul: return childDevice.FirmwareVersion >= new Version(1, 1, 0);
                    case DeviceIdentifier.MSKalpha_EXP_8_PAN2_SSG_8_Modul: return childDevice.FirmwareVersion >= new Version(1, 1, 0);
                    case DeviceIdentifier.MSKalpha_EXP_8_PAN2_R_SSG_8_Modul: return childDevice.FirmwareVersion >= new Version(1, 1, 0);

                    // The three MRV_8 variants fall through to share one threshold.
                    case DeviceIdentifier.MSKalpha_MRV_8_SSG_8_Modul:
                    case DeviceIdentifier.MSKalpha_MRV_8_PAN2_SSG_8_Modul:
                    case DeviceIdentifier.MSKalpha_MRV_8_PAN2_R_SSG_8_Modul:
                        return childDevice.FirmwareVersion >= new Version(1, 1, 0);

                    case DeviceIdentifier.MSKalpha_I2C_34_SSG_34_Klemmenmodul: return childDevice.FirmwareVersion >= new Version(1, 1, 1);
                }
            }

            // Reached for every device that is not a child device and for child identifiers
            // without a case above.
            return false;
        }

        #endregion //FirmwareFeature._20241001_ChildDevice_EnterWakeUpLinkCommand

        #endregion //Obsolete
    }
}
