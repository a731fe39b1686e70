/*
 * Beacon model in the synchronized audio-visual family. It adds no tamper or LED overrides, so it
 * keeps the inherited defaults, and it offers a fixed-identifier constructor, a copy constructor
 * and an internal byte-number constructor.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AudioVisual_Synchronized {
  public sealed class BeaconModel : ChildDeviceModel_AudioVisual_Synchronized {
    #region Public Methods

    public BeaconModel(int systemID, int childDeviceID)
      : base(systemID, childDeviceID, DeviceIdentifier.AudioVisual_Synchronized_Beacon) {
    }

    public BeaconModel(BeaconModel source)
      : base(source) {
    }

    #endregion

    #region Internal Methods

    internal BeaconModel(byte expanderNumber, byte deviceNumber)
      : base(expanderNumber, deviceNumber) {
    }

    #endregion
  }
}
