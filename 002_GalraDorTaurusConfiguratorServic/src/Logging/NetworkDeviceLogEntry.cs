/*
 * Abstract base for network-device records that adds an expander number, which starts at zero.
 */
namespace GalraDor.TaurusConfigurator.Services.Logging
{
    public abstract class NetworkDeviceLogEntry : LogEntry
    {
        public byte ExpanderNumber { get; set; }
            
        public NetworkDeviceLogEntry() : base()
        {
            ExpanderNumber = 0;
        }
    }
}
