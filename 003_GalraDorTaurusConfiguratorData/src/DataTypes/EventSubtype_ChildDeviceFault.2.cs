/*
 * Low-byte subtypes for event group 0x02, child device faults, numbered 0x00 to 0x23 with no gaps.
 * EventIdentifier holds each one as 0x0200 plus the subtype; for example, LinkFault 0x09 becomes
 * 0x0209, which is 521. _Reserved at 0xFF has no EventIdentifier counterpart.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
	public enum EventSubtype_ChildDeviceFault : byte
	{
		None = 0x00,
		Fault = 0x01,
		GeneralFault = 0x02,

		BatteryFault = 0x03,
		BatteryALow = 0x04,
		BatteryAFault = 0x05,
		BatteryBLow = 0x06,
		BatteryBFault = 0x07,

		ExternalPowerSupplyFault = 0x08,

		LinkFault = 0x09,

		Contamination = 0x0A,

		InputShortCircuit = 0x0B,
		InputOpenCircuit = 0x0C,

		OutputShortCircuit = 0x0D,
		OutputOpenCircuit = 0x0E,

		RelayShortCircuit = 0x0F,
		RelayOpenCircuit = 0x10,

		OutputActivationCommandFault = 0x11,
		OutputActivationFeedbackFault = 0x12,

		/// <summary>
		/// Channels A to E map in order to 0x13 to 0x17, so the channel index is subtype − 0x13.
		/// </summary>
		Warning_LinkQualityPoor_ChannelA = 0x13,
		Warning_LinkQualityPoor_ChannelB = 0x14,
		Warning_LinkQualityPoor_ChannelC = 0x15,
		Warning_LinkQualityPoor_ChannelD = 0x16,
		Warning_LinkQualityPoor_ChannelE = 0x17,

		SmartEvacuationLight_EmergencyMode = 0x18,
		SmartEvacuationLight_ControlGearFault = 0x19,
		SmartEvacuationLight_FuntionTest_BatteryFault = 0x1A,
		SmartEvacuationLight_DurationTest_BatteryFault = 0x1B,
		SmartEvacuationLight_Test_LedFault = 0x1C,
		SmartEvacuationLight_TestFunction = 0x1D,
		SmartEvacuationLight_TestDuration = 0x1E,
		SmartEvacuationLight_ChargingActive = 0x1F,
		SmartEvacuationLight_ChargingFault = 0x20,

		SubstitutionAttempt = 0x21,
		MagnetFault = 0x22,
		RemoteSwitchFault = 0x23,

		_Reserved = 0xFF
	}
}
