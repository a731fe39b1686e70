/*
 * Holds only Unknown, which is the low byte of identifier 0x0E0000.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes.Devices
{
    public enum DeviceSubtype_AncillaryOutputDevice : byte
    {
        Unknown = 0x00
    }
}
