/*
 * Extends IChildDeviceProperties with a settable OpticalSensitivity, whose byte values are High 0,
 * Normal 1 and Low 2.
 */
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.FireDetectors;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors
{
    public interface IOpticalDetectorProperties : IChildDeviceProperties
    {
        #region Properties

        OpticalSensitivity OpticalSensitivity { get;set; }

        #endregion
    }
}
