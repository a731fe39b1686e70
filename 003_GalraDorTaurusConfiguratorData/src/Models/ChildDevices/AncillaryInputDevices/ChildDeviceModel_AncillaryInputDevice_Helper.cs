/*
 * Creates ancillary input device models from identifiers and lists the identifiers that can be
 * created. CreateDevice rejects identifiers of any other device type before it looks at the
 * subtype.
 */
using System;
using System.Collections.Generic;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AncillaryInputDevices;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AncillaryInputDevices
{
    internal static class ChildDeviceModel_AncillaryInputDevice_Helper
    {
        internal static ChildDeviceModel CreateDevice(DeviceIdentifier identifier, Byte expanderNumber, Byte deviceNumber)
        {
            if (identifier.GetDeviceType() != DeviceType.AncillaryInputDevice)
                throw new ArgumentException("Invalid child device identifier".Translate());
            // The operational subtype is cast without a range check; every subtype other than the
            // water leakage detector ends in an ArgumentException.
            var deviceSubtype = (DeviceSubtype_AncillaryInputDevice)identifier.GetDeviceSubtype_Operational();
            switch (deviceSubtype)
            {
                case DeviceSubtype_AncillaryInputDevice.WaterLeakageDetector:
                    return new WaterLeakageDetectorModel(expanderNumber, deviceNumber);
                default:
                    throw new ArgumentException("Invalid child device identifier".Translate());
            }
        }
        /// <summary>
        /// Each call returns a fresh, empty list.
        /// </summary>
        internal static IEnumerable<DeviceIdentifier> GetAvailableDevices()
        {
            var availableDevices = new List<DeviceIdentifier>();
            return availableDevices;
        }
    }
}
