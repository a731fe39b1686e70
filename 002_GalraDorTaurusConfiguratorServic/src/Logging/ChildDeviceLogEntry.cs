/*
 * Abstract base for child-device records that adds expander and device numbers, both zero until
 * set.
 */
namespace GalraDor.TaurusConfigurator.Services.Logging
{
    public abstract class ChildDeviceLogEntry : LogEntry
    {
        public byte ExpanderNumber { get; set; }
        public byte DeviceNumber { get; set; }

        public ChildDeviceLogEntry() : base()
        {
            ExpanderNumber = 0;
            DeviceNumber = 0;
        }
    }
}
