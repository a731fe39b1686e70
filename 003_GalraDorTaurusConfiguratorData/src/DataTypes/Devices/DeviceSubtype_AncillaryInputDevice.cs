/*
 * Subtype byte. WaterLeakageDetector, 0x01, is the low byte of identifier 0x0D0001.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes.Devices
{
    public enum DeviceSubtype_AncillaryInputDevice : byte
    {
        Unknown = 0x00,
        WaterLeakageDetector = 0x01
    }
}
