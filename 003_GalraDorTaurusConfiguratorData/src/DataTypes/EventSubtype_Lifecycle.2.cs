/*
 * Low-byte subtypes for event group 0x06, lifecycle, numbered 0x00 to 0x1D with no gaps. With high
 * byte 0x06 they give EventIdentifier codes 1536 to 1565; for example, ExpanderOffline 0x04 gives
 * 1540.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
	public enum EventSubtype_Lifecycle : byte
	{
		None = 0x00,
		ExpanderPowerOn = 0x01,
		ExpanderOnline = 0x02,
		ExpanderPartiallyOnline = 0x03,
		ExpanderOffline = 0x04,
		ExpanderReset = 0x05,
		ChildDevicePowerOn = 0x06,
		ChildDeviceReset = 0x07,
		PrimaryNetworkChannelModified = 0x08,
		SecondaryNetworkChannelModified = 0x09,
		PrimaryFieldChannelModified = 0x0A,
		SecondaryFieldChannelModified = 0x0B,
		DaylightSavingModeEntered = 0x0C,
		LinkQualityChanged = 0x0D,
		LedRedOn = 0x0E,
		LedAmberOn = 0x0F,
		LedGreenOn = 0x10,
		LedOff = 0x11,
		TestMode = 0x12,
		GeneralEventsHandler = 0x13,
		TestRunning = 0x14,
		TestNotExecuted = 0x15,
		TestRescheduled = 0x16,
		ExpanderPowerOnCausedByWatchdog = 0x17,
		/// <summary>
		/// The six redundancy states are the last subtypes, 0x18 to 0x1D; a new lifecycle subtype
		/// would start at 0x1E.
		/// </summary>
		RedundancyInactive_MasterControllingUnit = 0x18,
		RedundancyInactive_MasterInoffensive = 0x19,
		RedundancyInactive_SlaveControllingUnit = 0x1A,
		RedundancyInactive_SlaveInoffensive = 0x1B,
		RedundancyAlignmentRequired = 0x1C,
		RedundancyAligned = 0x1D,

		_Reserved = 0xFF
	}
}
