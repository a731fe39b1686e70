/*
 * Base for call point models, which are input devices. Their tamper default is the wall tamper
 * flag alone, and IsTamperEnabled reads and writes only that flag within TamperConfiguration.
 * Subclasses choose one of its three constructors: identifier-based, copy, or expander and device
 * numbers.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.CallPoints {
  public abstract class ChildDeviceModel_CallPoint : ChildDeviceModel_Input {
    #region Protected Properties

    //full property is needed due to the reference to a the public property
    protected override TamperSettingsFlags DEFAULT_TAMPER_CONFIGURATION => TamperSettingsFlags.WallTamperEnabled;

    #endregion

    #region Public Methods

    public override bool IsTamperEnabled {
      get => TamperConfiguration.HasFlag(TamperSettingsFlags.WallTamperEnabled);
      // Setting true ORs the wall bit in and setting false masks it out, so any other bits in
      // TamperConfiguration, such as IntrusionTamperEnabled, keep their values.
      set {
        if (value) {
          TamperConfiguration |= TamperSettingsFlags.WallTamperEnabled;
        }
        else {
          TamperConfiguration &= ~TamperSettingsFlags.WallTamperEnabled;
        }
      }
    }

    public ChildDeviceModel_CallPoint(int systemID, int childDeviceID, DeviceIdentifier identifier)
      : base(systemID, childDeviceID, identifier) {
      Debug.Assert(identifier.GetDeviceType() == DeviceType.CallPoint);
    }

    public ChildDeviceModel_CallPoint(ChildDeviceModel_CallPoint source)
      : base(source) {
    }

    #endregion

    #region Protected Methods

    protected ChildDeviceModel_CallPoint(byte expanderNumber, byte deviceNumber)
      : base(expanderNumber, deviceNumber) {
    }

    #endregion
  }
}
