/*
 * Base sounder model, a synchronized audio-visual output with a single fixed identifier. Its
 * tamper default is the intrusion flag, and IsTamperEnabled reads and writes that flag alone,
 * leaving the other TamperConfiguration bits as they are.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AudioVisual_Synchronized {
  public sealed class BaseSounderModel : ChildDeviceModel_AudioVisual_Synchronized {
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

    /// <summary>
    /// Callers supply only the two IDs, and on this path the identifier is always
    /// AudioVisual_Synchronized_BaseSounder.
    /// </summary>
    public BaseSounderModel(int systemID, int childDeviceID)
      : base(systemID, childDeviceID, DeviceIdentifier.AudioVisual_Synchronized_BaseSounder) {
    }

    public BaseSounderModel(BaseSounderModel source)
      : base(source) {
    }

    #endregion

    #region Internal Methods

    /// <summary>
    /// Used by the synchronized factory, which passes the expander and device numbers as bytes, so
    /// each lies in 0 to 255.
    /// </summary>
    internal BaseSounderModel(byte expanderNumber, byte deviceNumber)
      : base(expanderNumber, deviceNumber) {
    }

    #endregion
  }
}
