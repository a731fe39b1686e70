/*
 * Holds a link-quality record for one child device: signal strength plus noise on two channels.
 * Each value starts at LogEntry.RSSI_MIN_VALUE (-128) until it is filled in.
 */
namespace GalraDor.TaurusConfigurator.Services.Logging
{
    public class ChildDeviceLinkQualityLogEntry : ChildDeviceLogEntry
    {
        public sbyte RSSI { get; set; }
        public sbyte BackgroundNoise_ChannelA { get; set; }
        public sbyte BackgroundNoise_ChannelB { get; set; }

        public ChildDeviceLinkQualityLogEntry() : base()
        {
            RSSI = LogEntry.RSSI_MIN_VALUE;
            BackgroundNoise_ChannelA = LogEntry.RSSI_MIN_VALUE;
            BackgroundNoise_ChannelB = LogEntry.RSSI_MIN_VALUE;
        }
    }
}
