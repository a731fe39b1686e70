using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.FireDetectors;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.FireDetectors
{
    /// <summary>
    /// Represents a thermal channel.
    /// </summary>
    public interface IThermalChannel
    {
        /// <summary>
        /// Gets the thermal class of the channel.
        /// </summary>
        ThermalClass ThermalClass { get; }
    }
}
