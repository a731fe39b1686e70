/*
 * Factory support for door holders. CreateDevice rejects identifiers of any other device type,
 * reads the operational subtype and maps it to a model. GetAvailableDevices supplies the list of
 * door-holder identifiers offered for selection.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using System;
using System.Collections.Generic;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.DoorHolders
{
    internal static class ChildDeviceModel_DoorHolder_Helper
    {
        internal static ChildDeviceModel CreateDevice(DeviceIdentifier identifier, byte expanderNumber, byte deviceNumber)
        {
            if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.DoorHolder)
                throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));

            DeviceSubtype_DoorHolder deviceSubtype = (DeviceSubtype_DoorHolder)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);

            // The switch has only a default branch, so every door-holder subtype yields an
            // UnknownChildDeviceModel that keeps the identifier passed in.
            switch (deviceSubtype)
            {
                default:
                    return new UnknownChildDeviceModel(identifier, expanderNumber, deviceNumber);
            }
        }

        internal static IEnumerable<DeviceIdentifier> GetAvailableDevices()
        {
            List<DeviceIdentifier> higherVerIdentifiers = new List<DeviceIdentifier>();

            return higherVerIdentifiers;
        }
    }
}
