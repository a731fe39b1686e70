using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.FireDetectors;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.FireDetectors
{
    /// <summary>
    /// Represents an optical channel which can have its optical sensitivity adjusted.
    /// </summary>
    public interface IOpticalChannel
    {
        /// <summary>
        /// Gets or sets the sensitivity of the optical channel.
        /// </summary>
        OpticalSensitivity OpticalSensitivity { get; set; }
    }
}
