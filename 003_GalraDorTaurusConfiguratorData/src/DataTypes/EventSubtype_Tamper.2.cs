/*
 * Low-byte subtypes for event group 0x04, tamper, 0x00 to 0x08. For example,
 * ChildDeviceSubstituted 0x05 becomes EventIdentifier 0x0405, which is 1029.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
	public enum EventSubtype_Tamper : byte
	{
		None = 0x00,
		ChildDeviceWallTamper = 0x01,
		ChildDeviceIntrusionTamper = 0x02,
		ExpanderWallTamper = 0x03,
		ExpanderIntrusionTamper = 0x04,
		ChildDeviceSubstituted = 0x05,
		ExpanderSubstituted = 0x06,
		ChildDeviceNotAuthorized = 0x07,
		ExpanderNotAuthorized = 0x08,

		_Reserved = 0xFF
	}
}
