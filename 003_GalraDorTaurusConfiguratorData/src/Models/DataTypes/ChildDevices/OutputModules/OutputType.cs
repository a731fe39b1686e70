/*
 * Output drive kinds coded 0 to 2: continuous, switching and pulsed.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.OutputModules
{
    public enum OutputType : byte
    {
        Continuous = 0,
        Switching = 1,
        Pulsed = 2
    }
}
