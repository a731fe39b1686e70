/*
 * Thermal class code: None is 0, then Fixed, HighTemperature and A1R follow as 1 to 3.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.FireDetectors
{
    // Source: FD_FireAlarm/FD_FireAlarm_Manager.c

    // Taurus: Table 13.26 - Thermal Class Configuration
    public enum ThermalClass : byte
    {
        None = 0,
        Fixed = 1,
        HighTemperature = 2,
        A1R = 3,
    }
}
