/*
 * The action needed to restore consistency: None at 0, then six update, discovery and link steps.
 */
namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes
{
    public enum ConsistencyAction : int
    {
        None = 0,
        UpdateCoordinator,
        UpdateCoordinatorAndExpander,
        UpdateExpander,
        RunNetworkDiscovery,
        UpdateChildDevice,
        LinkChildDevice,
    }
}
