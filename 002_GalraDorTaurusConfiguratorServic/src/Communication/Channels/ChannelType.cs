/*
 * Byte codes for the three channel kinds; zero means no channel.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.Channels
{
    public enum ChannelType : byte
    {
        None = 0x00,
        NetworkDeviceUSB = 0x01,
        DongleUSB = 0x02,
        DongleBLE = 0x03,
    }
}
