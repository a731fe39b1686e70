/*
 * Coordinators of this kind expose a maintenance mode switch that can be read and written.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    public interface IEvmeriaCoordinatorModel
    {
        bool MaintenanceModeActive { get; set; }
    }
}
