/*
 * Lists every device event as one 16-bit code whose high byte is an EventType value and whose low
 * byte is the matching EventSubtype_ value, so each block of 256 codes belongs to one event type.
 * For example, ChildDeviceFault_LinkFault is 0x0209: EventType.ChildDeviceFault is 0x02 and
 * EventSubtype_ChildDeviceFault.LinkFault is 0x09, so 0x02 shifted left eight bits and ORed with
 * 0x09 gives 0x0209. Each member name is the EventType name, an underscore and the subtype name.
 * Keep the three enums in step, because a subtype added without its code here leaves that combined
 * value unnamed.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
    public enum EventIdentifier : ushort
    {
        /// <summary>
        /// Zero is the default of any EventIdentifier field. It pairs EventType._Reserved1 with a
        /// None subtype, so it carries no event.
        /// </summary>
        None_00 = 0x0000,
        /// <summary>
        /// Each block opens with a _None code whose low byte is 0x00, matching the None member of
        /// that block's subtype enum. The subtypes' _Reserved value 0xFF has no code here, so
        /// combining it with a type, as in 0x01FF, gives a value that casts without error but is
        /// not a defined member.
        /// </summary>
        ChildDeviceAlarm_None = 0x0100,
        ChildDeviceAlarm_FireAlarmWithoutAnalogValue = 0x0101,
        ChildDeviceAlarm_FireAlarmWithAnalogValue = 0x0102,
        ChildDeviceAlarm_FireAlarmTest = 0x0103,
        ChildDeviceFault_None = 0x0200,
        ChildDeviceFault_Fault = 0x0201,
        ChildDeviceFault_GeneralFault = 0x0202,
        ChildDeviceFault_BatteryFault = 0x0203,
        ChildDeviceFault_BatteryALow = 0x0204,
        ChildDeviceFault_BatteryAFault = 0x0205,
        ChildDeviceFault_BatteryBLow = 0x0206,
        ChildDeviceFault_BatteryBFault = 0x0207,
        ChildDeviceFault_ExternalPowerSupplyFault = 0x0208,
        ChildDeviceFault_LinkFault = 0x0209,
        ChildDeviceFault_Contamination = 0x020A,
        ChildDeviceFault_InputShortCircuit = 0x020B,
        ChildDeviceFault_InputOpenCircuit = 0x020C,
        ChildDeviceFault_OutputShortCircuit = 0x020D,
        ChildDeviceFault_OutputOpenCircuit = 0x020E,
        ChildDeviceFault_RelayShortCircuit = 0x020F,
        ChildDeviceFault_RelayOpenCircuit = 0x0210,
        ChildDeviceFault_OutputActivationCommandFault = 0x0211,
        ChildDeviceFault_OutputActivationFeedbackFault = 0x0212,
        /// <summary>
        /// Link-quality warnings for channels A to E take the consecutive codes 0x0213 to 0x0217.
        /// The code for a channel is the channel A code plus the channel's position, so channel C
        /// is 0x0213 + 2 = 0x0215.
        /// </summary>
        ChildDeviceFault_Warning_LinkQualityPoor_ChannelA = 0x0213,
        ChildDeviceFault_Warning_LinkQualityPoor_ChannelB = 0x0214,
        ChildDeviceFault_Warning_LinkQualityPoor_ChannelC = 0x0215,
        ChildDeviceFault_Warning_LinkQualityPoor_ChannelD = 0x0216,
        ChildDeviceFault_Warning_LinkQualityPoor_ChannelE = 0x0217,
        ChildDeviceFault_SmartEvacuationLight_EmergencyMode = 0x0218,
        ChildDeviceFault_SmartEvacuationLight_ControlGearFault = 0x0219,
        /// <summary>
        /// FuntionTest is spelled the same way in EventSubtype_ChildDeviceFault, so a rename must
        /// change both for the names to keep matching.
        /// </summary>
        ChildDeviceFault_SmartEvacuationLight_FuntionTest_BatteryFault = 0x021A,
        ChildDeviceFault_SmartEvacuationLight_DurationTest_BatteryFault = 0x021B,
        ChildDeviceFault_SmartEvacuationLight_Test_LedFault = 0x021C,
        ChildDeviceFault_SmartEvacuationLight_TestFunction = 0x021D,
        ChildDeviceFault_SmartEvacuationLight_TestDuration = 0x021E,
        ChildDeviceFault_SmartEvacuationLight_ChargingActive = 0x021F,
        ChildDeviceFault_SmartEvacuationLight_ChargingFault = 0x0220,
        ChildDeviceFault_SubstitutionAttempt = 0x0221,
        ExpanderFault_None = 0x0300,
        ExpanderFault_HardwareDisconnected = 0x0301,
        ExpanderFault_MainPowerFailure = 0x0302,
        ExpanderFault_BatteryDisconnected = 0x0303,
        ExpanderFault_BatteryHighImpedance = 0x0304,
        ExpanderFault_BatteryChargerFault = 0x0305,
        ExpanderFault_EarthFault = 0x0306,
        /// <summary>
        /// Jamming codes run network channels A to E at 0x0307 to 0x030B, with field channels A to
        /// E straight after at 0x030C to 0x0310. The expander link-quality run below starts at low
        /// byte 0x12, not 0x13 as in the child-device block, so channel offsets cannot be shared
        /// between the two blocks.
        /// </summary>
        ExpanderFault_Jamming_NetworkChannelA = 0x0307,
        ExpanderFault_Jamming_NetworkChannelB = 0x0308,
        ExpanderFault_Jamming_NetworkChannelC = 0x0309,
        ExpanderFault_Jamming_NetworkChannelD = 0x030A,
        ExpanderFault_Jamming_NetworkChannelE = 0x030B,
        ExpanderFault_Jamming_FieldChannelA = 0x030C,
        ExpanderFault_Jamming_FieldChannelB = 0x030D,
        ExpanderFault_Jamming_FieldChannelC = 0x030E,
        ExpanderFault_Jamming_FieldChannelD = 0x030F,
        ExpanderFault_Jamming_FieldChannelE = 0x0310,
        ExpanderFault_LinkFault = 0x0311,
        ExpanderFault_Warning_LinkQualityPoor_ChannelA = 0x0312,
        ExpanderFault_Warning_LinkQualityPoor_ChannelB = 0x0313,
        ExpanderFault_Warning_LinkQualityPoor_ChannelC = 0x0314,
        ExpanderFault_Warning_LinkQualityPoor_ChannelD = 0x0315,
        ExpanderFault_Warning_LinkQualityPoor_ChannelE = 0x0316,
        ExpanderFault_EvmeriaFault = 0x0317,
        ExpanderFault_BridgeFault = 0x0318,
        ExpanderFault_SubstitutionAttempt = 0x0319,
        ExpanderFault_FieldTransceiverError = 0x031A,
        ExpanderFault_NetworkTransceiverError = 0x031B,
        Tamper_None = 0x0400,
        Tamper_ChildDeviceWallTamper = 0x0401,
        Tamper_ChildDeviceIntrusionTamper = 0x0402,
        Tamper_ExpanderWallTamper = 0x0403,
        Tamper_ExpanderIntrusionTamper = 0x0404,
        Tamper_ChildDeviceSubstituted = 0x0405,
        Tamper_ExpanderSubstituted = 0x0406,
        Tamper_ChildDeviceNotAuthorized = 0x0407,
        Tamper_ExpanderNotAuthorized = 0x0408,
        Commissioning_None = 0x0500,
        Commissioning_CommissioningModeEntered = 0x0501,
        Commissioning_ExpanderAddedOrProgrammed = 0x0502,
        Commissioning_ChildDeviceAddedOrProgrammed = 0x0503,
        Commissioning_ExpanderSettingsModified = 0x0504,
        Commissioning_ChildDeviceSettingsModified = 0x0505,
        Commissioning_ExpanderRemoved = 0x0506,
        Commissioning_ChildDeviceRemoved = 0x0507,
        Commissioning_DateTimeModified = 0x0508,
        Commissioning_AdvancedAnalysisModeEntered = 0x0509,
        Commissioning_EventLogCleared = 0x050A,
        Lifecycle_None = 0x0600,
        Lifecycle_ExpanderPowerOn = 0x0601,
        Lifecycle_ExpanderOnline = 0x0602,
        Lifecycle_ExpanderPartiallyOnline = 0x0603,
        Lifecycle_ExpanderOffline = 0x0604,
        Lifecycle_ExpanderReset = 0x0605,
        Lifecycle_ChildDevicePowerOn = 0x0606,
        Lifecycle_ChildDeviceReset = 0x0607,
        Lifecycle_PrimaryNetworkChannelModified = 0x0608,
        Lifecycle_SecondaryNetworkChannelModified = 0x0609,
        Lifecycle_PrimaryFieldChannelModified = 0x060A,
        Lifecycle_SecondaryFieldChannelModified = 0x060B,
        Lifecycle_DaylightSavingModeEntered = 0x060C,
        Lifecycle_LinkQualityChanged = 0x060D,
        Lifecycle_LedRedOn = 0x060E,
        Lifecycle_LedAmberOn = 0x060F,
        Lifecycle_LedGreenOn = 0x0610,
        Lifecycle_LedOff = 0x0611,
        Lifecycle_TestMode = 0x0612,
        Lifecycle_GeneralEventsHandler = 0x0613,
        Lifecycle_TestRunning = 0x0614,
        Lifecycle_TestNotExecuted = 0x0615,
        Lifecycle_TestRescheduled = 0x0616,
        /// <summary>
        /// The lifecycle block runs from 0x0601 to 0x0617 with no gaps.
        /// </summary>
        Lifecycle_ExpanderPowerOnCausedByWatchdog = 0x0617,
        Output_None = 0x0700,
        Output_OutputGroupActivation = 0x0701,
        Output_ChildDeviceActivation = 0x0702,
        Debug_None = 0x0800,
        Debug_ExpanderWatchdogReset = 0x0801,
        Debug_ChildDeviceWatchdogReset = 0x0802,
        Debug_ChildDeviceClockCompensationReset = 0x0803,
        Debug_ChildDeviceOutputSynchronization = 0x0804,
        Debug_OutputActivatedWithDelay = 0x0805,
        Debug_LoopInterfaceCommunicationError = 0x0806,
        SmartEvacuationLight_Cloud_None = 0x0900,
        SmartEvacuationLight_Cloud_ConnectionLost = 0x0901,
        SmartEvacuationLight_Cloud_ConfigurationFault = 0x0902,
        /// <summary>
        /// None_FF is the all-ones 16-bit value. Its high byte 0xFF matches no EventType member,
        /// whose highest is _Reserved2 at 0x7F, so it does not split into a type and subtype pair.
        /// </summary>
        None_FF = 0xFFFF,
    }
}
