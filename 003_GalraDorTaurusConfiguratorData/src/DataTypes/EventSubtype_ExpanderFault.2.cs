/*
 * Low-byte subtypes for event group 0x03, expander faults, numbered 0x00 to 0x1D with no gaps.
 * Combined with high byte 0x03 they give EventIdentifier codes 768 to 797; for example, FatalFault
 * 0x1C gives 768 + 28 = 796.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
	public enum EventSubtype_ExpanderFault : byte
	{
		None = 0x00,
		HardwareDisconnected = 0x01,
		MainPowerFailure = 0x02,
		BatteryDisconnected = 0x03,
		BatteryHighImpedance = 0x04,
		BatteryChargerFault = 0x05,
		EarthFault = 0x06,
		/// <summary>
		/// Network jamming takes 0x07 to 0x0B and field jamming takes 0x0C to 0x10, each in channel
		/// order A to E.
		/// </summary>
		Jamming_NetworkChannelA = 0x07,
		Jamming_NetworkChannelB = 0x08,
		Jamming_NetworkChannelC = 0x09,
		Jamming_NetworkChannelD = 0x0A,
		Jamming_NetworkChannelE = 0x0B,
		Jamming_FieldChannelA = 0x0C,
		Jamming_FieldChannelB = 0x0D,
		Jamming_FieldChannelC = 0x0E,
		Jamming_FieldChannelD = 0x0F,
		Jamming_FieldChannelE = 0x10,
		LinkFault = 0x11,
		Warning_LinkQualityPoor_ChannelA = 0x12,
		Warning_LinkQualityPoor_ChannelB = 0x13,
		Warning_LinkQualityPoor_ChannelC = 0x14,
		Warning_LinkQualityPoor_ChannelD = 0x15,
		Warning_LinkQualityPoor_ChannelE = 0x16,
		EvmeriaFault = 0x17,
		BridgeFault = 0x18,
		SubstitutionAttempt = 0x19,
		FieldTransceiverError = 0x1A,
		NetworkTransceiverError = 0x1B,
		FatalFault = 0x1C,
		SerialCommunicationFault = 0x1D,

		_Reserved = 0xFF
	}
}
