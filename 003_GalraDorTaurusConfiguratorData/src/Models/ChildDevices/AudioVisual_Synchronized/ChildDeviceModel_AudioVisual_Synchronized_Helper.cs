/*
 * Factory for synchronized audio-visual models. CreateDevice confirms the identifier's type, casts
 * the operational subtype to the synchronized subtype enum, and maps it to one of four model
 * classes. Any other type or subtype gets a localized ArgumentException. GetAvailableDevices
 * returns the identifiers offered for adding.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using System;
using System.Collections.Generic;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AudioVisual_Synchronized {
  internal static class ChildDeviceModel_AudioVisual_Synchronized_Helper {
    internal static ChildDeviceModel CreateDevice(DeviceIdentifier identifier, byte expanderNumber, byte deviceNumber) {
      // This check comes first because the later cast would turn a subtype number from another
      // device type into a synchronized subtype without complaint.
      if (identifier.GetDeviceType() != DeviceType.AudioVisual_Synchronized) {
        throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
      }

      var deviceSubtype = (DeviceSubtype_AudioVisual_Synchronized)identifier.GetDeviceSubtype_Operational();

      switch (deviceSubtype) {
        // Both wall sounder module variants map to WallSounderModel, and below them the two base
        // sounder beacon colours map to BaseSounderBeaconModel. In each pair the constructor gets
        // only the expander and device numbers.
        case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule_Sounder:
        case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule_SounderBeacon:
          return new WallSounderModel(expanderNumber, deviceNumber);
        case DeviceSubtype_AudioVisual_Synchronized.BaseSounder:
          return new BaseSounderModel(expanderNumber, deviceNumber);
        case DeviceSubtype_AudioVisual_Synchronized.BaseSounderBeacon_Red:
        case DeviceSubtype_AudioVisual_Synchronized.BaseSounderBeacon_White:
          return new BaseSounderBeaconModel(expanderNumber, deviceNumber);
        case DeviceSubtype_AudioVisual_Synchronized.Beacon:
          return new BeaconModel(expanderNumber, deviceNumber);
      }

      throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
    }

    internal static IEnumerable<DeviceIdentifier> GetAvailableDevices() {
      var availableDevices = new List<DeviceIdentifier>() {
        DeviceIdentifier.AudioVisual_Synchronized_WallSounderModule_Sounder,
        DeviceIdentifier.AudioVisual_Synchronized_WallSounderModule_SounderBeacon,
        DeviceIdentifier.AudioVisual_Synchronized_BaseSounder,
        DeviceIdentifier.AudioVisual_Synchronized_BaseSounderBeacon_Red,
        DeviceIdentifier.AudioVisual_Synchronized_BaseSounderBeacon_White
      };

      return availableDevices;
    }
  }
}
