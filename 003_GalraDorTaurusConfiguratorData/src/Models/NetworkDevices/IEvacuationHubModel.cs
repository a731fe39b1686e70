/*
 * Evacuation hubs are coordinators that also carry a settable duration test length, coded as
 * EvacuationHubDurationTest.
 */
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    public interface IEvacuationHubModel : ICoordinatorModel
    {
        // Evacuation Hub
        EvacuationHubDurationTest DurationTestDuration { get; set;}

    }
}
