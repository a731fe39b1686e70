/*
 * Thermal class codes: None is the zero default, and the named classes are 1 to 3.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.FireDetectors
{
    public enum ThermalClass : byte
    {
        None = 0,

        Fixed = 1,
        HighTemperature = 2,
        A1R = 3
    }
}
