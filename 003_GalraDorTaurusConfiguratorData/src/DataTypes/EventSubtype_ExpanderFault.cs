/*
 * Holds the expander fault subtype byte, which is the low byte of the EventIdentifier
 * ExpanderFault_ codes. For example, EarthFault, 0x06, pairs with 0x0306.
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
        /// Network-channel jamming for A to E is 0x07 to 0x0B, and field-channel jamming for A to E
        /// follows at 0x0C to 0x10, so field channel C is 0x0C + 2 = 0x0E.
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
        _Reserved = 0xFF,
    }
}
