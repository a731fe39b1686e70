/*
 * Subtype byte for synchronized audio-visual devices, equal to the low byte of the category 0x06
 * identifiers. WallSounderModule_Sounder is 0x02 here but 0x060102 there.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes.Devices
{
    public enum DeviceSubtype_AudioVisual_Synchronized : byte
    {
        Unknown = 0x00,
        WallSounderModule_Link = 0x01,
        WallSounderModule_Sounder = 0x02,
        WallSounderModule_SounderBeacon = 0x03,
        Beacon = 0x04,
        BaseSounder = 0x05,
        BaseSounderBeacon_Red = 0x06,
        BaseSounderBeacon_White = 0x07
    }
}
