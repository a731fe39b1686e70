/*
 * Identifies the test to run on a network device, with None as 0.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices
{
    // Taurus: Table 15.7 – Test ID mapping
    public enum NetworkDeviceTestID : byte
    {
        None = 0,
        Repeatability = 1,
    }
}
