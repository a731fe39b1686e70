/*
 * Factory for output-module models. CreateDevice rejects identifiers whose device type is not an
 * output module with a localized ArgumentException, then switches on the operational subtype. It
 * builds one of four concrete models through their internal expander/device constructors and falls
 * back to UnknownChildDeviceModel for any other subtype. GetAvailableDevices returns the four
 * identifiers offered for this family.
 */
using System;
using System.Collections.Generic;

using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.OutputModules
{
    internal static class ChildDeviceModel_OutputModule_Helper
    {
        internal static ChildDeviceModel CreateDevice(
            DeviceIdentifier identifier,
            byte expanderNumber,
            byte deviceNumber
            )
        {
            if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.OutputModule)
                throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));

            // Casting to the subtype enum never fails, so values without a matching case reach the
            // default branch.
            DeviceSubtype_OutputModule subtype = (DeviceSubtype_OutputModule)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
            switch (subtype)
            {
                case DeviceSubtype_OutputModule.Out24V:
                    // For the 24 V and 220 V models, this constructor path writes channel defaults
                    // but not the period defaults that the public constructors set.
                    return new OutputModule24VModel(expanderNumber, deviceNumber);

                case DeviceSubtype_OutputModule.Out220V:
                    return new OutputModule220VModel(expanderNumber, deviceNumber);

                case DeviceSubtype_OutputModule.RemoteIndicator:
                    return new RemoteIndicatorModel(expanderNumber, deviceNumber);

                case DeviceSubtype_OutputModule.DoorHolder:
                    return new DoorHolderModel(expanderNumber, deviceNumber);

                default:
                    // Unknown subtypes do not throw, and the identifier is kept on the fallback
                    // model.
                    return new UnknownChildDeviceModel(identifier, expanderNumber, deviceNumber);
            }
        }

        internal static IEnumerable<DeviceIdentifier> GetAvailableDevices()
        {
            // A new list is built on each call, in a fixed order, so changes made by a caller do
            // not carry over.
            List<DeviceIdentifier> result = new List<DeviceIdentifier>()
                                                    {
                                                        DeviceIdentifier.OutputModule_Out24V
                                                        , DeviceIdentifier.OutputModule_Out220V
                                                        , DeviceIdentifier.OutputModule_RemoteIndicator
                                                        , DeviceIdentifier.OutputModule_DoorHolder
                                                    };

            return result;
        }
    }
}
