/*
 * Low-byte subtypes for event group 0x07, output events, 0x00 to 0x03.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
	public enum EventSubtype_Output : byte
	{
		None = 0x00,

		OutputGroupActivation = 0x01,
		ChildDeviceActivation = 0x02,
		DoorReleased = 0x03,

		_Reserved = 0xFF
	}
}
