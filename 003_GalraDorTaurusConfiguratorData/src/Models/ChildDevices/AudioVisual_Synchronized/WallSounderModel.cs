/*
 * Wall sounder module model for both the sounder and the sounder-beacon identifiers. It treats
 * wall and intrusion tamper as one switch: the default sets both flags, and IsTamperEnabled reads
 * and writes the pair together.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AudioVisual_Synchronized {
  public sealed class WallSounderModel : ChildDeviceModel_AudioVisual_Synchronized {
    #region Protected Properties

    //full property is needed due to the reference to a the public property
    protected override TamperSettingsFlags DEFAULT_TAMPER_CONFIGURATION => TamperSettingsFlags.WallTamperEnabled | TamperSettingsFlags.IntrusionTamperEnabled;

    #endregion

    #region Public Properties

    public override bool IsTamperEnabled {
      // HasFlag with a combined value is true only when every bit in it is set. For example, with
      // only WallTamperEnabled set, the getter returns false.
      get => TamperConfiguration.HasFlag(TamperSettingsFlags.WallTamperEnabled | TamperSettingsFlags.IntrusionTamperEnabled);
      set {
        if (value) {
          TamperConfiguration |= TamperSettingsFlags.WallTamperEnabled | TamperSettingsFlags.IntrusionTamperEnabled;
        }
        else {
          // The pair is combined before negating, so both bits are cleared and all other bits in
          // TamperConfiguration keep their values. Setting true ORs both in, so a half-set pair
          // becomes fully set.
          TamperConfiguration &= ~(TamperSettingsFlags.WallTamperEnabled | TamperSettingsFlags.IntrusionTamperEnabled);
        }
      }
    }

    #endregion

    #region Public Methods

    public WallSounderModel(int systemID, int childDeviceID, DeviceIdentifier identifier)
      : base(systemID, childDeviceID, identifier) {
      Debug.Assert((identifier == DeviceIdentifier.AudioVisual_Synchronized_WallSounderModule_Sounder) ||
                    (identifier == DeviceIdentifier.AudioVisual_Synchronized_WallSounderModule_SounderBeacon));
    }

    public WallSounderModel(WallSounderModel source)
      : base(source) {
    }

    #endregion

    #region Internal Methods

    internal WallSounderModel(byte expanderNumber, byte deviceNumber)
      : base(expanderNumber, deviceNumber) {
    }

    #endregion
  }
}
