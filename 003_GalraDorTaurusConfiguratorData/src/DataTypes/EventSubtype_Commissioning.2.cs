/*
 * Low-byte subtypes for event group 0x05, commissioning, 0x00 to 0x0A. With high byte 0x05 they
 * give EventIdentifier codes 0x0500 to 0x050A, which is 1280 to 1290.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
	public enum EventSubtype_Commissioning : byte
	{
		None = 0x00,
		CommissioningModeEntered = 0x01,
		ExpanderAddedOrProgrammed = 0x02,
		ChildDeviceAddedOrProgrammed = 0x03,
		ExpanderSettingsModified = 0x04,
		ChildDeviceSettingsModified = 0x05,
		ExpanderRemoved = 0x06,
		ChildDeviceRemoved = 0x07,
		DateTimeModified = 0x08,
		AdvancedAnalysisModeEntered = 0x09,
		EventLogCleared = 0x0A,

		_Reserved = 0xFF
	}
}
