/*
 * Builds input-module models for an expander and device position, and lists the input-module
 * identifiers that may be offered. CreateDevice first rejects identifiers of any other device
 * type, then switches on the operational subtype. Only the Default subtype yields an
 * InputModuleModel; every other subtype ends in the same localized ArgumentException.
 */
using System;
using System.Collections.Generic;

using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Localization;


namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.InputModules {

   internal static class ChildDeviceModel_InputModule_Helper {

      internal static ChildDeviceModel CreateDevice(DeviceIdentifier identifier, byte expanderNumber, byte deviceNumber) {

         if (identifier.GetDeviceType() != DeviceType.InputModule)
            throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));

         // The cast reads only the operational subtype, so identifiers that differ in other
         // respects but share this subtype map to the same model.
         var deviceSubtype = (DeviceSubtype_InputModule)identifier.GetDeviceSubtype_Operational();

         switch (deviceSubtype) {

            case DeviceSubtype_InputModule.Default:
               return new InputModuleModel(expanderNumber, deviceNumber);
         }

         throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
      }

      /// <summary>
      /// A new list is built on each call, so a caller that changes it affects no other caller.
      /// </summary>
      internal static IEnumerable<DeviceIdentifier> GetAvailableDevices() {

         var devices = new List<DeviceIdentifier> {

            DeviceIdentifier.InputModule_Default
         };

         return devices;
      }
   }
}
