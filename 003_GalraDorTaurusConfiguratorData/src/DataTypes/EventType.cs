/*
 * Event category byte. Each named category from 0x01 to 0x09 is the high byte of its block in
 * EventIdentifier and has its own EventSubtype_ enum.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
    public enum EventType : byte
    {
        _Reserved1 = 0x00,
        ChildDeviceAlarm = 0x01,
        ChildDeviceFault = 0x02,
        ExpanderFault = 0x03,
        Tamper = 0x04,
        Commissioning = 0x05,
        Lifecycle = 0x06,
        Output = 0x07,
        Debug = 0x08,
        SmartEvacuationLight_Cloud = 0x09,
        _Reserved2 = 0x7F,
    }
}
