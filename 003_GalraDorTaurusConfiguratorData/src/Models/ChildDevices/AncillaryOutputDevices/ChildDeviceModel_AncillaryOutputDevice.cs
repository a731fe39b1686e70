/*
 * Base for ancillary output devices. It overrides three defaults: the alarm LED setting is
 * OnExpanderAck, the other LED flags are fault plus tamper relation, and tamper is the wall flag
 * alone. IsTamperEnabled reads and writes that one flag and leaves the other TamperConfiguration
 * bits unchanged.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AncillaryOutputDevices {
  public abstract class ChildDeviceModel_AncillaryOutputDevice : ChildDeviceModel_Output {
    #region Protected Properties

    //full property is needed due to the reference to a the public property
    protected override AlarmLedSettings DEFAULT_ALARM_LED_CONFIGURATION => AlarmLedSettings.OnExpanderAck;

    //full property is needed due to the reference to a the public property
    protected override LedSettingsFlags DEFAULT_OTHER_LED_CONFIGURATION => LedSettingsFlags.FaultEnabled | LedSettingsFlags.TamperRelationEnabled;

    //full property is needed due to the reference to a the public property
    protected override TamperSettingsFlags DEFAULT_TAMPER_CONFIGURATION => TamperSettingsFlags.WallTamperEnabled;

    #endregion

    #region Public Properties

    public override bool IsTamperEnabled {
      get => TamperConfiguration.HasFlag(TamperSettingsFlags.WallTamperEnabled);
      // Setting true ORs WallTamperEnabled in, and setting false ANDs with its complement.
      // Starting from the default, clearing it leaves no tamper flag set, while any other bit set
      // later survives both operations.
      set {
        if (value) {
          TamperConfiguration |= TamperSettingsFlags.WallTamperEnabled;
        }
        else {
          TamperConfiguration &= ~TamperSettingsFlags.WallTamperEnabled;
        }
      }
    }

    #endregion

    #region Public Methods

    public ChildDeviceModel_AncillaryOutputDevice(int systemID, int childDeviceID, DeviceIdentifier identifier)
      : base(systemID, childDeviceID, identifier) {
        // Debug-only: in release builds, this constructor performs no check on an identifier of
        // another type.
        Debug.Assert(identifier.GetDeviceType() == DeviceType.AncillaryOutputDevice);
    }

    public ChildDeviceModel_AncillaryOutputDevice(ChildDeviceModel_AncillaryOutputDevice source)
      : base(source) {
    }

    #endregion

    #region Protected Methods

    protected ChildDeviceModel_AncillaryOutputDevice(byte expanderNumber, byte deviceNumber)
      : base(expanderNumber, deviceNumber) {
    }

    #endregion
  }
}
