/*
 * Creates ancillary input/output device models from identifiers and lists the identifiers that can
 * be created. CreateDevice first rejects identifiers of any other device type, then switches on
 * the operational subtype.
 */
using System;
using System.Collections.Generic;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AncillaryInputOutputDevices;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AncillaryInputOutputDevices
{
    internal static class ChildDeviceModel_AncillaryInputOutputDevice_Helper
    {
        internal static ChildDeviceModel CreateDevice(DeviceIdentifier identifier, Byte expanderNumber, Byte deviceNumber)
        {
            if (identifier.GetDeviceType() != DeviceType.AncillaryInputOutputDevice)
                throw new ArgumentException("Invalid child device identifier".Translate());
            // The cast reinterprets the operational subtype without a range check; the switch has
            // only a default branch, so every subtype becomes an UnknownChildDeviceModel.
            var deviceSubtype = (DeviceSubtype_AncillaryInputOutputDevice)identifier.GetDeviceSubtype_Operational();
            switch (deviceSubtype)
            {
                default:
                    return new UnknownChildDeviceModel(identifier, expanderNumber, deviceNumber);
            }
        }
        /// <summary>
        /// Returns a new, empty list on each call.
        /// </summary>
        internal static IEnumerable<DeviceIdentifier> GetAvailableDevices()
        {
            var availableDevices = new List<DeviceIdentifier>();
            return availableDevices;
        }
    }
}
