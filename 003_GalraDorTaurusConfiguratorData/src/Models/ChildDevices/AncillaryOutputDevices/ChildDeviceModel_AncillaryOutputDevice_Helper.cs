/*
 * Factory for ancillary output device models, with the same shape as the other child device
 * helpers. It does a type check, casts the operational subtype, runs a switch, and throws a
 * localized ArgumentException for anything unmatched.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using System;
using System.Collections.Generic;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AncillaryOutputDevices {
  internal static class ChildDeviceModel_AncillaryOutputDevice_Helper {
    internal static ChildDeviceModel CreateDevice(DeviceIdentifier identifier, byte expanderNumber, byte deviceNumber) {
      if (identifier.GetDeviceType() != DeviceType.AncillaryOutputDevice) {
        throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
      }

      var deviceSubtype = (DeviceSubtype_AncillaryOutputDevice)identifier.GetDeviceSubtype_Operational();

      switch (deviceSubtype) {
      }
      
      throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
    }

    /// <summary>
    /// Each call builds a new list, so changes a caller makes to it do not reach later calls.
    /// </summary>
    internal static IEnumerable<DeviceIdentifier> GetAvailableDevices() {
      var availableDevices = new List<DeviceIdentifier>() {
      };

      return availableDevices;
    }
  }
}
