/*
 * Holds only Unknown, 0x00, which is the low byte of every _Unknown DeviceIdentifier.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes.Devices
{
    public enum DeviceSubtype : byte
    {
        Unknown = 0x00
    }
}
