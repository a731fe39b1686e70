/*
 * Remote indicator model, the one non-synchronized audio-visual output the factory builds. The
 * public constructor fixes its identifier, and the internal one takes the expander and device
 * numbers passed by that factory.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AudioVisual_NonSynchronized {
  public sealed class RemoteIndicatorModel : ChildDeviceModel_AudioVisual_NonSynchronized {
    #region Public Methods

    public RemoteIndicatorModel(int systemID, int childDeviceID)
      : base(systemID, childDeviceID, DeviceIdentifier.AudioVisual_NonSynchronized_RemoteIndicator) {
    }

    public RemoteIndicatorModel(RemoteIndicatorModel source)
      : base(source) {
    }

    #endregion

    #region Internal Methods

    internal RemoteIndicatorModel(byte expanderNumber, byte deviceNumber)
      : base(expanderNumber, deviceNumber) {
    }

    #endregion
  }
}
