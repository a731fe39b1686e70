/*
 * Coordinator properties plus a settable flag for whether maintenance mode is active.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    public interface IBridgeMCUCoordinatorProperties : ICoordinatorProperties
    {
        #region Properties

        bool MaintenanceModeActive { get; set; }

        #endregion
    }
}
