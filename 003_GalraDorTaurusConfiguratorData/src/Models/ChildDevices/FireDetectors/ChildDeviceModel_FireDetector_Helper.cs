/*
 * Factory support for fire detectors. CreateDevice checks the device type, reads the operational
 * subtype and builds the matching model from the expander and device numbers. GetAvailableDevices
 * lists the fire-detector identifiers offered for selection.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using System;
using System.Collections.Generic;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors
{
    internal static class ChildDeviceModel_FireDetector_Helper
    {
        internal static ChildDeviceModel CreateDevice(DeviceIdentifier identifier, byte expanderNumber, byte deviceNumber)
        {
            // The subtype cast below reads the value as a fire-detector subtype, so other device
            // types are rejected before it.
            if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.FireDetector)
                throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));

            DeviceSubtype_FireDetector deviceSubtype = (DeviceSubtype_FireDetector)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);

            switch (deviceSubtype)
            {
                case DeviceSubtype_FireDetector.Optical:
                    return new OpticalDetectorModel(expanderNumber, deviceNumber);

                case DeviceSubtype_FireDetector.MultiCriteria:
                    return new MultiCriteriaDetectorModel(expanderNumber, deviceNumber);

                case DeviceSubtype_FireDetector.MultiCriteriaWithCO:
                    return new MultiCriteriaWithCODetectorModel(expanderNumber, deviceNumber);

                // All three heat subtypes map to the same ThermalDetectorModel class.
                case DeviceSubtype_FireDetector.Thermal_RoR:
                case DeviceSubtype_FireDetector.Thermal_Static:
                case DeviceSubtype_FireDetector.Thermal_HT:
                    return new ThermalDetectorModel(expanderNumber, deviceNumber);

                // Thermal_Link gets the same exception as a wrong device type instead of a model.
                case DeviceSubtype_FireDetector.Thermal_Link:
                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));

                // Any subtype not listed above still produces a model: an UnknownChildDeviceModel
                // carrying the original identifier.
                default:
                    return new UnknownChildDeviceModel(identifier, expanderNumber, deviceNumber);
            }
        }

        internal static IEnumerable<DeviceIdentifier> GetAvailableDevices()
        {
            // The list holds five identifiers. MultiCriteriaWithCO and Thermal_Link are not
            // offered, although CreateDevice builds a model for the former.
            List<DeviceIdentifier> higherVerIdentifiers = new List<DeviceIdentifier>()
            {
                DeviceIdentifier.FireDetector_Optical,
                DeviceIdentifier.FireDetector_MultiCriteria,
                DeviceIdentifier.FireDetector_Thermal_RoR,
                DeviceIdentifier.FireDetector_Thermal_Static,
                DeviceIdentifier.FireDetector_Thermal_HT
            };

            return higherVerIdentifiers;
        }
    }
}
