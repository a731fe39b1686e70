/*
 * Door holder subtype byte. Default, 0x01, is the low byte of identifier 0x090001.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes.Devices
{
    public enum DeviceSubtype_DoorHolder : byte
    {
        Unknown = 0x00,
        Default = 0x01
    }
}
