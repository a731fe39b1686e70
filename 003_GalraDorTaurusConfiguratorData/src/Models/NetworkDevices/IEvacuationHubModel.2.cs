namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    /// <summary>
    /// Represents a Coordinator.
    /// </summary>
    public interface IEvacuationHubModel : ICoordinatorModel
    {
        /// <summary>
        /// Gets or sets the duration of the Evacuation Message Circuit (panel sounders) Duration Test.
        /// </summary>
        Models.DataTypes.NetworkDevices.EvacuationHubDurationTest DurationTestDuration { get; set; }
    }
}
