/*
 * View-model side of the evacuation hub duration test, using the same EvacuationHubDurationTest
 * type as the model.
 */
namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    public interface IEvacuationHubPropertiesViewModel
    {
        #region Properties

        Data.Models.DataTypes.NetworkDevices.EvacuationHubDurationTest DurationTestDuration { get; set; }
        #endregion
    }
}
