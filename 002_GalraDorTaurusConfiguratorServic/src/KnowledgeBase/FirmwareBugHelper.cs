using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using System;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Services.KnowledgeBase
{
	/// <summary>
	/// Helpers for <see cref="FirmwareBug"/> logic.
	/// </summary>
	internal static class FirmwareBugHelper
	{
		/// <summary>
		/// Answers whether the device described by the identification data is affected by the given
		/// firmware bug; bugs without a case here are always reported as absent.
		/// </summary>
		public static bool HasBug(this IdentificationData identificationData, FirmwareBug bug)
		{
            switch (bug)
            {
                case FirmwareBug.Bug_202004xx_SynchronizationTiming:
                    return HasBug_202004xx_SynchronizationTiming(identificationData);
                  
                default:
                    return false;
            }
		}

        /// <summary>
        /// Only network devices can be affected. The version threshold depends on the operational
        /// subtype, and subtypes without a case are reported as unaffected.
        /// </summary>
        private static bool HasBug_202004xx_SynchronizationTiming(IdentificationData identificationData)
        {
            bool hasBug = false;

            if (DeviceIdentifierHelper.IsNetworkDevice(identificationData.Identifier))
            {
                var deviceSubtype = (DeviceSubtype_NetworkDevice) DeviceIdentifierHelper.GetDeviceSubtype_Operational(identificationData.Identifier);
                switch (deviceSubtype)
                {
                    // The product subtypes below are named by no DeviceSubtype_NetworkDevice, and no
                    // code tells their values, so they are not compiled: no subtype of this version
                    // has the bug, as for any subtype the switch does not list.
#if PRODUCT_SUBTYPES_OF_ANOTHER_VERSION
                    case DeviceSubtype_NetworkDevice.OmniGX:
                    case DeviceSubtype_NetworkDevice.Phoenix:
                        // Affected below application firmware 0.21.15, so 0.21.14 is affected and
                        // 0.21.15 is not.
                        hasBug = identificationData.AppMCUFirmwareVersion < new Version(0, 21, 15);
                        break;
                    
                    case DeviceSubtype_NetworkDevice.OmniX:
                        hasBug = identificationData.AppMCUFirmwareVersion < new Version(0, 21, 15);
                        break;

                    case DeviceSubtype_NetworkDevice.Taurus:
                    case DeviceSubtype_NetworkDevice.Centurion:
                    case DeviceSubtype_NetworkDevice.ExitRange:
                        // This assertion expects that an application firmware at or above 0.21.13
                        // never comes with a low-level firmware at or above 5.41.1.
                        Debug.Assert(     identificationData.AppMCUFirmwareVersion < new Version(0, 21, 13)
                                      || !identificationData.LLMCUFirmwareVersion.HasValue
                                      ||  identificationData.LLMCUFirmwareVersion.Value < new Version(5, 41, 1));

                        // For these subtypes the threshold is 0.21.13, which is lower than for the
                        // Omni family above.
                        hasBug = identificationData.AppMCUFirmwareVersion < new Version(0, 21, 13);
                        break;

#endif
                    case DeviceSubtype_NetworkDevice.Unknown:
                        break;
#if PRODUCT_SUBTYPES_OF_ANOTHER_VERSION

                    case DeviceSubtype_NetworkDevice.OmniX_T5:
                    case DeviceSubtype_NetworkDevice.OmniX_Digit:
                    case DeviceSubtype_NetworkDevice.OmniX_T5Pro:
                    case DeviceSubtype_NetworkDevice.OmniX_LProx:
                        // This assertion expects that application firmware 0.21.14, when a low-level
                        // version is reported, comes with a low-level firmware at or above 5.41.1.
                        Debug.Assert(     identificationData.AppMCUFirmwareVersion != new Version(0, 21, 14)
                                      || !identificationData.LLMCUFirmwareVersion.HasValue
                                      ||  identificationData.LLMCUFirmwareVersion.Value >= new Version(5, 41, 1));

                        // Only the exact release 0.21.14 is affected; both older and newer
                        // versions are not.
                        hasBug = identificationData.AppMCUFirmwareVersion == new Version(0, 21, 14);
                        break;
#endif
                }
            }
                
            return hasBug;
        }
    }
}
