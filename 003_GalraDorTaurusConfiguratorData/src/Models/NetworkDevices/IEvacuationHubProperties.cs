/*
 * Coordinator properties plus a settable duration-test length, given as EvacuationHubDurationTest
 * codes 0, 2 or 7.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    public interface IEvacuationHubProperties : ICoordinatorProperties
    {
        #region Properties

        DataTypes.NetworkDevices.EvacuationHubDurationTest DurationTestDuration { get; set; }
        #endregion
    }
}
