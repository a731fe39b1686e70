/*
 * Base for synchronized audio-visual outputs. It sets the default for the non-alarm LED flags to
 * fault plus tamper relation, which every synchronized model inherits, and it does not override
 * tamper handling itself.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AudioVisual_Synchronized {
  public abstract class ChildDeviceModel_AudioVisual_Synchronized : ChildDeviceModel_Output {
    #region Protected Properties

    //full property is needed due to the reference to a the public property
    protected override LedSettingsFlags DEFAULT_OTHER_LED_CONFIGURATION => LedSettingsFlags.FaultEnabled | LedSettingsFlags.TamperRelationEnabled;

    #endregion

    #region Public Methods

    public ChildDeviceModel_AudioVisual_Synchronized(int systemID, int childDeviceID, DeviceIdentifier identifier)
      : base(systemID, childDeviceID, identifier) {
      // Debug-only guard that the identifier's type is AudioVisual_Synchronized. Subclasses that
      // take an identifier add a narrower check on the exact value.
      Debug.Assert(identifier.GetDeviceType() == DeviceType.AudioVisual_Synchronized);
    }

    public ChildDeviceModel_AudioVisual_Synchronized(ChildDeviceModel_AudioVisual_Synchronized source)
      : base(source) {
    }

    #endregion

    #region Protected Methods

    protected ChildDeviceModel_AudioVisual_Synchronized(byte expanderNumber, byte deviceNumber)
      : base(expanderNumber, deviceNumber) {
    }

    #endregion
  }
}
