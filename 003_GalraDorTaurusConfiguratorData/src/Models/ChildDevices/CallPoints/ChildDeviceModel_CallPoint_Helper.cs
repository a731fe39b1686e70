/*
 * Factory for call point models and the list of call point identifiers that may be added. It
 * checks that the identifier's type is CallPoint, maps the operational subtype to a model, and
 * throws a localized ArgumentException for anything else.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using System;
using System.Collections.Generic;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.CallPoints {
  internal static class ChildDeviceModel_CallPoint_Helper {
    internal static ChildDeviceModel CreateDevice(DeviceIdentifier identifier, byte expanderNumber, byte deviceNumber) {
      if (identifier.GetDeviceType() != DeviceType.CallPoint) {
        throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
      }

      var deviceSubtype = (DeviceSubtype_CallPoint)identifier.GetDeviceSubtype_Operational();

      switch (deviceSubtype) {
        // Default and Weatherproof share one model class and the same constructor call, so the
        // chosen subtype is not passed to the new model here.
        case DeviceSubtype_CallPoint.Default:
        case DeviceSubtype_CallPoint.Weatherproof:
          return new CallPointModel(expanderNumber, deviceNumber);
      }
      
      throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
    }

    internal static IEnumerable<DeviceIdentifier> GetAvailableDevices() {
      var availableDevices = new List<DeviceIdentifier>() {
        DeviceIdentifier.CallPoint_Default,
        DeviceIdentifier.CallPoint_Weatherproof
      };

      return availableDevices;
    }
  }
}
