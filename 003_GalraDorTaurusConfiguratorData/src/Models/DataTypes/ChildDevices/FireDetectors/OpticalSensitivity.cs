/*
 * Numbers rise as sensitivity falls: High is 0 and Low is 2.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.FireDetectors
{
    // Source: FD_ManagerLayer/manager_FID_threshold.c

    // Taurus: Table 13.23 - Optical Sensitivity Configuration
    public enum OpticalSensitivity : byte
    {
        High = 0,
        Normal = 1,
        Low = 2
    };
}
