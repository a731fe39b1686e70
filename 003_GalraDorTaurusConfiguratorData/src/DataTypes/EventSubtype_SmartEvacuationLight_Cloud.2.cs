/*
 * Low-byte subtypes for event group 0x09, cloud events, 0x00 to 0x02.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
	public enum EventSubtype_SmartEvacuationLight_Cloud : byte
	{
		None = 0x00,
		ConnectionLost = 0x01,
		ConfigurationFault = 0x02,

		_Reserved = 0xFF
	}
}
