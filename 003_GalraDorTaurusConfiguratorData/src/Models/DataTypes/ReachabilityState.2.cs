namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes
{
    /// <summary>
    /// The value equals the number of paths to the coordinator, from 0 to 2.
    /// </summary>
    public enum ReachabilityState : int
    {
        Unreachable
            = 0,
        SinglePath
            = 1,
        DoublePath
            = 2,

        // Other names of the same values, as the callers write them.
        NotReachable = Unreachable,
        PartiallyReachable = SinglePath,
        ReachableWithOneLink = SinglePath,
        Reachable = DoublePath
    }
}
