/*
 * The duration codes 0, 2 and 7 are neither sequential nor flags, so store and compare the raw
 * byte.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices
{
    // Taurus: Table 15.22 - Evacuation Hub duration test
    public enum EvacuationHubDurationTest : byte
    {
        Duration_1h = 0b00000000,
        Duration_3h = 0b00000010,
        Duration_8h = 0b00000111,
    }
}
