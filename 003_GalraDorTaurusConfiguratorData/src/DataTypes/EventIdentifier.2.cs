/*
 * Sixteen-bit codes for the events the system logs. Each grouped code is built from an EventType
 * byte in the high half and the matching EventSubtype_* byte in the low half, so code = type × 256
 * + subtype. For example, ExpanderFault_LinkFault takes ExpanderFault (0x03) and subtype LinkFault
 * (0x11), giving 3 × 256 + 17 = 785. To split a code back apart, use value >> 8 for the type and
 * value & 0xFF for the subtype. Every group below begins with its own None member at subtype 0.
 * The _Reserved subtypes at 0xFF have no code here.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
	/// <summary>
	/// Iscanet Event Identifier .
	/// </summary>
	public enum EventIdentifier : ushort
	{
		/// <summary>
		/// Zero code, the all-clear value outside the numbered groups.
		/// </summary>
		None_00 = 0x00,

		/// <summary>
		/// Group 0x01, child device alarms: the low bytes 0x00 to 0x03 equal the
		/// EventSubtype_ChildDeviceAlarm members with the same names.
		/// </summary>
		ChildDeviceAlarm_None = 0x0100, // 256
		ChildDeviceAlarm_FireAlarmWithoutAnalogValue = 0x0101, // 257
		ChildDeviceAlarm_FireAlarmWithAnalogValue = 0x0102, // 258
		ChildDeviceAlarm_FireAlarmTest = 0x0103, // 259

		/// <summary>
		/// Group 0x02, child device faults: the low bytes run 0x00 to 0x23 with no gaps and match
		/// EventSubtype_ChildDeviceFault member for member. 0x207 below is written without its
		/// leading zero and equals 0x0207, which is 519.
		/// </summary>
		ChildDeviceFault_None = 0x0200, // 512
		ChildDeviceFault_Fault = 0x0201, // 513
		ChildDeviceFault_GeneralFault = 0x0202, // 514
		ChildDeviceFault_BatteryFault = 0x0203, // 515
		ChildDeviceFault_BatteryALow = 0x0204, // 516
		ChildDeviceFault_BatteryAFault = 0x0205, // 517
		ChildDeviceFault_BatteryBLow = 0x0206, // 518
		ChildDeviceFault_BatteryBFault = 0x207, // 519
		ChildDeviceFault_ExternalPowerSupplyFault = 0x0208, // 520
		ChildDeviceFault_LinkFault = 0x0209, // 521 -> Evento Bloccante.
		ChildDeviceFault_Contamination = 0x020A, // 522
		ChildDeviceFault_InputShortCircuit = 0x020B, // 523
		ChildDeviceFault_InputOpenCircuit = 0x020C, // 524
		ChildDeviceFault_OutputShortCircuit = 0x020D, // 525
		ChildDeviceFault_OutputOpenCircuit = 0x020E, // 526
		ChildDeviceFault_RelayShortCircuit = 0x020F, // 527
		ChildDeviceFault_RelayOpenCircuit = 0x0210, // 528
		ChildDeviceFault_OutputActivationCommandFault = 0x0211, // 529
		ChildDeviceFault_OutputActivationFeedbackFault = 0x0212, // 530
		/// <summary>
		/// There is one poor-link-quality warning per channel, A to E, in consecutive codes 0x0213
		/// to 0x0217, so the channel index is code − 0x0213.
		/// </summary>
		ChildDeviceFault_Warning_LinkQualityPoor_ChannelA = 0x0213, // 531
		ChildDeviceFault_Warning_LinkQualityPoor_ChannelB = 0x0214, // 532
		ChildDeviceFault_Warning_LinkQualityPoor_ChannelC = 0x0215, // 533
		ChildDeviceFault_Warning_LinkQualityPoor_ChannelD = 0x0216, // 534
		ChildDeviceFault_Warning_LinkQualityPoor_ChannelE = 0x0217, // 535

		/// <summary>
		/// Smart evacuation light faults stay in the child device fault group, as subtypes 0x18 to
		/// 0x20.
		/// </summary>
		ChildDeviceFault_SmartEvacuationLight_EmergencyMode = 0x0218, // 536
		ChildDeviceFault_SmartEvacuationLight_ControlGearFault = 0x0219, // 537
		ChildDeviceFault_SmartEvacuationLight_FuntionTest_BatteryFault = 0x021A, // 538
		ChildDeviceFault_SmartEvacuationLight_DurationTest_BatteryFault = 0x021B, // 539
		ChildDeviceFault_SmartEvacuationLight_Test_LedFault = 0x021C, // 540
		ChildDeviceFault_SmartEvacuationLight_TestFunction = 0x021D, // 541
		ChildDeviceFault_SmartEvacuationLight_TestDuration = 0x021E, // 542
		ChildDeviceFault_SmartEvacuationLight_ChargingActive = 0x021F, // 543
		ChildDeviceFault_SmartEvacuationLight_ChargingFault = 0x0220, // 544

		/// <summary>
		/// Subtypes 0x21 to 0x23 close the child device fault group; its highest code is 0x0223,
		/// which is 547.
		/// </summary>
		ChildDeviceFault_SubstitutionAttempt = 0x0221, // 545
		ChildDeviceFault_MagnetFault = 0x0222, // 546
		ChildDeviceFault_RemoteSwitchFault = 0x0223, // 547

		/// <summary>
		/// Group 0x03, expander faults: the low bytes run 0x00 to 0x1D and match
		/// EventSubtype_ExpanderFault.
		/// </summary>
		ExpanderFault_None = 0x0300, // 768
		ExpanderFault_HardwareDisconnected = 0x0301, // 769
		ExpanderFault_MainPowerFailure = 0x0302, // 770
		ExpanderFault_BatteryDisconnected = 0x0303, // 771
		ExpanderFault_BatteryHighImpedance = 0x0304, // 772
		ExpanderFault_BatteryChargerFault = 0x0305, // 773
		ExpanderFault_EarthFault = 0x0306, // 774
		/// <summary>
		/// Jamming codes cover network channels A to E (low bytes 0x07 to 0x0B) and then field
		/// channels A to E (0x0C to 0x10). Each set is five consecutive values in channel order.
		/// </summary>
		ExpanderFault_Jamming_NetworkChannelA = 0x0307, // 775
		ExpanderFault_Jamming_NetworkChannelB = 0x0308, // 776
		ExpanderFault_Jamming_NetworkChannelC = 0x0309, // 777
		ExpanderFault_Jamming_NetworkChannelD = 0x030A, // 778
		ExpanderFault_Jamming_NetworkChannelE = 0x030B, // 779
		ExpanderFault_Jamming_FieldChannelA = 0x030C, // 780
		ExpanderFault_Jamming_FieldChannelB = 0x030D, // 781
		ExpanderFault_Jamming_FieldChannelC = 0x030E, // 782
		ExpanderFault_Jamming_FieldChannelD = 0x030F, // 783
		ExpanderFault_Jamming_FieldChannelE = 0x0310, // 784
		ExpanderFault_LinkFault = 0x0311, // 785 -> Evento bloccante importante.
		/// <summary>
		/// These are the expander's per-channel link warnings, A to E, at low bytes 0x12 to 0x16.
		/// </summary>
		ExpanderFault_Warning_LinkQualityPoor_ChannelA = 0x0312, // 786
		ExpanderFault_Warning_LinkQualityPoor_ChannelB = 0x0313, // 787
		ExpanderFault_Warning_LinkQualityPoor_ChannelC = 0x0314, // 788
		ExpanderFault_Warning_LinkQualityPoor_ChannelD = 0x0315, // 789
		ExpanderFault_Warning_LinkQualityPoor_ChannelE = 0x0316, // 790

		ExpanderFault_EvmeriaFault = 0x0317, // 791
		ExpanderFault_BridgeFault = 0x0318, // 792

		ExpanderFault_SubstitutionAttempt = 0x0319, // 793 -> Evento bloccante importante.
		ExpanderFault_FieldTransceiverError = 0x031A, // 794
		ExpanderFault_NetworkTransceiverError = 0x031B, // 795
		ExpanderFault_FatalFault = 0x031C, // 796
		ExpanderFault_SerialCommunicationFault = 0x031D, // 797

		/// <summary>
		/// Group 0x04, tamper: the low bytes run 0x00 to 0x08 and match EventSubtype_Tamper.
		/// </summary>
		Tamper_None = 0x0400, // 1024
		Tamper_ChildDeviceWallTamper = 0x0401, // 1025
		Tamper_ChildDeviceIntrusionTamper = 0x0402, // 1026
		Tamper_ExpanderWallTamper = 0x0403, // 1027
		Tamper_ExpanderIntrusionTamper = 0x0404, // 1028
		Tamper_ChildDeviceSubstituted = 0x0405, // 1029 -> Evento bloccante.
		Tamper_ExpanderSubstituted = 0x0406, // 1030 -> Evento bloccante.
		Tamper_ChildDeviceNotAuthorized = 0x0407, // 1031
		Tamper_ExpanderNotAuthorized = 0x0408, // 1032

		/// <summary>
		/// Group 0x05, commissioning: the low bytes run 0x00 to 0x0A, giving codes 1280 to 1290.
		/// </summary>
		Commissioning_None = 0x0500, // 1280
		Commissioning_CommissioningModeEntered = 0x0501, // 1281
		Commissioning_ExpanderAddedOrProgrammed = 0x0502, // 1282
		Commissioning_ChildDeviceAddedOrProgrammed = 0x0503, // 1283
		Commissioning_ExpanderSettingsModified = 0x0504, // 1284
		Commissioning_ChildDeviceSettingsModified = 0x0505, // 1285
		Commissioning_ExpanderRemoved = 0x0506, // 1286
		Commissioning_ChildDeviceRemoved = 0x0507, // 1287
		Commissioning_DateTimeModified = 0x0508, // 1288
		Commissioning_AdvancedAnalysisModeEntered = 0x0509, // 1289
		Commissioning_EventLogCleared = 0x050A, // 1290

		/// <summary>
		/// Group 0x06, lifecycle: the low bytes run 0x00 to 0x1D, giving codes 1536 to 1565.
		/// </summary>
		Lifecycle_None = 0x0600, // 1536
		Lifecycle_ExpanderPowerOn = 0x0601, // 1537
		Lifecycle_ExpanderOnline = 0x0602, // 1538
		Lifecycle_ExpanderPartiallyOnline = 0x0603, // 1539
		Lifecycle_ExpanderOffline = 0x0604, // 1540 -> Evento bloccante.
		Lifecycle_ExpanderReset = 0x0605, // 1541
		Lifecycle_ChildDevicePowerOn = 0x0606, // 1542
		Lifecycle_ChildDeviceReset = 0x0607, // 1543
		Lifecycle_PrimaryNetworkChannelModified = 0x0608, // 1544
		Lifecycle_SecondaryNetworkChannelModified = 0x0609, // 1545
		Lifecycle_PrimaryFieldChannelModified = 0x060A, // 1546
		Lifecycle_SecondaryFieldChannelModified = 0x060B, // 1547
		Lifecycle_DaylightSavingModeEntered = 0x060C, // 1548
		Lifecycle_LinkQualityChanged = 0x060D, // 1549
		/// <summary>
		/// These four LED states take consecutive low bytes, 0x0E to 0x11.
		/// </summary>
		Lifecycle_LedRedOn = 0x060E, // 1550
		Lifecycle_LedAmberOn = 0x060F, // 1551
		Lifecycle_LedGreenOn = 0x0610, // 1552
		Lifecycle_LedOff = 0x0611, // 1553
		Lifecycle_TestMode = 0x0612, // 1554
		Lifecycle_GeneralEventsHandler = 0x0613, // 1555
		Lifecycle_TestRunning = 0x0614, // 1556
		Lifecycle_TestNotExecuted = 0x0615, // 1557
		Lifecycle_TestRescheduled = 0x0616, // 1558
		Lifecycle_ExpanderPowerOnCausedByWatchdog = 0x0617, // 1559
		/// <summary>
		/// Redundancy states fill the end of the lifecycle group, at low bytes 0x18 to 0x1D.
		/// </summary>
		Lifecycle_RedundancyInactive_MasterControllingUnit = 0x0618, // 1560
		Lifecycle_RedundancyInactive_MasterInoffensive = 0x0619, // 1561
		Lifecycle_RedundancyInactive_SlaveControllingUnit = 0x061A, // 1562
		Lifecycle_RedundancyInactive_SlaveInoffensive = 0x061B, // 1563
		Lifecycle_RedundancyAlignmentRequired = 0x061C, // 1564
		Lifecycle_RedundancyAligned = 0x061D, // 1565

		/// <summary>
		/// Group 0x07, output events: the low bytes run 0x00 to 0x03.
		/// </summary>
		Output_None = 0x0700, // 1792
		Output_OutputGroupActivation = 0x0701, // 1793
		Output_ChildDeviceActivation = 0x0702, // 1794
		Output_DoorReleased = 0x0703, // 1795

		/// <summary>
		/// Group 0x08, debug events: the low bytes run 0x00 to 0x06.
		/// </summary>
		Debug_None = 0x0800, // 2048
		Debug_ExpanderWatchdogReset = 0x0801, // 2049
		Debug_ChildDeviceWatchdogReset = 0x0802, // 2050
		Debug_ChildDeviceClockCompensationReset = 0x0803, // 2051 -> Evento bloccante.
		Debug_ChildDeviceOutputSynchronization = 0x0804, // 2052
		Debug_OutputActivatedWithDelay = 0x0805, // 2053
		Debug_LoopInterfaceCommunicationError = 0x0806, // 2054

		/// <summary>
		/// Group 0x09, cloud events, is the highest numbered group; its low bytes run 0x00 to 0x02.
		/// </summary>
		SmartEvacuationLight_Cloud_None = 0x0900, // 2304
		SmartEvacuationLight_Cloud_ConnectionLost = 0x0901, // 2305
		SmartEvacuationLight_Cloud_ConfigurationFault = 0x0902, // 2306

		/// <summary>
		/// 0xFFFF is 65535, the largest ushort. No EventType member has high byte 0xFF, so the
		/// type-and-subtype scheme never yields this code.
		/// </summary>
		None_FF = 0xFFFF
	}
}
