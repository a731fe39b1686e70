/*
 * Factory for non-synchronized audio-visual models. It verifies the identifier's type, maps the
 * RemoteIndicator subtype to RemoteIndicatorModel, and throws a localized ArgumentException for
 * every other type or subtype.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using System;
using System.Collections.Generic;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AudioVisual_NonSynchronized {
  internal static class ChildDeviceModel_AudioVisual_NonSynchronized_Helper {
    internal static ChildDeviceModel CreateDevice(DeviceIdentifier identifier, byte expanderNumber, byte deviceNumber) {
      if (identifier.GetDeviceType() != DeviceType.AudioVisual_NonSynchronized) {
        throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
      }

      // A subtype number with no named member still casts, then falls through to the throw.
      var deviceSubtype = (DeviceSubtype_AudioVisual_NonSynchronized)identifier.GetDeviceSubtype_Operational();

      switch (deviceSubtype) {
        case DeviceSubtype_AudioVisual_NonSynchronized.RemoteIndicator:
          return new RemoteIndicatorModel(expanderNumber, deviceNumber);
      }
      
      throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
    }

    /// <summary>
    /// A new list is created on each call, so a caller that changes the returned collection affects
    /// no later call.
    /// </summary>
    internal static IEnumerable<DeviceIdentifier> GetAvailableDevices() {
      var availableDevices = new List<DeviceIdentifier>() {
      };

      return availableDevices;
    }
  }
}
