/*
 * Low sets both lower bits (0b11), while Open sets only bit 0.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices
{
    // Taurus: Table 15.13 – PSU signal mode
    public enum PSUSignalMode : byte
    {
        Disabled = 0x00,
        Open = 0b00000001, // 0x01
        Low = 0b00000011, // 0x03
    }
}
