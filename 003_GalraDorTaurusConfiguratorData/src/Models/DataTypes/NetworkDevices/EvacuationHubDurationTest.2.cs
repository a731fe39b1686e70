namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices
{
    /// <summary>
    /// The stored value is the duration in hours minus one: 3 h is 2, 8 h is 7.
    /// </summary>
    public enum EvacuationHubDurationTest : byte
    {
        Duration_1h = 0,
        Duration_3h = 2,
        Duration_8h = 7,

        // Other names of the same values, as the callers write them.
        M1 = Duration_1h,
        M3 = Duration_3h,
        M8 = Duration_8h
    }
}
