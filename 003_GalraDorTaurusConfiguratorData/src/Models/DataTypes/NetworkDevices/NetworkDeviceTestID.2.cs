/*
 * Identifiers of network-device tests: zero means no test, and 1 is Repeatability.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices
{
    public enum NetworkDeviceTestID : byte
    {
        None = 0x00,
        Repeatability = 0x01
    }
}
