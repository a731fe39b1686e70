/*
 * Low-byte subtypes for event group 0x08, debug, 0x00 to 0x06, which give EventIdentifier codes
 * 0x0800 to 0x0806.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
	public enum EventSubtype_Debug : byte
	{
		None = 0x00,
		ExpanderWatchdogReset = 0x01,
		ChildDeviceWatchdogReset = 0x02,
		ChildDeviceClockCompensationReset = 0x03,
		ChildDeviceOutputSynchronization = 0x04,
		OutputActivatedWithDelay = 0x05,
		LoopInterfaceCommunicationError = 0x06,

		_Reserved = 0xFF
	}
}
