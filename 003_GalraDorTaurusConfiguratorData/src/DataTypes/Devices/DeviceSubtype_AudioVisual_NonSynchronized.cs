/*
 * Subtype byte whose RemoteIndicator value, 0x01, is the low byte of identifier 0x070001.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes.Devices
{
    public enum DeviceSubtype_AudioVisual_NonSynchronized : byte
    {
        Unknown = 0x00,
        RemoteIndicator = 0x01
    }
}
