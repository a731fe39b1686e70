/*
 * Call point subtype byte. Default and Weatherproof are the low bytes of 0x040001 and 0x040002.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes.Devices
{
    public enum DeviceSubtype_CallPoint : byte
    {
        Unknown = 0x00,
        Default = 0x01,
        Weatherproof = 0x02
    }
}
