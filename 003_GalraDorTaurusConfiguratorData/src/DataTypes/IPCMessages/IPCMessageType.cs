/*
 * Names the one-byte message codes: control codes 0x00–0x0F, requests 0x10–0x1E, responses from
 * 0x1F, further codes up to 0x4F for discovery and dictionary changes, and Null at 0xFF. Every
 * code from 0x00 to 0x4F has a member, a _Reserved_ one where no message is assigned.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes.IPCMessages
{
    /// <summary>
    /// With a byte base, a cast from any received byte succeeds; a byte such as 0x50 becomes an
    /// unnamed member, for which Enum.IsDefined returns false.
    /// </summary>
    public enum IPCMessageType : byte
    {
        // Control messages
        Ack = 0x00,
        Nack = 0x01,
        _Reserved_02 = 0x02,
        _Reserved_03 = 0x03,
        _Reserved_04 = 0x04,
        _Reserved_05 = 0x05,
        _Reserved_06 = 0x06,
        _Reserved_07 = 0x07,
        _Reserved_08 = 0x08,
        _Reserved_09 = 0x09,
        _Reserved_0A = 0x0A,
        _Reserved_0B = 0x0B,
        _Reserved_0C = 0x0C,
        _Reserved_0D = 0x0D,
        _Reserved_0E = 0x0E,
        /// <summary>
        /// This and _Reserved_34_DiscoveryEnd keep a message name in a reserved slot; they are
        /// ordinary members and convert like any other.
        /// </summary>
        _Reserved_0F_SetLed = 0x0F,

        // Request messages
        SendToOneChild = 0x10,
        SendToManyChild = 0x11,
        ChangeState = 0x12,
        Reset = 0x13,
        SetGlobalOfflineTimeout = 0x14,
        NetSendMessage = 0x15,
        GetState = 0x16,
        LinkStart = 0x17,
        LinkEnd = 0x18,
        LinkAbort = 0x19,
        ConfigRead = 0x1A,
        ConfigWrite = 0x1B,
        ResetStats = 0x1C,
        _Reserved_1D = 0x1D,
        _Reserved_1E = 0x1E,

        // Response messages
        ConfigValue = 0x1F,
        _Reserved_20 = 0x20,
        MessageFromChild = 0x21,
        ChildStatusUpdate = 0x22,
        Fault = 0x23,
        _Reserved_24 = 0x24,
        _Reserved_25 = 0x25,
        _Reserved_26 = 0x26,
        _Reserved_27 = 0x27,
        ConfigPostponedWrite = 0x28,
        NetMessageReceived = 0x29,
        State = 0x2A,
        NetConnectionLost = 0x2B,
        LinkStarted = 0x2C,
        LinkFailed = 0x2D,
        LinkSuccess = 0x2E,
        _Reserved_2F = 0x2F,

        _Reserved_30 = 0x30,
        _Reserved_31 = 0x31,
        DiscoveryStart = 0x32,
        _Reserved_33 = 0x33,
        _Reserved_34_DiscoveryEnd = 0x34,
        DiscoveryExpanderData = 0x35,
        DiscoveryAddressAssigned = 0x36,
        DiscoverySuccess = 0x37,
        DiscoveryFailed = 0x38,
        _Reserved_39 = 0x39,
        _Reserved_3A = 0x3A,
        _Reserved_3B = 0x3B,
        _Reserved_3C = 0x3C,
        _Reserved_3D = 0x3D,
        _Reserved_3E = 0x3E,
        _Reserved_3F = 0x3F,
        DictionaryValueChanged = 0x40,
        NetError = 0x41,
        NetMCUFailed = 0x42, 
        _Reserved_43 = 0x43,
        _Reserved_44 = 0x44,
        _Reserved_45 = 0x45,
        _Reserved_46 = 0x46,
        _Reserved_47 = 0x47,
        _Reserved_48 = 0x48,
        _Reserved_49 = 0x49,
        _Reserved_4A = 0x4A,
        _Reserved_4B = 0x4B,
        _Reserved_4C = 0x4C,
        _Reserved_4D = 0x4D,
        _Reserved_4E = 0x4E,
        _Reserved_4F = 0x4F,


        /// <summary>
        /// Null is the only named code above 0x4F; the bytes 0x50 to 0xFE between them have no
        /// names.
        /// </summary>
        Null = 0xFF,
    }
}
