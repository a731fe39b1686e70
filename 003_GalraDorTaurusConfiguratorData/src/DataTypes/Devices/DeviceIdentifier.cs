/*
 * Identifies device models as 24-bit codes kept in a uint. The top byte, 0x01 to 0x0F, groups
 * models by category, and the low byte matches the value in that category's DeviceSubtype_ enum
 * where one exists. The middle byte is zero for most entries but 0x01, 0x02 or 0x03 for some, so
 * joining a category byte and a subtype byte does not always give a named member. For example,
 * DeviceSubtype_FireDetector.Thermal_RoR is 0x05, and 0x03 shifted left 16 bits ORed with 0x05
 * gives 0x030005, while the member here is 0x030205.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes.Devices
{
    public enum DeviceIdentifier : uint
    {
        /// <summary>
        /// Zero is the default of a DeviceIdentifier field and lies below every category.
        /// </summary>
        None_00 = 0x000000,
        /// <summary>
        /// Every category starts with an _Unknown member whose low 16 bits are zero, matching the
        /// Unknown = 0x00 member of the subtype enums.
        /// </summary>
        NetworkDevice_Unknown = 0x010000,
        NetworkDevice_ConventionalExpander = 0x010001,
        NetworkDevice_Expander = 0x010002,
        NetworkDevice_VegaTranslator = 0x010003,
        NetworkDevice_EvmeriaTranslator_Lite = 0x010004,
        NetworkDevice_EvmeriaTranslator = 0x010005,
        NetworkDevice_EvacuationHub_Vega = 0x010006,
        NetworkDevice_EvacuationHub_Evmeria = 0x010007,
        NetworkDevice_EvmeriaExpander = 0x010008,
        NetworkDevice_EvacuationExpander_Vega = 0x010009,
        NetworkDevice_EvacuationExpander_Evmeria = 0x01000A,
        NetworkDevice_ZenneNo = 0x01000B,

        SystemDevice_Unknown = 0x020000,
        SystemDevice_Dongle = 0x020001,
        SystemDevice_SurveyNetworkDevice = 0x020002,
        SystemDevice_SurveyChildDevice = 0x020003,
        SystemDevice_SurveyNetworkDevice_Evmeria = 0x020004,
        SystemDevice_SurveyChildDevice_Evmeria = 0x020005,

        FireDetector_Unknown = 0x030000,
        FireDetector_Optical = 0x030001,
        FireDetector_Thermal_Link = 0x030002,
        FireDetector_MultiCriteria = 0x030003,
        FireDetector_MultiCriteriaWithCO = 0x030004,
        //Old Fire Detectors.
        FireDetector_Thermal_RoR = 0x030205,
        /// <summary>
        /// These entries carry middle byte 0x02, unlike the newer detectors above them, whose
        /// middle byte is 0x00.
        /// </summary>
        FireDetector_Thermal_Static = 0x030206,
        FireDetector_Thermal_HT = 0x030207,

        CallPoint_Unknown = 0x040000,
        CallPoint_Default = 0x040001,
        CallPoint_Weatherproof = 0x040002,

        InputModule_Unknown = 0x050000,
        InputModule_Default = 0x050001,

        AudioVisual_Synchronized_Unknown = 0x060000,
        AudioVisual_Synchronized_WallSounderModule_Link = 0x060001,
        /// <summary>
        /// Sounder and SounderBeacon carry middle byte 0x01, while the link entry above carries
        /// 0x00. Their low bytes, 0x02 and 0x03, still match
        /// DeviceSubtype_AudioVisual_Synchronized.
        /// </summary>
        AudioVisual_Synchronized_WallSounderModule_Sounder = 0x060102,
        AudioVisual_Synchronized_WallSounderModule_SounderBeacon = 0x060103,
        AudioVisual_Synchronized_Beacon = 0x060004,
        AudioVisual_Synchronized_BaseSounder = 0x060005,
        AudioVisual_Synchronized_BaseSounderBeacon_Red = 0x060006,
        AudioVisual_Synchronized_BaseSounderBeacon_White = 0x060007,

        AudioVisual_NonSynchronized_Unknown = 0x070000,
        AudioVisual_NonSynchronized_RemoteIndicator = 0x070001,

        OutputModule_Unknown = 0x080000,
        OutputModule_Out24V = 0x080001,
        OutputModule_Out220V = 0x080002,

        DoorHolder_Unknown = 0x090000,
        DoorHolder_Default = 0x090001,

        FireDetector_AudioVisual_Unknown = 0x0A0000,
        /// <summary>
        /// Category 0x0A reuses the fire-detector low bytes, including the 0x02 middle byte on the
        /// old thermal types, so its low bytes also line up with DeviceSubtype_FireDetector.
        /// </summary>
        FireDetector_AudioVisual_Optical = 0x0A0001,
        FireDetector_AudioVisual_Thermal_Link = 0x0A0002,
        FireDetector_AudioVisual_MultiCriteria = 0x0A0003,
        FireDetector_AudioVisual_MultiCriteriaWithCO = 0x0A0004,
        //Old Fire detectors.
        FireDetector_AudioVisual_Thermal_RoR = 0x0A0205,
        FireDetector_AudioVisual_Thermal_Static = 0x0A0206,
        FireDetector_AudioVisual_Thermal_HT = 0x0A0207,

        InputOutputModule_Unknown = 0x0B0000,
        InputOutputModule_Default = 0x0B0001,

        SmartEvacuationLight_Synchronized_Unknown = 0x0C0000,
        SmartEvacuationLight_Synchronized_ControlGearModule_NotDimmable_Link = 0x0C0001,
        /// <summary>
        /// In this category the middle byte is 0x00, 0x01 or 0x03 depending on the entry. The low
        /// bytes, however, never repeat, so the low byte alone still tells the entries apart.
        /// </summary>
        SmartEvacuationLight_Synchronized_ControlGearModule_NotDimmable_Default = 0x0C0102,
        SmartEvacuationLight_Synchronized_CGMD_RecessedDownLighter_EscapeCorridorLens = 0x0C0306,
        SmartEvacuationLight_Synchronized_CGMD_RecessedDownLighter_AntiPanicLens = 0x0C0307,
        SmartEvacuationLight_Synchronized_CGMD_RecessedDownLighter_HighOutputLevelLens = 0x0C0308,
        SmartEvacuationLight_Synchronized_CGMD_SurfaceMountedDownLighter_EscapeCorridorLens = 0x0C0309,
        SmartEvacuationLight_Synchronized_CGMD_SurfaceMountedDownLighter_AntiPanicLens = 0x0C030A,
        SmartEvacuationLight_Synchronized_CGMD_SurfaceMountedDownLighter_HighOutputLevelLens = 0x0C030B,
        SmartEvacuationLight_Synchronized_CGMD_InstallableConversionLED = 0x0C030C,
        SmartEvacuationLight_Synchronized_CGMD_WallSurfaceExitBox = 0x0C030D,
        SmartEvacuationLight_Synchronized_CGMD_WallRecessedExitBox = 0x0C030E,
        SmartEvacuationLight_Synchronized_CGMND_CinemaTypeExit_WhiteAlluminiumBody = 0x0C010F,
        SmartEvacuationLight_Synchronized_CGMND_CinemaTypeExit_AlluminiumBody = 0x0C0110,
        SmartEvacuationLight_Synchronized_CGMD_CeilingExitBox22M = 0x0C0311,
        SmartEvacuationLight_Synchronized_CGMD_CeilingExitBox34M = 0x0C0312,
        SmartEvacuationLight_Synchronized_CGMND_SurfaceMountedCeilingDSExit = 0x0C0113,
        SmartEvacuationLight_Synchronized_CGMND_MultipleMountBladeExitSign = 0x0C0114,
        SmartEvacuationLight_Synchronized_CGMND_AntiPanicFloodLight10W = 0x0C0115,
        SmartEvacuationLight_Synchronized_CGMND_AntiPanicFloodLight30W = 0x0C0116,
        SmartEvacuationLight_Synchronized_CGMND_AntiPanicFloodLight50W = 0x0C0117,
        SmartEvacuationLight_Synchronized_CGMD_RoundBulkHead_WhiteBase = 0x0C0318,
        SmartEvacuationLight_Synchronized_CGMD_RoundBulkHead_WhiteBase_MotionDetector = 0x0C0119,
        SmartEvacuationLight_Synchronized_CGMD_RoundBulkHead_SilverBase = 0x0C031A,
        SmartEvacuationLight_Synchronized_CGMD_RoundBulkHead_SilverBase_MotionDetector = 0x0C011B,
        SmartEvacuationLight_Synchronized_CGMD_IP65ExternalBulkhead = 0x0C031C,
        SmartEvacuationLight_Synchronized_CGMND_WhiteDieCastLuminaireWalkways = 0x0C011D,
        SmartEvacuationLight_Synchronized_CGMND_AnthraziteDieCastLuminaireWalkways = 0x0C011E,
        SmartEvacuationLight_Synchronized_CGMND_CompactBulkheadPrismaticDiffuser = 0x0C011F,
        SmartEvacuationLight_Synchronized_CGMD_IP65FresnelDiffuserBulkhead = 0x0C0320,
        SmartEvacuationLight_Synchronized_CGMD_PCSingleDoubleSideLegends = 0x0C0321,
        /// <summary>
        /// AdaptiveSign is listed last, but by value it falls between 0x0C0001 and 0x0C0102.
        /// </summary>
        SmartEvacuationLight_Synchronized_AdaptiveSign = 0x0C0005,

        AncillaryInputDevice_Unknown = 0x0D0000,
        AncillaryInputDevice_WaterLeakageDetector = 0x0D0001,

        AncillaryOutputDevice_Unknown = 0x0E0000,

        AncillaryInputOutputDevice_Unknown = 0x0F0000,
        /// <summary>
        /// None_FF is the all-ones 24-bit value 0xFFFFFF, not the uint maximum. Its top byte 0xFF
        /// is beyond every category.
        /// </summary>
        None_FF = 0xFFFFFF,
    }
}
