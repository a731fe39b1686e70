/*
 * Low-byte subtypes for event group 0x01, child device alarms, which pair with EventIdentifier
 * codes 0x0100 to 0x0103.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
	public enum EventSubtype_ChildDeviceAlarm : byte
	{
		None = 0x00,
		FireAlarmWithoutAnalogValue = 0x01,
		FireAlarmWithAnalogValue = 0x02,
		FireAlarmTest = 0x03,

		_Reserved = 0xFF
	}
}
