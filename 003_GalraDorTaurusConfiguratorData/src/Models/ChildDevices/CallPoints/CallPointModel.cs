/*
 * Concrete call point model for both the Default and Weatherproof identifiers. The factory reaches
 * it through the internal constructor, which receives only the expander and device numbers.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.CallPoints {
  public sealed class CallPointModel : ChildDeviceModel_CallPoint {
    #region Public Methods

    public CallPointModel(int systemID, int childDeviceID, DeviceIdentifier identifier)
      : base(systemID, childDeviceID, identifier) {
      // Debug.Assert runs only in debug builds, so this check does nothing in release builds.
      Debug.Assert((identifier == DeviceIdentifier.CallPoint_Default) ||
                   (identifier == DeviceIdentifier.CallPoint_Weatherproof));
    }

    public CallPointModel(CallPointModel source)
      : base(source) {
    }

    #endregion

    #region Internal Methods

    internal CallPointModel(byte expanderNumber, byte deviceNumber)
      : base(expanderNumber, deviceNumber) {
    }

    #endregion
  }
}
