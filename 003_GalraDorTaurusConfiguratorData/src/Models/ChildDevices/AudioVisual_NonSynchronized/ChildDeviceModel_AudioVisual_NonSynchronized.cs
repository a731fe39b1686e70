/*
 * Base for non-synchronized audio-visual outputs. It overrides no tamper or LED defaults, so these
 * models keep the inherited ones, and its only addition is a debug check on the device type.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AudioVisual_NonSynchronized {
  public abstract class ChildDeviceModel_AudioVisual_NonSynchronized : ChildDeviceModel_Output {
    #region Public Methods

    public ChildDeviceModel_AudioVisual_NonSynchronized(int systemID, int childDeviceID, DeviceIdentifier identifier)
      : base(systemID, childDeviceID, identifier) {
      Debug.Assert(identifier.GetDeviceType() == DeviceType.AudioVisual_NonSynchronized);
    }

    public ChildDeviceModel_AudioVisual_NonSynchronized(ChildDeviceModel_AudioVisual_NonSynchronized source)
      : base(source) {
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Protected, so only subclasses such as RemoteIndicatorModel can be built from expander and
    /// device numbers.
    /// </summary>
    protected ChildDeviceModel_AudioVisual_NonSynchronized(byte expanderNumber, byte deviceNumber)
      : base(expanderNumber, deviceNumber) {
    }

    #endregion
  }
}
