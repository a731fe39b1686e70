/*
 * Door holder model with three constructors: a public one that fixes the identifier to
 * DoorHolder_Default, a copy constructor, and an internal one taking the expander and device
 * numbers that the door holder factory passes.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.DoorHolders {
  public sealed class DoorHolderModel : ChildDeviceModel_DoorHolder {
    #region Public Methods

    public DoorHolderModel(int systemID, int childDeviceID)
      : base(systemID, childDeviceID, DeviceIdentifier.DoorHolder_Default) {
    }

    public DoorHolderModel(DoorHolderModel source)
      : base(source) {
    }

    #endregion

    #region Internal Methods

    internal DoorHolderModel(byte expanderNumber, byte deviceNumber)
      : base(expanderNumber, deviceNumber) {
    }

    #endregion
  }
}
