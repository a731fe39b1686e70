namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    /// <summary>
    /// Represents a Vega Coordinator.
    /// </summary>
    public interface IVegaCoordinatorModel : ICoordinatorModel
    {
        /// <summary>
        /// Gets or sets the Vega Coordinator's compatibility mode.
        /// </summary>
        Models.DataTypes.NetworkDevices.VegaCoordinatorCompatibilityMode CompatibilityMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Coordinator will use
        /// legacy duration test behavor.
        /// </summary>
        bool UseLegacyBehavior { get; set; }
    }
}
