/*
 * Extends IChildDeviceProperties with a ThermalClass that has only a getter, unlike the settable
 * optical sensitivity.
 */
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.FireDetectors;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors
{
    public interface IThermalDetectorProperties : IChildDeviceProperties
    {
        #region Properties

        ThermalClass ThermalClass { get; }

        #endregion
    }
}
