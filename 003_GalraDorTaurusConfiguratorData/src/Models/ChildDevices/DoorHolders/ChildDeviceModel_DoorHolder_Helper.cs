/*
 * Builds a door holder model from a device identifier and reports which door holder identifiers
 * may be added. Any identifier of another type or subtype is rejected with an ArgumentException
 * whose message is localized through the gettext catalog.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using System;
using System.Collections.Generic;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.DoorHolders {
  internal static class ChildDeviceModel_DoorHolder_Helper {
    internal static ChildDeviceModel CreateDevice(DeviceIdentifier identifier, byte expanderNumber, byte deviceNumber) {
      if (identifier.GetDeviceType() != DeviceType.DoorHolder) {
        throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
      }

      // Casting to the enum never fails, so a subtype number with no named member still reaches
      // the switch and falls through to the throw below.
      var deviceSubtype = (DeviceSubtype_DoorHolder)identifier.GetDeviceSubtype_Operational();

      switch (deviceSubtype) {
        case DeviceSubtype_DoorHolder.Default:
          return new DoorHolderModel(expanderNumber, deviceNumber);
      }
      
      throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
    }

    internal static IEnumerable<DeviceIdentifier> GetAvailableDevices() {
      var availableDevices = new List<DeviceIdentifier>() {
      };

      return availableDevices;
    }
  }
}
