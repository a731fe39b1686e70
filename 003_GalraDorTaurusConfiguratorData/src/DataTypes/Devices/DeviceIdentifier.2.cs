/*
 * Gives each device model one number that packs its DeviceType in bits 16–23 and its subtype in
 * bits 0–7, so FireDetector_Optical, 0x03_00_01, is DeviceType.FireDetector (0x03) with
 * DeviceSubtype_FireDetector.Optical (0x01). Bits 8–15 belong to neither enum and differ between
 * entries of the same type, so an identifier cannot be rebuilt from type and subtype alone. Bits
 * 24–31 are set only on the two white wall sounder entries, which need more than 24 bits and so
 * need the uint base. Each type has an _Unknown entry with subtype zero, and the closing block
 * only adds names for values already listed.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes.Devices
{
    /// <summary>
    /// Represents a device type and device subtype combination and its numeric representation.
    /// </summary>
    public enum DeviceIdentifier : uint
    {
        // None
        None_00 = 0x00_00_00,

        // NetworkDevice
        NetworkDevice_Unknown = 0x01_00_00,
        /// <summary>
        /// Low bytes 0x01 to 0x0E match DeviceSubtype_NetworkDevice one for one, e.g. ExpanderMark2
        /// is 0x0E in both.
        /// </summary>
        NetworkDevice_ConventionalExpander = 0x01_00_01,
        NetworkDevice_Expander = 0x01_00_02,
        NetworkDevice_VegaTranslator = 0x01_00_03,
        NetworkDevice_EvmeriaTranslator_Lite = 0x01_00_04,
        NetworkDevice_EvmeriaTranslator = 0x01_00_05,
        NetworkDevice_EvacuationHub_Vega = 0x01_00_06,
        NetworkDevice_EvacuationHub_Evmeria = 0x01_00_07,
        NetworkDevice_EvmeriaExpander = 0x01_00_08,
        NetworkDevice_EvacuationExpander_Vega = 0x01_00_09,
        NetworkDevice_EvacuationExpander_Evmeria = 0x01_00_0A,
        NetworkDevice_ZenneNo = 0x01_00_0B,
        NetworkDevice_BasicCoordinator = 0x01_00_0C,
        NetworkDevice_VegaTranslatorMark2 = 0x01_00_0D,
        NetworkDevice_ExpanderMark2 = 0x01_00_0E,
        /// <summary>
        /// DeviceSubtype_NetworkDevice has no member for 0x0F, so casting this entry's low byte to
        /// that enum gives an unnamed value whose ToString is "15".
        /// </summary>
        NetworkDevice_VegaProximityDetector = 0x01_00_0F,

        // SystemDevice
        SystemDevice_Unknown = 0x02_00_00,
        SystemDevice_Dongle = 0x02_00_01,
        SystemDevice_SurveyNetworkDevice = 0x02_00_02,
        SystemDevice_SurveyChildDevice = 0x02_00_03,
        SystemDevice_SurveyNetworkDevice_Evmeria = 0x02_00_04,
        SystemDevice_SurveyChildDevice_Evmeria = 0x02_00_05,

        // FireDetector
        FireDetector_Unknown = 0x03_00_00,
        FireDetector_Optical = 0x03_00_01,
        FireDetector_Thermal_Link = 0x03_00_02,
        FireDetector_MultiCriteria = 0x03_00_03,
        FireDetector_MultiCriteriaWithCO = 0x03_00_04,
        /// <summary>
        /// Middle byte 0x02 starts here, so Thermal_RoR is 0x03_02_05, not 0x03_00_05; its low byte
        /// still equals DeviceSubtype_FireDetector.Thermal_RoR.
        /// </summary>
        FireDetector_Thermal_RoR = 0x03_02_05,
        FireDetector_Thermal_Static = 0x03_02_06,
        FireDetector_Thermal_HT = 0x03_02_07,

        // CallPoint
        CallPoint_Unknown = 0x04_00_00,
        CallPoint_Default = 0x04_00_01,
        CallPoint_Weatherproof = 0x04_00_02,

        // InputModule
        InputModule_Unknown = 0x05_00_00,
        InputModule_Default = 0x05_00_01,
        /// <summary>
        /// Subtypes 0xFD and 0xFE equal DeviceSubtype_InputModule.KeySwitch and HushButton, both
        /// with middle byte 0x01.
        /// </summary>
        InputModule_KeySwitch = 0x05_01_FD,
        InputModule_HushButton = 0x05_01_FE,

        // AudioVisual_Synchronized
        AudioVisual_Synchronized_Unknown = 0x06_00_00,
        AudioVisual_Synchronized_WallSounderModule_Link = 0x06_00_01,
        AudioVisual_Synchronized_WallSounderModule_Sounder = 0x06_01_02,
        AudioVisual_Synchronized_WallSounderModule_SounderBeacon = 0x06_01_03,
        /// <summary>
        /// Same values as the two entries above plus 0x01 in the top byte, the value of
        /// DeviceVariant_AudioVisual_Synchronized_WallSounderModule.White; masking with 0xFFFFFF
        /// maps each back to the entry without it, e.g. 0x01_06_01_02 (17170690) to 0x06_01_02.
        /// </summary>
        AudioVisual_Synchronized_WallSounderModule_Sounder_White = 0x01_06_01_02,
        AudioVisual_Synchronized_WallSounderModule_SounderBeacon_White = 0x01_06_01_03,
        AudioVisual_Synchronized_Beacon = 0x06_00_04,
        AudioVisual_Synchronized_BaseSounder = 0x06_00_05,
        AudioVisual_Synchronized_BaseSounderBeacon_Red = 0x06_00_06,
        AudioVisual_Synchronized_BaseSounderBeacon_White = 0x06_00_07,

        // AudioVisual_NonSynchronized
        AudioVisual_NonSynchronized_Unknown = 0x07_00_00,

        // OutputModule
        OutputModule_Unknown = 0x08_00_00,
        /// <summary>
        /// Out24V, RemoteIndicator and DoorHolder carry middle byte 0x01 and Out220V 0x00; low
        /// bytes follow DeviceSubtype_OutputModule.
        /// </summary>
        OutputModule_Out24V = 0x08_01_01,
        OutputModule_Out220V = 0x08_00_02,
        OutputModule_RemoteIndicator = 0x08_01_03,
        OutputModule_DoorHolder = 0x08_01_04,

        // DoorHolder
        DoorHolder_Unknown = 0x09_00_00,

        // FireDetector_AudioVisual
        FireDetector_AudioVisual_Unknown = 0x0A_00_00,
        /// <summary>
        /// Type 0x0A repeats the FireDetector block entry for entry, thermal middle bytes included,
        /// so matching pairs such as 0x03_00_01 and 0x0A_00_01 differ only in the type byte.
        /// </summary>
        FireDetector_AudioVisual_Optical = 0x0A_00_01,
        FireDetector_AudioVisual_Thermal_Link = 0x0A_00_02,
        FireDetector_AudioVisual_MultiCriteria = 0x0A_00_03,
        FireDetector_AudioVisual_MultiCriteriaWithCO = 0x0A_00_04,
        FireDetector_AudioVisual_Thermal_RoR = 0x0A_02_05,
        FireDetector_AudioVisual_Thermal_Static = 0x0A_02_06,
        FireDetector_AudioVisual_Thermal_HT = 0x0A_02_07,

        // InputOutputModule
        InputOutputModule_Unknown = 0x0B_00_00,
        InputOutputModule_Default = 0x0B_00_01,

        // SmartEvacuationLight_Synchronized
        SmartEvacuationLight_Synchronized_Unknown = 0x0C_00_00,
        /// <summary>
        /// Low bytes follow DeviceSubtype_SmartEvacuationLight_Synchronized; the middle byte is
        /// 0x00 for this link entry and AdaptiveSign, 0x01 for the not-dimmable default and every
        /// CGMND entry, and 0x03 for most CGMD entries.
        /// </summary>
        SmartEvacuationLight_Synchronized_ControlGearModule_NotDimmable_Link = 0x0C_00_01,
        SmartEvacuationLight_Synchronized_ControlGearModule_NotDimmable_Default = 0x0C_01_02,
        SmartEvacuationLight_Synchronized_CGMD_RecessedDownLighter_EscapeCorridorLens = 0x0C_03_06,
        SmartEvacuationLight_Synchronized_CGMD_RecessedDownLighter_AntiPanicLens = 0x0C_03_07,
        SmartEvacuationLight_Synchronized_CGMD_RecessedDownLighter_HighOutputLevelLens = 0x0C_03_08,
        SmartEvacuationLight_Synchronized_CGMD_SurfaceMountedDownLighter_EscapeCorridorLens = 0x0C_03_09,
        SmartEvacuationLight_Synchronized_CGMD_SurfaceMountedDownLighter_AntiPanicLens = 0x0C_03_0A,
        SmartEvacuationLight_Synchronized_CGMD_SurfaceMountedDownLighter_HighOutputLevelLens = 0x0C_03_0B,
        SmartEvacuationLight_Synchronized_CGMD_InstallableConversionLED = 0x0C_03_0C,
        SmartEvacuationLight_Synchronized_CGMD_WallSurfaceExitBox = 0x0C_03_0D,
        SmartEvacuationLight_Synchronized_CGMD_WallRecessedExitBox = 0x0C_03_0E,
        SmartEvacuationLight_Synchronized_CGMND_CinemaTypeExit_WhiteAlluminiumBody = 0x0C_01_0F,
        SmartEvacuationLight_Synchronized_CGMND_CinemaTypeExit_AlluminiumBody = 0x0C_01_10,
        SmartEvacuationLight_Synchronized_CGMD_CeilingExitBox22M = 0x0C_03_11,
        SmartEvacuationLight_Synchronized_CGMD_CeilingExitBox34M = 0x0C_03_12,
        SmartEvacuationLight_Synchronized_CGMND_SurfaceMountedCeilingDSExit = 0x0C_01_13,
        SmartEvacuationLight_Synchronized_CGMND_MultipleMountBladeExitSign = 0x0C_01_14,
        SmartEvacuationLight_Synchronized_CGMND_AntiPanicFloodLight10W = 0x0C_01_15,
        SmartEvacuationLight_Synchronized_CGMND_AntiPanicFloodLight30W = 0x0C_01_16,
        SmartEvacuationLight_Synchronized_CGMND_AntiPanicFloodLight50W = 0x0C_01_17,
        SmartEvacuationLight_Synchronized_CGMD_RoundBulkHead_WhiteBase = 0x0C_03_18,
        SmartEvacuationLight_Synchronized_CGMD_RoundBulkHead_WhiteBase_MotionDetector = 0x0C_01_19,
        SmartEvacuationLight_Synchronized_CGMD_RoundBulkHead_SilverBase = 0x0C_03_1A,
        SmartEvacuationLight_Synchronized_CGMD_RoundBulkHead_SilverBase_MotionDetector = 0x0C_01_1B,
        SmartEvacuationLight_Synchronized_CGMD_IP65ExternalBulkhead = 0x0C_03_1C,
        SmartEvacuationLight_Synchronized_CGMND_WhiteDieCastLuminaireWalkways = 0x0C_01_1D,
        SmartEvacuationLight_Synchronized_CGMND_AnthraziteDieCastLuminaireWalkways = 0x0C_01_1E,
        SmartEvacuationLight_Synchronized_CGMND_CompactBulkheadPrismaticDiffuser = 0x0C_01_1F,
        SmartEvacuationLight_Synchronized_CGMD_IP65FresnelDiffuserBulkhead = 0x0C_03_20,
        SmartEvacuationLight_Synchronized_CGMD_PCSingleDoubleSideLegends = 0x0C_03_21,
        /// <summary>
        /// Listed last though its subtype is 0x05; order here has no effect, and Enum.GetValues
        /// returns members sorted by value.
        /// </summary>
        SmartEvacuationLight_Synchronized_AdaptiveSign = 0x0C_00_05,

        // AncillaryInputDevice
        AncillaryInputDevice_Unknown = 0x0D_00_00,
        AncillaryInputDevice_WaterLeakageDetector = 0x0D_00_01,

        // AncillaryOutputDevice
        AncillaryOutputDevice_Unknown = 0x0E_00_00,

        // AncillaryInputOutputDevice
        AncillaryInputOutputDevice_Unknown = 0x0F_00_00,

        // ControlPanel
        ControlPanel_Unknown = 0x10_00_00,
        /// <summary>
        /// GeminiInterface has middle byte 0x00 and the four panels 0x01; low bytes match
        /// DeviceSubtype_ControlPanel.
        /// </summary>
        ControlPanel_GeminiInterface = 0x10_00_01,
        ControlPanel_Gemini = 0x10_01_02,
        ControlPanel_GeminiPlus = 0x10_01_03,
        ControlPanel_GeminiNet = 0x10_01_04,
        ControlPanel_GeminiPlusNet = 0x10_01_05,

        // 'None' as well.
        None_FF = 0xFF_FF_FF,

        // Other names of the same identifiers, as the callers write them.
        Unknown = None_00,
        /// <summary>
        /// Dongle, DongleUSB, DongleBLE and bLE_TERMINAL all equal 0x02_00_01, so a switch can have
        /// a case for only one of them, and ToString on that value returns one of the names with no
        /// guaranteed choice.
        /// </summary>
        Dongle = SystemDevice_Dongle,
        DongleUSB = SystemDevice_Dongle,
        DongleBLE = SystemDevice_Dongle,
        bLE_TERMINAL = SystemDevice_Dongle,
        VegaTranslator = NetworkDevice_VegaTranslator,
        VegaEvacuationHub = NetworkDevice_EvacuationHub_Vega,
        ExpanderMark2 = NetworkDevice_ExpanderMark2
    }
}
