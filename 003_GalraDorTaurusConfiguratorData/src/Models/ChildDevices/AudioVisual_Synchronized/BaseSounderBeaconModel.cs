/*
 * Concrete model for the red and white base sounder beacons, a synchronized audio-visual output.
 * It replaces the tamper default with the intrusion tamper flag and ties IsTamperEnabled to that
 * flag only, so this property never changes the wall tamper bits in TamperConfiguration. Instances
 * come from the identifier constructor, the copy constructor, or the internal expander and device
 * number constructor used by the synchronized factory.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AudioVisual_Synchronized {
  public sealed class BaseSounderBeaconModel : ChildDeviceModel_AudioVisual_Synchronized {
    #region Protected Properties

    //full property is needed due to the reference to a the public property
    protected override TamperSettingsFlags DEFAULT_TAMPER_CONFIGURATION => TamperSettingsFlags.IntrusionTamperEnabled;

    #endregion

    #region Public Properties

    public override bool IsTamperEnabled {
      get => TamperConfiguration.HasFlag(TamperSettingsFlags.IntrusionTamperEnabled);
      set {
        if (value) {
          TamperConfiguration |= TamperSettingsFlags.IntrusionTamperEnabled;
        }
        else {
          TamperConfiguration &= ~TamperSettingsFlags.IntrusionTamperEnabled;
        }
      }
    }

    #endregion

    #region Public Methods

    public BaseSounderBeaconModel(int systemID, int childDeviceID, DeviceIdentifier identifier)
      : base(systemID, childDeviceID, identifier) {
      // Checked in debug builds only. Both colour variants share this class.
      Debug.Assert((identifier == DeviceIdentifier.AudioVisual_Synchronized_BaseSounderBeacon_Red) ||
                   (identifier == DeviceIdentifier.AudioVisual_Synchronized_BaseSounderBeacon_White));
    }

    public BaseSounderBeaconModel(BaseSounderBeaconModel source)
      : base(source) {
    }

    #endregion

    #region Internal Methods

    internal BaseSounderBeaconModel(byte expanderNumber, byte deviceNumber)
      : base(expanderNumber, deviceNumber) {
    }

    #endregion
  }
}
