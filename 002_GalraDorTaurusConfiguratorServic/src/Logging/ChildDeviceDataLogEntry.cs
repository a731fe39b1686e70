/*
 * Holds one data sample for a child device: five unsigned byte analog readings, all starting at
 * zero. The expander number, device number and timing fields come from ChildDeviceLogEntry.
 */
namespace GalraDor.TaurusConfigurator.Services.Logging
{
    public class ChildDeviceDataLogEntry : ChildDeviceLogEntry
    {
        public byte AnalogValue1 { get; set; }
        public byte AnalogValue2 { get; set; }
        public byte AnalogValue3 { get; set; }
        public byte AnalogValue4 { get; set; }
        public byte AnalogValue5 { get; set; }

        public ChildDeviceDataLogEntry() : base()
        {
            AnalogValue1 = 0;
            AnalogValue2 = 0;
            AnalogValue3 = 0;
            AnalogValue4 = 0;
            AnalogValue5 = 0;
        }
    }
}
