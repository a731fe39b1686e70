/*
 * Maps names to the one-byte register addresses of a child device's dictionary, laid out in bands.
 * Addresses 0x01 to 0x3F and 0x40 to 0x7F hold ROM_ registers, and 0x80 upward holds RAM_
 * registers, with Ack at 0x00 and Error at 0xFF at the two ends. The Reserved members mark the
 * band edges. Unused gaps, such as 0x26 to 0x3E and 0xE0 upward, are filled by device-specific
 * enums such as ChildDeviceDictionaryRegister_FireDetector.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes.ChildDeviceDictionary
{
    public enum ChildDeviceDictionaryRegister : byte
    {
        Ack = 0x00,

        ROM_DeviceType = 0x01,
        ROM_DeviceSubtype_Linking = 0x02,
        /// <summary>
        /// The twelve UUID bytes occupy the consecutive addresses 0x03 to 0x0E, so byte n is at
        /// 0x03 + n; ROM_UUID_11, for example, is 0x0E.
        /// </summary>
        ROM_UUID_0 = 0x03,
        ROM_UUID_1 = 0x04,
        ROM_UUID_2 = 0x05,
        ROM_UUID_3 = 0x06,
        ROM_UUID_4 = 0x07,
        ROM_UUID_5 = 0x08,
        ROM_UUID_6 = 0x09,
        ROM_UUID_7 = 0x0A,
        ROM_UUID_8 = 0x0B,
        ROM_UUID_9 = 0x0C,
        ROM_UUID_10 = 0x0D,
        ROM_UUID_11 = 0x0E,
        /// <summary>
        /// The seven registers from ROM_SystemCode at 0x0F to ROM_SupervisionDutyCycle at 0x15 have
        /// RAM_ counterparts in the same order at 0xC0 to 0xC6, each 0xB1 higher. For example,
        /// ROM_DeviceNumber 0x11 + 0xB1 = 0xC2, which is RAM_DeviceNumber.
        /// </summary>
        ROM_SystemCode = 0x0F,
        ROM_ExpanderNumber = 0x10,
        ROM_DeviceNumber = 0x11,
        ROM_DeviceLinkIndex = 0x12,
        ROM_RadioCurrentChannelA = 0x13,
        ROM_RadioCurrentChannelB = 0x14,
        ROM_SupervisionDutyCycle = 0x15,
        ROM_LedConfiguration = 0x16,
        ROM_TamperConfiguration = 0x17,
        ROM_AlarmConfiguration = 0x18,
        ROM_AutomaticOutputShutdownPeriod = 0x19,
        ROM_SniffPeriod_Default = 0x1A,
        ROM_SniffPeriod_Alarm = 0x1B,
        ROM_SupervisionTime_Default = 0x1C,
        ROM_SupervisionTime_Alarm = 0x1D,
        ROM_OutputPower_Normal = 0x1E,
        ROM_OutputPower_Linking = 0x1F,
        ROM_DeviceSubtype_Operational = 0x20,
        ROM_RadioSystemChannelA = 0x21,
        ROM_RadioSystemChannelB = 0x22,
        ROM_RadioBackupChannelC = 0x23,
        ROM_RadioBackupChannelD = 0x24,
        ROM_RadioBackupChannelE = 0x25,
        Reserved1 = 0x3F,

        Reserved2 = 0x40,
        ROM_ProtocolversionMajor = 0x41,
        ROM_ProtocolVersionMinor = 0x42,
        ROM_ProtocolVersionRevision = 0x43,
        ROM_FirmwareVersionMajor = 0x44,
        ROM_FirmwareVersionMinor = 0x45,
        ROM_FirmwareVersionRevision = 0x46,
        ROM_ProductionWeek = 0x47,
        ROM_ProductionYear = 0x48,
        ROM_DictionaryRevision = 0x49,
        ROM_ConfigurationRevision = 0x4A,
        ROM_CustomerCode = 0x4B,
        ROM_FrequencyBand = 0x4C,
        ROM_CarrierSenseThreshold = 0x4D,
        ROM_DigitalInputFilterInterval = 0x4E,
        ROM_DigitalInputFilterSamples = 0x4F,
        ROM_RSSIThreshold_Excellent = 0x50,
        ROM_RSSIThreshold_Good = 0x51,
        ROM_RSSIThreshold_Poor = 0x52,
        /// <summary>
        /// Each battery threshold takes two adjacent registers, with _MSB at the lower address and
        /// _LSB right after it, from 0x53/0x54 for FullCharge up to 0x63/0x64 for Load_Missing.
        /// </summary>
        ROM_BatteryThreshold_FullCharge_MSB = 0x53,
        ROM_BatteryThreshold_FullCharge_LSB = 0x54,
        ROM_BatteryThreshold_Low_MSB = 0x55,
        ROM_BatteryThreshold_Low_LSB = 0x56,
        ROM_BatteryThreshold_Fault_MSB = 0x57,
        ROM_BatteryThreshold_Fault_LSB = 0x58,
        ROM_BatteryThreshold_Missing_MSB = 0x59,
        ROM_BatteryThreshold_Missing_LSB = 0x5A,
        ROM_BatteryThreshold_Load_Drop_MSB = 0x5B,
        ROM_BatteryThreshold_Load_Drop_LSB = 0x5C,
        ROM_BatteryThreshold_Load_FullCharge_MSB = 0x5D,
        ROM_BatteryThreshold_Load_FullCharge_LSB = 0x5E,
        ROM_BatteryThreshold_Load_Low_MSB = 0x5F,
        ROM_BatteryThreshold_Load_Low_LSB = 0x60,
        ROM_BatteryThreshold_Load_Fault_MSB = 0x61,
        ROM_BatteryThreshold_Load_Fault_LSB = 0x62,
        ROM_BatteryThreshold_Load_Missing_MSB = 0x63,
        ROM_BatteryThreshold_Load_Missing_LSB = 0x64,
        ROM_BatteryA_ActivePeriod = 0x65,
        ROM_BatteryB_ActivePeriod = 0x66,
        ROM_Battery_Load_CheckPeriod = 0x67,
        ROM_JammingThreshold = 0x68,
        ROM_JammingDuration = 0x69,
        Reserved3 = 0x7F,

        Reserved4 = 0x80,
        RAM_StatusFlags = 0x81,
        RAM_AlarmFlags = 0x82,
        RAM_FaultFlags = 0x83,
        RAM_TamperFlags = 0x84,
        RAM_BatteriesFlags = 0x85,
        RAM_BatteryAVoltage = 0x86,
        RAM_BatteryBVoltage = 0x87,
        RAM_AnalogStandardValue = 0x88,
        RAM_RSSIValue = 0x89,
        RAM_LQIValue = 0x8A,
        RAM_ClockValueLSB = 0x8B,
        RAM_LastNextTransmissionCounter = 0x8C,
        RAM_FrequencyOffset = 0x8D,
        RAM_MCUTemperature = 0x8E,
        RAM_PowerStatus = 0x8F,
        RAM_LedStatus = 0x90,

        /// <summary>
        /// The RAM status registers end at 0x90, and this block starts at 0xC0, which leaves 0x91
        /// to 0xBF unnamed.
        /// </summary>
        RAM_SystemCode = 0xC0,
        RAM_ExpanderNumber = 0xC1,
        RAM_DeviceNumber = 0xC2,
        RAM_DeviceLinkIndex = 0xC3,
        RAM_RadioChannelA = 0xC4,
        RAM_RadioChannelB = 0xC5,
        RAM_SupervisionDutyCycle = 0xC6,

        /// <summary>
        /// 0xFF is the top byte value and lies beyond every named register.
        /// </summary>
        Error = 0xFF
    }
}
