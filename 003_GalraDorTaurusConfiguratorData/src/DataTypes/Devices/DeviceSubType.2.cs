/*
 * Holds one byte-backed subtype enum per device family, each matching a numbered table. A subtype
 * byte means nothing on its own, because the same value names different things in different enums.
 * For example, 0x01 is Optical in DeviceSubtype_FireDetector_AudioVisual, Out24V in
 * DeviceSubtype_OutputModule and ConventionalExpander in DeviceSubtype_NetworkDevice. The byte
 * must therefore be read together with the DeviceType that picks the enum. Every enum keeps 0x00
 * for an unknown or invalid subtype.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes.Devices
{
    // Source: FireDetector_Services\FireDetector_Definitions\DeviceSubType.cs

    #region INVALID

    // INVALID __ SubType
    //          0x00
    #endregion

    #region ChildDevices: FireDetector (FF)

    #region VEGA
    /// Vega FireDetector SubType (like FireDetector_VEGA)
    /// Taurus: SubType for VEGA LegacyVersion Fire Detectors → Table 10.4.1.1 – Device Subtype
    public enum DeviceSubtype_FireDetector_AudioVisual : byte
    {
        /// <summary>
        /// Values 0x01–0x07 run without gaps, so any byte above 0x07 converts without error but
        /// matches no member.
        /// </summary>
        Unknown = 0x00,         // Invalid / Other
        Optical = 0x01,         // FireDetector_AudioVisual_Optical
        Thermal_Link = 0x02,    // FireDetector_AudioVisual_Thermal_Link
        MultiCriteria = 0x03,   // FireDetector_AudioVisual_MultiCriteria
        MultiCriteriaWithCO = 0x04, // FireDetector_AudioVisual_MultiCriteria_Co
        Thermal_RoR = 0x05,     // FireDetector_AudioVisual_Thermal_Ror
        Thermal_Static = 0x06,  // FireDetector_AudioVisual_Thermal_Static
        Thermal_HT = 0x07,      // FireDetector_AudioVisual_Thermal_HighTemperature
    };
    #endregion

    #endregion

    #region ChildDevices: IM - Input Modules (IM)

    /// Input Module SubType
    /// Taurus: SubType for Taurus Generation Input Modules → Table 10.4.2 – Input Module Subtype
    public enum DeviceSubtype_InputModule : byte
    {
        /// <summary>
        /// Only 0x00 and 0x01 are defined, so any other byte given for an input module has no named
        /// subtype.
        /// </summary>
        Unknown = 0x00, // Invalid / Other -> mocked from Output_24V
        Default = 0x01, // Default
    };

    #endregion

    #region ChildDevice: OM

    #region VEGA / EVMERIA
    /// Vega & Evmeria FireDetector SubType
    /// Taurus: SubType for VEGA & EVMERIA LegacyVersion Out 24V → Table 10.5.1.1 – Device Subtype
    public enum DeviceSubtype_OutputModule : byte
    {
        /// <summary>
        /// Out24V and Out220V are subtype codes here and are separate from OutputVoltage, which
        /// numbers 12V as 0 and 24V as 1.
        /// </summary>
        Unknown = 0x00,     // Invalid / Other
        Out24V = 0x01,      // XPANDER_OutSubType_OUT_24V
        Out220V = 0x02,     // XPANDER_OutSubType_OUT_220V
        RemoteIndicator = 0x03, // XPANDER_OutSubType_REMOTEIND
    }
    #endregion

    #endregion

    #region ChildDevices: NET (NET)

    #region VEGA
    /// NetworkDevice SubType
    /// Taurus: SubType for NetworkDevice (Taurus & VEGA) → Table 10.7.2.1 – Device Subtype
    public enum DeviceSubtype_NetworkDevice : byte
    {
        /// <summary>
        /// Network device subtypes run from 0x00 to 0x0B without gaps, so 0x0C and above are
        /// unnamed.
        /// </summary>
        Unknown = 0x00,                     // XPANDER_NODE_SUBTYPE_INVALID
        ConventionalExpander = 0x01,        // XPANDER_NODE_SUBTYPE_CONVENTIONAL_EXPANDER
        Expander = 0x02,                    // XPANDER_NODE_SUBTYPE_EXPANDER
        VegaTranslator = 0x03,              // XPANDER_NODE_SUBTYPE_VEGA_TRANSLATOR
        EvmeriaTranslator_Lite = 0x04,       // XPANDER_NODE_SUBTYPE_EVMERIA_TRANSLATOR_LITE
        EvmeriaTranslator = 0x05,            // XPANDER_NODE_SUBTYPE_EVMERIA_TRANSLATOR_FULL
        EvacuationHub_Vega = 0x06,          // XPANDER_NODE_SUBTYPE_EVACUATION_HUB_VEGA
        EvacuationHub_Evmeria = 0x07,        // XPANDER_NODE_SUBTYPE_EVACUATION_HUB_EVMERIA
        EvmeriaExpander = 0x08,              // XPANDER_NODE_SUBTYPE_EVMERIA_EXPANDER
        EvacuationExpander_Vega = 0x09,     // XPANDER_NODE_SUBTYPE_EVACUATION_EXPANDER_VEGA
        EvacuationExpander_Evmeria = 0x0A,   // XPANDER_NODE_SUBTYPE_EVACUATION_EXPANDER_EVMERIA
        ZenneNo = 0x0B,              // XPANDER_NODE_SUBTYPE_ZENNENO
    }
    #endregion

    #endregion

    #region ChildDevice: SD - SmartEvacuationLight (SD)

    #region TAURUS

    /// <summary>
    /// Taurus: SubType for Taurus NonSynchronized Smart Evacuation Light → Table 10.9.2 - Device Subtype
    /// + Taurus: SubType for Taurus Synchronized Smart Evacuation Light → Table 10.9.1 - Device Subtype
    /// </summary>
    public enum DeviceSubtype_SmartEvacuationLight_Synchronized : byte
    {
        /// <summary>
        /// Members run without gaps from 0x00 to 0x21. Because the numbers follow the subtype
        /// table, a new fixture takes 0x22 and no existing member may be renumbered.
        /// </summary>
        Unknown = 0x00, // Invalid / Unknown

        /// <summary>
        /// The first four members pair a Link variant and a Default variant for each of the
        /// not-dimmable and dimmable control gear modules.
        /// </summary>
        ControlGearModule_NotDimmable_Link = 0x01,
        ControlGearModule_NotDimmable_Default = 0x02,
        ControlGearModule_Dimmable_Link = 0x03,
        ControlGearModule_Dimmable_Default = 0x04,
        AdaptiveSign = 0x05,

        // Hereafter are the CGMD
        CGMD_RecessedDownLighter_EscapeCorridorLens = 0x06,
        CGMD_RecessedDownLighter_AntiPanicLens = 0x07,
        CGMD_RecessedDownLighter_HighOutputLevelLens = 0x08,

        CGMD_SurfaceMountedDownLighter_EscapeCorridorLens = 0x09,
        CGMD_SurfaceMountedDownLighter_AntiPanicLens = 0x0A,
        CGMD_SurfaceMountedDownLighter_HighOutputLevelLens = 0x0B,

        CGMD_InstallableConversionLED = 0x0C,

        CGMD_WallSurfaceExitBox = 0x0D,
        CGMD_WallRecessedExitBox = 0x0E,

        /// <summary>
        /// CGMND members sit between CGMD ones instead of in a block, so the prefix cannot be
        /// worked out from a value range.
        /// </summary>
        CGMND_CinemaTypeExit_WhiteAlluminiumBody = 0x0F,
        CGMND_CinemaTypeExit_AlluminiumBody = 0x10,

        CGMD_CeilingExitBox22M = 0x11,
        CGMD_CeilingExitBox34M = 0x12,

        CGMND_SurfaceMountedCeilingDSExit = 0x13,

        CGMND_MultipleMountBladeExitSign = 0x14,

        CGMND_AntiPanicFloodLight10W = 0x15,
        CGMND_AntiPanicFloodLight30W = 0x16,
        CGMND_AntiPanicFloodLight50W = 0x17,

        CGMD_RoundBulkHead_WhiteBase = 0x18,
        CGMD_RoundBulkHead_WhiteBase_MotionDetector = 0x19,
        CGMD_RoundBulkHead_SilverBase = 0x1A,
        CGMD_RoundBulkHead_SilverBase_MotionDetector = 0x1B,

        CGMD_IP65ExternalBulkhead = 0x1C,

        CGMND_WhiteDieCastLuminaireWalkways = 0x1D,
        CGMND_AnthraziteDieCastLuminaireWalkways = 0x1E,

        CGMND_CompactBulkheadPrismaticDiffuser = 0x1F,

        CGMD_IP65FresnelDiffuserBulkhead = 0x20,

        CGMD_PCSingleDoubleSideLegends = 0x21,
    }

    /// Taurus: SubType Group for Taurus Synchronized/NonSynchronized Smart Evacuation Light → Table 10.9.3 - Device SubType Group
    public enum DeviceSubtype_SmartEvacuationLight_Group : byte
    {
        /// <summary>
        /// Numbering differs from TypeGroup after 0x01. Casting Dimmable (0x02) to
        /// DeviceSubtype_SmartEvacuationLight_TypeGroup gives EmergencyLight, so the two enums must
        /// never be converted into each other through their numbers.
        /// </summary>
        InvalidSubType = 0x00,
        Link = 0x01,
        Dimmable = 0x02,
        NotDimmable = 0x03,
    }

    /// Taurus: SubType Group for Taurus Synchronized/NonSynchronized Smart Evacuation Light → Table 10.9.4 - Device TypeGroup Group
    public enum DeviceSubtype_SmartEvacuationLight_TypeGroup : byte
    {
        /// <summary>
        /// Only InvalidSubType and Link share values and meaning with the Group enum. StaticSign
        /// (0x03) and AdaptiveSign (0x04) have no counterpart there.
        /// </summary>
        InvalidSubType = 0x00,
        Link = 0x01,
        EmergencyLight = 0x02,
        StaticSign = 0x03,
        AdaptiveSign = 0x04,
    }

    #endregion

    #endregion

    #region SystemDevice (SYS)

    #region VEGA / EVMERIA
    /// SystemDevice SubType
    /// Taurus: DeviceSubtype for System Device (Taurus & VEGA & EVMERIA) → Table 10.12.1.2 - Device Subtype
    public enum DeviceSubtype_SystemDevice : byte
    {
        /// <summary>
        /// The two _Evmeria members at 0x04 and 0x05 repeat the network and child pair at 0x02 and
        /// 0x03. Survey network and child subtypes therefore alternate and cannot be told apart by
        /// a value range.
        /// </summary>
        Unknown = 0x00,                 // XPANDER_Subtype_Invalid
        InterfaceDongle = 0x01,         // XPANDER_Subtype_InterfaceDongle
        SurveyNetworkDevice = 0x02,     // XPANDER_Subtype_SurveyNetworkDevice
        SurveyChildDevice = 0x03,       // XPANDER_Subtype_SurveyDevice
        SurveyNetworkDevice_Evmeria = 0x04,  // XPANDER_Subtype_SurveyAdressableNetworkDevice
        SurveyChildDevice_Evmeria = 0x05,    // XPANDER_Subtype_SurveyAdressableDevice
    };

    #endregion

    #endregion

    #region ChildDevice: IO - Input/Output Module (IO)

    #region TAURUS

    /// Input Output Module SubTypes.
    /// Taurus: SubType for Taurus Generation Input/Output Modules → Table 10.11 - Input/Output Module Subtype
    public enum DeviceSubtype_InputOutputModule : byte
    {
        /// <summary>
        /// Has the same two-value layout as DeviceSubtype_InputModule but is a separate type, so
        /// values cannot be assigned across the two without a cast.
        /// </summary>
        Unknown = 0x00, // Invalid / Other
        Default = 0x01, // Default
    };

    #endregion

    #endregion
}
