/*
 * Alarm subtype byte. Each value is the low byte of the matching ChildDeviceAlarm_ code in
 * EventIdentifier.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
    public enum EventSubtype_ChildDeviceAlarm : byte
    {
        None = 0x00,
        FireAlarmWithoutAnalogValue = 0x01,
        FireAlarmWithAnalogValue = 0x02,
        FireAlarmTest = 0x03,
        _Reserved = 0xFF,
    }
}
