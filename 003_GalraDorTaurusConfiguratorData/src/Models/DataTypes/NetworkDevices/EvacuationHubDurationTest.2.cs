namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices
{
    /// <summary>
    /// The stored value is the duration in hours minus one: 3 h is 2, 8 h is 7.
    /// </summary>
    public enum EvacuationHubDurationTest : byte
    {
        Duration_1h = 0,
        Duration_3h = 2,
        Duration_8h = 7
    }
}
