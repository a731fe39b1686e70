/*
 * Factory and catalogue for audio-visual fire detectors, built like the other child-device
 * helpers. Identifiers of another device type are rejected, and the operational subtype is read
 * and switched on. Any subtype without a matching case falls through to the same localized
 * ArgumentException.
 */
using System;
using System.Collections.Generic;

using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Localization;


namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors_AudioVisual {

   internal static class ChildDeviceModel_FireDetector_AudioVisual_Helper {

      internal static ChildDeviceModel CreateDevice(DeviceIdentifier identifier, byte expanderNumber, byte deviceNumber) {

         if (identifier.GetDeviceType() != DeviceType.FireDetector_AudioVisual)
            throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));

         var deviceSubtype = (DeviceSubtype_FireDetector_AudioVisual)identifier.GetDeviceSubtype_Operational();

         switch (deviceSubtype) {
         }

         throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
      }

      internal static IEnumerable<DeviceIdentifier> GetAvailableDevices() {

         var devices = new List<DeviceIdentifier> {
         };

         // The list is built afresh on each call, so callers may change it freely.
         return devices;
      }
   }
}
