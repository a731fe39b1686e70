/*
 * Maps a fire-detector identifier and an expander and device position to the matching detector
 * model, and lists the fire-detector identifiers offered for selection. CreateDevice rejects other
 * device types, then dispatches on the operational subtype. Thermal_RoR, Thermal_Static and
 * Thermal_HT all share ThermalDetectorModel, which reads the subtype itself to choose its default
 * thermal class. A subtype with no case reaches the localized ArgumentException.
 */
using System;
using System.Collections.Generic;

using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Localization;


namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors {

   internal static class ChildDeviceModel_FireDetector_Helper {

      internal static ChildDeviceModel CreateDevice(DeviceIdentifier identifier, byte expanderNumber, byte deviceNumber) {

         if (identifier.GetDeviceType() != DeviceType.FireDetector)
            throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));

         var deviceSubtype = (DeviceSubtype_FireDetector)identifier.GetDeviceSubtype_Operational();

         switch (deviceSubtype) {

            case DeviceSubtype_FireDetector.Optical:
               return new OpticalDetectorModel(expanderNumber, deviceNumber);

            case DeviceSubtype_FireDetector.MultiCriteria:
               return new MultiCriteriaDetectorModel(expanderNumber, deviceNumber);

            // All three thermal subtypes build the same class; the subtype difference shows up
            // only in the default thermal class chosen inside the model.
            case DeviceSubtype_FireDetector.Thermal_RoR:
            case DeviceSubtype_FireDetector.Thermal_Static:
            case DeviceSubtype_FireDetector.Thermal_HT:
               return new ThermalDetectorModel(expanderNumber, deviceNumber);

            case DeviceSubtype_FireDetector.MultiCriteriaWithCO:
               return new MultiCriteriaWithCODetectorModel(expanderNumber, deviceNumber);
         }

         throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
      }

      /// <summary>
      /// A new list is returned on each call, and its order is the order callers receive.
      /// </summary>
      internal static IEnumerable<DeviceIdentifier> GetAvailableDevices() {

         var devices = new List<DeviceIdentifier> {

            DeviceIdentifier.FireDetector_Optical,
            DeviceIdentifier.FireDetector_MultiCriteria,
            DeviceIdentifier.FireDetector_Thermal_RoR,
            DeviceIdentifier.FireDetector_Thermal_Static,
            DeviceIdentifier.FireDetector_Thermal_HT,
         };

         return devices;
      }
   }
}
