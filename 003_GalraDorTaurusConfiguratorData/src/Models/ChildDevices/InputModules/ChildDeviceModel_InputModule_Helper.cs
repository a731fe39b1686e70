/*
 * Factory for input-module models. CreateDevice rejects identifiers whose device type is not an
 * input module, reads the operational subtype and builds the matching model through its internal
 * expander/device constructor. GetAvailableDevices lists the identifiers offered for this family.
 */
using System;
using System.Collections.Generic;

using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.InputModules
{
    internal static class ChildDeviceModel_InputModule_Helper
    {
        internal static ChildDeviceModel CreateDevice(
            DeviceIdentifier identifier,
            byte expanderNumber,
            byte deviceNumber
            )
        {
            // The message goes through the gettext catalog, so the exception text is the catalog's
            // string for the current language.
            if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.InputModule)
                throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));

            // Casting to the subtype enum never fails, so any operational subtype value without a
            // matching case reaches the default branch.
            DeviceSubtype_InputModule subtype = (DeviceSubtype_InputModule)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
            switch (subtype)
            {
                case DeviceSubtype_InputModule.Default:
                    // These internal constructors assign no defaults, so models built here do not
                    // get the public constructors' defaults, such as a supervision period of 10 or
                    // a hold period of 120.
                    return new InputModuleModel(expanderNumber, deviceNumber);

                case DeviceSubtype_InputModule.KeySwitch:
                    return new KeySwitchModel(expanderNumber, deviceNumber);

                case DeviceSubtype_InputModule.HushButton:
                    return new HushButtonModel(expanderNumber, deviceNumber);

                // An unrecognized subtype does not throw. It yields an UnknownChildDeviceModel
                // that keeps the original identifier.
                default:
                    return new UnknownChildDeviceModel(identifier, expanderNumber, deviceNumber);
            }
        }

        internal static IEnumerable<DeviceIdentifier> GetAvailableDevices()
        {
            // A new list is built on each call, so a caller that changes it does not affect later
            // results.
            List<DeviceIdentifier> result = new List<DeviceIdentifier>()
                                                    {
                                                        DeviceIdentifier.InputModule_Default
                                                        , DeviceIdentifier.InputModule_KeySwitch
                                                        , DeviceIdentifier.InputModule_HushButton
                                                    };

            return result;
        }
    }
}
