/*
 * Devices with a thermal channel expose their thermal class as read-only.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.FireDetectors
{
    public interface IThermalChannel
    {
        ThermalClass ThermalClass { get; }
    }
}
