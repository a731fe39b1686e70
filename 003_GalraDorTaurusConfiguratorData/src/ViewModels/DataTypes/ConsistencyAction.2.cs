namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes
{
    /// <summary>
    /// The next step the user has to take to restore consistency; None means nothing is needed.
    /// </summary>
    public enum ConsistencyAction : int
    {
        None = 0,

        UpdateCoordinator,
        UpdateCoordinatorAndExpander,
        UpdateExpander,
        RunNetworkDiscovery,
        UpdateChildDevice,
        LinkChildDevice,

        // Other names of the same values, as the callers write them.
        NeedRelink = LinkChildDevice,
        NeedProgramming = UpdateChildDevice,
        NeedLink = UpdateCoordinator,
        NeedUpdate = UpdateExpander,
        Both = UpdateCoordinatorAndExpander
    }
}
