namespace GalraDor.TaurusConfigurator.Data.DataTypes.ChildDeviceDictionary
{
    /// <summary>
    /// Represents the identifiers of all known device dictionary registers.
    /// </summary>
    public enum ChildDeviceDictionaryRegister : byte
    {
        // GENERIC VALUES
        /// <summary>
        /// Positive acknowledgement for read and write requests.
        /// </summary>
        Ack = 0x00,

        /// <summary>
        /// Reserved.
        /// </summary>
        Reserved1 = 0x3F,

        /// <summary>
        /// Reserved.
        /// </summary>
        Reserved2 = 0x40,

        /// <summary>
        /// Reserved.
        /// </summary>
        Reserved3 = 0x7F,

        /// <summary>
        /// Reserved.
        /// </summary>
        Reserved4 = 0x80,

        /// <summary>
        /// Error code.
        /// </summary>
        Error = 0xFF,

        // DEVICE INFO
        /// <summary>
        /// Device type.
        /// </summary>
        ROM_DeviceType = 0x01,

        /// <summary>
        /// Device subtype operating in linking mode.
        /// </summary>
        ROM_DeviceSubtype_Linking = 0x02,

        /// <summary>
        /// UUID bytes [0..11].
        /// </summary>
        ROM_UUID_0 = 0x03,

        /// <summary>
        /// Item 2 of the respective register array.
        /// </summary>
        ROM_UUID_1 = 0x04,

        /// <summary>
        /// Item 3 of the respective register array.
        /// </summary>
        ROM_UUID_2 = 0x05,

        /// <summary>
        /// Item 4 of the respective register array.
        /// </summary>
        ROM_UUID_3 = 0x06,

        /// <summary>
        /// Item 5 of the respective register array.
        /// </summary>
        ROM_UUID_4 = 0x07,

        /// <summary>
        /// Item 6 of the respective register array.
        /// </summary>
        ROM_UUID_5 = 0x08,

        /// <summary>
        /// Item 7 of the respective register array.
        /// </summary>
        ROM_UUID_6 = 0x09,

        /// <summary>
        /// Item 8 of the respective register array.
        /// </summary>
        ROM_UUID_7 = 0x0A,

        /// <summary>
        /// Item 9 of the respective register array.
        /// </summary>
        ROM_UUID_8 = 0x0B,

        /// <summary>
        /// Item 10 of the respective register array.
        /// </summary>
        ROM_UUID_9 = 0x0C,

        /// <summary>
        /// Item 11 of the respective register array.
        /// </summary>
        ROM_UUID_10 = 0x0D,

        /// <summary>
        /// Item 12 of the respective register array.
        /// </summary>
        ROM_UUID_11 = 0x0E,

        /// <summary>
        /// System code.
        /// </summary>
        ROM_SystemCode = 0x0F,

        /// <summary>
        /// Expander number.
        /// </summary>
        ROM_ExpanderNumber = 0x10,

        /// <summary>
        /// Device number.
        /// </summary>
        ROM_DeviceNumber = 0x11,

        /// <summary>
        /// Device link index.
        /// </summary>
        ROM_DeviceLinkIndex = 0x12,

        /// <summary>
        /// Current channel A in use.
        /// </summary>
        ROM_RadioCurrentChannelA = 0x13,

        /// <summary>
        /// Current channel B in use.
        /// </summary>
        ROM_RadioCurrentChannelB = 0x14,

        /// <summary>
        /// Supervision time duty cycle.
        /// </summary>
        ROM_SupervisionDutyCycle = 0x15,

        // DEVICE CONFIGURATION
        /// <summary>
        /// Leds configuration flags.
        /// </summary>
        ROM_LedConfiguration = 0x16,

        /// <summary>
        /// Tamper configuration flags.
        /// </summary>
        ROM_TamperConfiguration = 0x17,

        /// <summary>
        /// Alarm configuration flags.
        /// </summary>
        ROM_AlarmConfiguration = 0x18,

        /// <summary>
        /// Output automatic shutdown period.
        /// </summary>
        ROM_AutomaticOutputShutdownPeriod = 0x19,

        /// <summary>
        /// Sniff period on Default life cycle.
        /// </summary>
        ROM_SniffPeriod_Default = 0x1A,

        /// <summary>
        /// Sniff period on Alarm life cycle.
        /// </summary>
        ROM_SniffPeriod_Alarm = 0x1B,

        /// <summary>
        /// Supervision time on Default life cycle.
        /// </summary>
        ROM_SupervisionTime_Default = 0x1C,

        /// <summary>
        /// Supervision time on Alarm life cycle.
        /// </summary>
        ROM_SupervisionTime_Alarm = 0x1D,

        /// <summary>
        /// Output Power level on Normal mode.
        /// </summary>
        ROM_OutputPower_Normal = 0x1E,

        /// <summary>
        /// Output Power level on Linking mode.
        /// </summary>
        ROM_OutputPower_Linking = 0x1F,

        /// <summary>
        /// Device subtype operating in operational mode.
        /// </summary>
        ROM_DeviceSubtype_Operational = 0x20,

        /// <summary>
        /// System channel A number.
        /// </summary>
        ROM_RadioSystemChannelA = 0x21,

        /// <summary>
        /// System channel B number.
        /// </summary>
        ROM_RadioSystemChannelB = 0x22,

        /// <summary>
        /// Backup channel C number.
        /// </summary>
        ROM_RadioBackupChannelC = 0x23,

        /// <summary>
        /// Backup channel D number.
        /// </summary>
        ROM_RadioBackupChannelD = 0x24,

        /// <summary>
        /// Backup channel E number.
        /// </summary>
        ROM_RadioBackupChannelE = 0x25,

        /// <summary>
        /// First device-specific parameter (for fire detectors, the optical channel).
        /// </summary>
        Parameter01 = 0x30,

        // DEVICE SETTINGS
        /// <summary>
        /// Protocol version, major byte.
        /// </summary>
        ROM_ProtocolversionMajor = 0x41,

        /// <summary>
        /// Protocol version, minor byte.
        /// </summary>
        ROM_ProtocolVersionMinor = 0x42,

        /// <summary>
        /// Protocol version, revision byte.
        /// </summary>
        ROM_ProtocolVersionRevision = 0x43,

        /// <summary>
        /// Firmware version, major byte.
        /// </summary>
        ROM_FirmwareVersionMajor = 0x44,

        /// <summary>
        /// Firmware version, minor byte.
        /// </summary>
        ROM_FirmwareVersionMinor = 0x45,

        /// <summary>
        /// Firmware version, revision byte.
        /// </summary>
        ROM_FirmwareVersionRevision = 0x46,

        /// <summary>
        /// Production week through the year.
        /// </summary>
        ROM_ProductionWeek = 0x47,

        /// <summary>
        /// Production year since 2000.
        /// </summary>
        ROM_ProductionYear = 0x48,

        /// <summary>
        /// Dictionary revision number.
        /// </summary>
        ROM_DictionaryRevision = 0x49,

        /// <summary>
        /// Configuration revision number.
        /// </summary>
        ROM_ConfigurationRevision = 0x4A,

        /// <summary>
        /// Customer code.
        /// </summary>
        ROM_CustomerCode = 0x4B,

        /// <summary>
        /// Radio frequency band.
        /// </summary>
        ROM_FrequencyBand = 0x4C,

        /// <summary>
        /// Carrier sense threshold.
        /// </summary>
        ROM_CarrierSenseThreshold = 0x4D,

        /// <summary>
        /// Digital input filter interval.
        /// </summary>
        ROM_DigitalInputFilterInterval = 0x4E,

        /// <summary>
        /// Digital input filter samples.
        /// </summary>
        ROM_DigitalInputFilterSamples = 0x4F,

        /// <summary>
        /// RSSI excellent threshold.
        /// </summary>
        ROM_RSSIThreshold_Excellent = 0x50,

        /// <summary>
        /// RSSI good threshold.
        /// </summary>
        ROM_RSSIThreshold_Good = 0x51,

        /// <summary>
        /// RSSI poor threshold.
        /// </summary>
        ROM_RSSIThreshold_Poor = 0x52,

        /// <summary>
        /// High 10 bits of threshold value for battery A and B with no load.
        /// </summary>
        ROM_BatteryThreshold_FullCharge_MSB = 0x53,

        /// <summary>
        /// Low 10 bits of threshold value for battery A and B with no load.
        /// </summary>
        ROM_BatteryThreshold_FullCharge_LSB = 0x54,

        /// <summary>
        /// High 10 bits of threshold value for battery A and B with no load.
        /// </summary>
        ROM_BatteryThreshold_Low_MSB = 0x55,

        /// <summary>
        /// Low 10 bits of threshold value for battery A and B with no load.
        /// </summary>
        ROM_BatteryThreshold_Low_LSB = 0x56,

        /// <summary>
        /// High 10 bits of threshold value for battery A and B with no load.
        /// </summary>
        ROM_BatteryThreshold_Fault_MSB = 0x57,

        /// <summary>
        /// Low 10 bits of threshold value for battery A and B with no load.
        /// </summary>
        ROM_BatteryThreshold_Fault_LSB = 0x58,

        /// <summary>
        /// High 10 bits of threshold value for battery A and B with no load.
        /// </summary>
        ROM_BatteryThreshold_Missing_MSB = 0x59,

        /// <summary>
        /// Low 10 bits of threshold value for battery A and B with no load.
        /// </summary>
        ROM_BatteryThreshold_Missing_LSB = 0x5A,

        /// <summary>
        /// High 10 bits of voltage drop threshold for battery A and B. 
        /// </summary>
        ROM_BatteryThreshold_Load_Drop_MSB = 0x5B,

        /// <summary>
        /// Low 10 bits of voltage drop threshold for battery A and B.
        /// </summary>
        ROM_BatteryThreshold_Load_Drop_LSB = 0x5C,

        /// <summary>
        /// High 10 bits of threshold value for battery A and B with load.
        /// </summary>
        ROM_BatteryThreshold_Load_FullCharge_MSB = 0x5D,

        /// <summary>
        /// Low 10 bits of threshold value for battery A and B with load.
        /// </summary>
        ROM_BatteryThreshold_Load_FullCharge_LSB = 0x5E,

        /// <summary>
        /// High 10 bits of threshold value for battery A and B with load.
        /// </summary>
        ROM_BatteryThreshold_Load_Low_MSB = 0x5F,

        /// <summary>
        /// Low 10 bits of threshold value for battery A and B with load.
        /// </summary>
        ROM_BatteryThreshold_Load_Low_LSB = 0x60,

        /// <summary>
        /// High 10 bits of threshold value for battery A and B with load.
        /// </summary>
        ROM_BatteryThreshold_Load_Fault_MSB = 0x61,

        /// <summary>
        /// Low 10 bits of threshold value for battery A and B with load.
        /// </summary>
        ROM_BatteryThreshold_Load_Fault_LSB = 0x62,

        /// <summary>
        /// High 10 bits of threshold value for battery A and B with load.
        /// </summary>
        ROM_BatteryThreshold_Load_Missing_MSB = 0x63,

        /// <summary>
        /// Low 10 bits of threshold value for battery A and B with load.
        /// </summary>
        ROM_BatteryThreshold_Load_Missing_LSB = 0x64,

        /// <summary>
        /// Time from battery reset that battery is considered 'Active'.
        /// </summary>
        ROM_BatteryA_ActivePeriod = 0x65,

        /// <summary>
        /// Time from battery reset that battery is considered 'Active'.
        /// </summary>
        ROM_BatteryB_ActivePeriod = 0x66,

        /// <summary>
        /// Time after which battery measurement repeats with load considered.
        /// </summary>
        ROM_Battery_Load_CheckPeriod = 0x67,

        /// <summary>
        /// Jamming threshold.
        /// </summary>
        ROM_JammingThreshold = 0x68,

        /// <summary>
        /// Jamming detection duration.
        /// </summary>
        ROM_JammingDuration = 0x69,

        // IDC SPECIFICS - CHILD DEVICES
        /// <summary>
        /// Device status flags.
        /// </summary>
        RAM_StatusFlags = 0x81,

        /// <summary>
        /// Alarm flags.
        /// </summary>
        RAM_AlarmFlags = 0x82,

        /// <summary>
        /// Fault flags.
        /// </summary>
        RAM_FaultFlags = 0x83,

        /// <summary>
        /// Tamper flags.
        /// </summary>
        RAM_TamperFlags = 0x84,

        /// <summary>
        /// Batteries flags.
        /// </summary>
        RAM_BatteriesFlags = 0x85,

        /// <summary>
        /// Battery A voltage.
        /// </summary>
        RAM_BatteryAVoltage = 0x86,

        /// <summary>
        /// Battery B voltage.
        /// </summary>
        RAM_BatteryBVoltage = 0x87,

        /// <summary>
        /// Analog value standardized.
        /// </summary>
        RAM_AnalogStandardValue = 0x88,

        /// <summary>
        /// RSSI value.
        /// </summary>
        RAM_RSSIValue = 0x89,

        /// <summary>
        /// LQI value.
        /// </summary>
        RAM_LQIValue = 0x8A,

        /// <summary>
        /// Clock value since last TX/RX counter Low byte.
        /// </summary>
        RAM_ClockValueLSB = 0x8B,

        /// <summary>
        /// Last TX/RX counter and next expected TX/RX counter.
        /// </summary>
        RAM_LastNextTransmissionCounter = 0x8C,

        /// <summary>
        /// RF Frequency offset.
        /// </summary>
        RAM_FrequencyOffset = 0x8D,

        /// <summary>
        /// MCU temperature.
        /// </summary>
        RAM_MCUTemperature = 0x8E,

        /// <summary>
        /// Power status flags.
        /// </summary>
        RAM_PowerStatus = 0x8F,

        /// <summary>
        /// Led status flags.
        /// </summary>
        RAM_LedStatus = 0x90,

        // IDC SPECIFICS - NETWORK DEVICES
        /// <summary>
        /// System code with Unpaired flag and Invalid data flag.
        /// </summary>
        RAM_SystemCode = 0xC0,

        /// <summary>
        /// Expander number.
        /// </summary>
        RAM_ExpanderNumber = 0xC1,

        /// <summary>
        /// Device number.
        /// </summary>
        RAM_DeviceNumber = 0xC2,

        /// <summary>
        /// Device link index.
        /// </summary>
        RAM_DeviceLinkIndex = 0xC3,

        /// <summary>
        /// Radio transmission channel A.
        /// </summary>
        RAM_RadioChannelA = 0xC4,

        /// <summary>
        /// Radio transmission channel B.
        /// </summary>
        RAM_RadioChannelB = 0xC5,

        /// <summary>
        /// Supervision duty cycle.
        /// </summary>
        RAM_SupervisionDutyCycle = 0xC6,
    }
}
