namespace GalraDor.TaurusConfigurator.Data.DataTypes.Devices
{
    /// <summary>
    /// Represents generic Taurus device subtype.
    /// </summary>
    public enum DeviceSubtype : byte
    {
        /// <summary>
        /// None/unknown.
        /// </summary>
        Unknown = 0x00,
        None_00 = 0x00,
    }

    /// <summary>
    /// Represents Ancillary input device subtype.
    /// </summary>
    public enum DeviceSubtype_AncillaryInputDevice : byte
    {
        /// <summary>
        /// None/Unknown.
        /// </summary>
        Unknown = 0x00,

        /// <summary>
        /// Waterleakage detector.
        /// </summary>
        WaterLeakageDetector = 0x01,
    }

    /// <summary>
    /// Represents Ancillary input-output device subtype.
    /// </summary>
    public enum DeviceSubtype_AncillaryInputOutputDevice : byte
    {
        /// <summary>
        /// None/Unknown.
        /// </summary>
        Unknown = 0x00,
    }

    /// <summary>
    /// Represents Ancillary output device subtype.
    /// </summary>
    public enum DeviceSubtype_AncillaryOutputDevice : byte
    {
        /// <summary>
        /// None/Unknown.
        /// </summary>
        Unknown = 0x00,
    }

    /// <summary>
    /// Represents AudioVisual_NonSynchronized device subtype.
    /// </summary>
    public enum DeviceSubtype_AudioVisual_NonSynchronized : byte
    {
        /// <summary>
        /// None/unknown.
        /// </summary>
        Unknown = 0x00,

        // Non-synchronized kinds that have no model.
        AudioVisual = 0x01,
        AudioVisual_L3 = 0x02,
        WallSounderModule_Sounder = 0x03,
        WallSounderModule_SounderBeacon = 0x04,
    }

    /// <summary>
    /// Represents AudioVisual_Synchronized device subtype.
    /// </summary>
    public enum DeviceSubtype_AudioVisual_Synchronized : byte
    {
        /// <summary>
        /// None/unknown.
        /// </summary>
        Unknown = 0x00,

        /// <summary>
        /// Type of module powered by WALL magnets designed to support external loudspeaker.
        /// Supports linking operation.
        /// Behaves as a device and as a sounder with no disctinction between module and base.
        /// </summary>
        WallSounderModule_Link = 0x01,

        /// <summary>
        /// Type of module powered by WALL magnets designed to support external loudspeaker.
        /// Sounder with build in flash capability and no beacon.
        /// </summary>
        WallSounderModule_Sounder = 0x02,

        /// <summary>
        /// Type of module powered by WALL magnets designed to support external loudspeaker.
        /// Sounder with build in flash capability and beacon.
        /// </summary>
        WallSounderModule_SounderBeacon = 0x03,

        /// <summary>
        /// Beacon device.
        /// </summary>
        Beacon = 0x04,

        /// <summary>
        /// Simple sunder without beacon.
        /// </summary>
        BaseSounder = 0x05,

        /// <summary>
        /// Sounder/Beacon with red casing.
        /// </summary>
        BaseSounderBeacon_Red = 0x06,

        /// <summary>
        /// Sounder/Beacon with white casing.
        /// </summary>
        BaseSounderBeacon_White = 0x07,

        // Other names of the same values, as the callers write them.
        WallSounder_Link = WallSounderModule_Link,
        WallSounder_Module = WallSounderModule_Sounder,
        WallSounderBeacon_Module = WallSounderModule_SounderBeacon
    }

    /// <summary>
    /// Represents CallPoint device subtype.
    /// </summary>
    public enum DeviceSubtype_CallPoint : byte
    {
        /// <summary>
        /// None/unknown.
        /// </summary>
        Unknown = 0x00,

        /// <summary>
        /// Default, red casing.
        /// </summary>
        Default = 0x01,

        /// <summary>
        /// Weather-proof variant.
        /// </summary>
        Weatherproof = 0x02,

        // Other names of the same subtypes, and the call point kinds that have no model.
        ResetOnly = Default,
        ResetHush = Weatherproof,
        Break = Default,
        Call = Weatherproof,
        Reset = 0x03,
        Door = 0x04,
        Key = 0x05,

        Callpoint = Default,
    }

    /// <summary>
    /// Represents ControlPanel device subtype.
    /// </summary>
    public enum DeviceSubtype_ControlPanel : byte
    {
        /// <summary>
        /// None/unknown.
        /// </summary>
        Unknown = 0x00,

        /// <summary>
        /// Gemini 0.1 INTERFACE control panal.
        /// </summary>
        GeminiInterface = 0x01,

        /// <summary>
        /// Gemini 1 control panel device.
        /// </summary>
        Gemini = 0x02,

        /// <summary>
        /// Gemini+ control panel device.
        /// </summary>
        GeminiPlus = 0x03,

        /// <summary>
        /// Gemini Net control panel device.
        /// </summary>
        GeminiNet = 0x04,

        /// <summary>
        /// Gemini+ Net control panel device.
        /// </summary>
        GeminiPlusNet = 0x05,
    }

    /// <summary>
    /// Represents DoorHolder device subtype.
    /// </summary>
    public enum DeviceSubtype_DoorHolder : byte
    {
        /// <summary>
        /// None/unknown.
        /// </summary>
        Unknown = 0x00,

        // The door holder subtype of the earlier catalogue.
        Default = 0x01,
        DoorHolder = Default
    }

    /// <summary>
    /// Represented FireDetector device subtype.
    /// </summary>
    public enum DeviceSubtype_FireDetector : byte
    {
        /// <summary>
        /// None/Unknown.
        /// </summary>
        Unknown = 0x00,

        /// <summary>
        /// Fire detector based on optical sensor.
        /// </summary>
        Optical = 0x01,

        /// <summary>
        /// Thermal detector of the Link variant.
        /// </summary>
        Thermal_Link = 0x02,

        /// <summary>
        /// Multicriteria detector based on optical, thermal and VOC sensors.
        /// </summary>
        MultiCriteria = 0x03,

        /// <summary>
        /// Multicriteria detector based on optical, thermal, VOC and CO sensors.
        /// </summary>
        MultiCriteriaWithCO = 0x04,

        /// <summary>
        /// Thermal detector : Rise-of-Rise variant.
        /// </summary>
        Thermal_RoR = 0x05,

        /// <summary>
        /// Thermal detector : Static variant.
        /// </summary>
        Thermal_Static = 0x06,

        /// <summary>
        /// Thermal detector : High-Temperature variant.
        /// </summary>
        Thermal_HT = 0x07,

        // Other names of the same values, as the callers write them.
        MultiCriteria_CO = MultiCriteriaWithCO,
        OpticalDetector = Optical,
        MultiSensorDetector = MultiCriteria
    }

    /// <summary>
    /// Represented FireDetector_AudioVisual device subtype.
    /// </summary>
    public enum DeviceSubtype_FireDetector_AudioVisual : byte
    {
        /// <summary>
        /// None/Unknown.
        /// </summary>
        Unknown = 0x00,

        /// <summary>
        /// Fire detector based on optical sensor.
        /// </summary>
        Optical = 0x01,

        /// <summary>
        /// Thermal detector of the Link variant.
        /// </summary>
        Thermal_Link = 0x02,

        /// <summary>
        /// Multicriteria detector based on optical, thermal and VOC sensors.
        /// </summary>
        MultiCriteria = 0x03,

        /// <summary>
        /// Multicriteria detector based on optical, thermal, VOC and CO sensors.
        /// </summary>
        MultiCriteriaWithCO = 0x04,

        /// <summary>
        /// Thermal detector : Rise-of-Rise variant.
        /// </summary>
        Thermal_RoR = 0x05,

        /// <summary>
        /// Thermal detector : Static variant.
        /// </summary>
        Thermal_Static = 0x06,

        /// <summary>
        /// Thermal detector : High-Temperature variant.
        /// </summary>
        Thermal_HT = 0x07,

        // Other names of the same values, as the callers write them.
        MultiCriteria_CO = MultiCriteriaWithCO
    }

    /// <summary>
    /// Represents InputModule device subtype.
    /// </summary>
    public enum DeviceSubtype_InputModule : byte
    {
        /// <summary>
        /// None/unknown.
        /// </summary>
        Unknown = 0x00,

        /// <summary>
        /// Default.
        /// </summary>
        Default = 0x01,

        /// <summary>
        /// KeySwitch device.
        /// </summary>
        KeySwitch = 0xFD,

        /// <summary>
        /// Hush button device.
        /// </summary>
        HushButton = 0xFE,

        // Other names of the same values, as the callers write them.
        DefaultInputModule = Default,
        InputModule = Default
    }

    /// <summary>
    /// Representes InputOutputModule device subtype.
    /// </summary>
    public enum DeviceSubtype_InputOutputModule : byte
    {
        /// <summary>
        /// None/unknown.
        /// </summary>
        Unknown = 0x00,

        /// <summary>
        /// Default.
        /// </summary>
        Default = 0x01,

        // Other names of the same values, as the callers write them.
        V24_IO = Default
    }

    /// <summary>
    /// Represents Taurus device subtypes of the NetworkDevice type.
    /// </summary>
    public enum DeviceSubtype_NetworkDevice : byte
    {
        /// <summary>
        /// None/Unknown.
        /// </summary>
        Unknown = 0x00,

        /// <summary>
        /// Conventional expander.
        /// </summary>
        ConventionalExpander = 0x01,

        /// <summary>
        /// Expander.
        /// </summary>
        Expander = 0x02,

        /// <summary>
        /// Vega translator device.
        /// </summary>
        VegaTranslator = 0x03,

        /// <summary>
        /// Evmeria translator lite.
        /// </summary>
        EvmeriaTranslator_Lite = 0x04,

        /// <summary>
        /// Evmeria translator.
        /// </summary>
        EvmeriaTranslator = 0x05,

        /// <summary>
        /// Evacuation hub vega.
        /// </summary>
        EvacuationHub_Vega = 0x06,

        /// <summary>
        /// Evacuation hub evmeria.
        /// </summary>
        EvacuationHub_Evmeria = 0x07,

        /// <summary>
        /// Evmeria expander.
        /// </summary>
        EvmeriaExpander = 0x08,

        /// <summary>
        /// Evacuation expander vega.
        /// </summary>
        EvacuationExpander_Vega = 0x09,

        /// <summary>
        /// Evacuation expander evmeria.
        /// </summary>
        EvacuationExpander_Evmeria = 0x0A,

        /// <summary>
        /// Zenneno.
        /// </summary>
        ZenneNo = 0x0B,

        /// <summary>
        /// Basic Coordinator.
        /// </summary>
        BasicCoordinator = 0x0C,

        /// <summary>
        /// Vega translator, mark II version.
        /// </summary>
        VegaTranslatorMark2 = 0x0D,

        /// <summary>
        /// Expander, mark II version.
        /// </summary>
        ExpanderMark2 = 0x0E,

        // Other names of the same values, as the callers write them.
        VegaExpander = ConventionalExpander,
        VegaExpander_Mark2 = Expander,
        Expander_M2 = ExpanderMark2,
        Expander_Mark2 = ExpanderMark2,
        Translator = VegaTranslator,
        IASP_Vega = VegaTranslator,
        Translator_Lite = EvmeriaTranslator_Lite,
        IASP_Evmeria_Lite = EvmeriaTranslator_Lite,
        IASP_Evmeria = EvmeriaTranslator,
        EvacuationHub = EvacuationHub_Vega,
        EvacHub_Vega = EvacuationHub_Vega,
        EvacHub_Evmeria = EvacuationHub_Evmeria,
        EvacuationExpander = EvacuationExpander_Vega,
        EvacExpander_Vega = EvacuationExpander_Vega,
        EvacExpander_Evmeria = EvacuationExpander_Evmeria,
        IASP_Talmenex = ZenneNo,
        TranslatorMark2 = VegaTranslatorMark2,
        VegaTranslator_Mark2 = VegaTranslatorMark2,
        IASP_Vega_M2 = VegaTranslatorMark2
    }

    /// <summary>
    /// Represents OutputModule device subtype.
    /// </summary>
    public enum DeviceSubtype_OutputModule : byte
    {
        /// <summary>
        /// None/unknown.
        /// </summary>
        Unknown = 0x00,

        /// <summary>
        /// 24V variant.
        /// </summary>
        Out24V = 0x01,

        /// <summary>
        /// 220V variant.
        /// </summary>
        Out220V = 0x02,

        /// <summary>
        /// Remote indicator variant.
        /// </summary>
        RemoteIndicator = 0x03,

        /// <summary>
        /// Door holder variant.
        /// </summary>
        DoorHolder = 0x04,

        // Other names of the same values, as the callers write them.
        Out_24V = Out24V,
        Out_220V = Out220V,
    }

    /// <summary>
    /// Represents SmartEvacuation_Synchronized device subtype.
    /// </summary>
    public enum DeviceSubtype_SmartEvacuationLight_Group : byte
    {
        /// <summary>
        /// None/Invalid Subtype for this Type.
        /// </summary>
        InvalidSubType = 0x00,

        /// <summary>
        /// Control Gear Module, not dimmable, Link variant.
        /// </summary>
        Link = 0x01,

        /// <summary>
        /// All control gear module dimmable devices.
        /// </summary>
        Dimmable = 0x02,

        /// <summary>
        /// All control gear module not dimmable devices but the link variant.
        /// </summary>
        NotDimmable = 0x03,
    }

    /// <summary>
    /// Represents SmartEvacuationLight_Synchronized device subtype.
    /// </summary>
    public enum DeviceSubtype_SmartEvacuationLight_Synchronized : byte
    {
        /// <summary>
        /// None/Unknown.
        /// </summary>
        Unknown = 0x00,

        /// <summary>
        /// Control Gear Module, not dimmbale, Link variant.
        /// </summary>
        ControlGearModule_NotDimmable_Link = 0x01,

        /// <summary>
        /// Control Gear Module, not dimmable, Default variant.
        /// </summary>
        ControlGearModule_NotDimmable_Default = 0x02,

        /// <summary>
        /// Control Gear Module, dimmable, Link variant.
        /// </summary>
        ControlGearModule_Dimmable_Link = 0x03,

        /// <summary>
        /// Control Gear Module, dimmable, Default variant.
        /// </summary>
        ControlGearModule_Dimmable_Default = 0x04,

        /// <summary>
        /// AdaptiveSign Sign.
        /// </summary>
        AdaptiveSign = 0x05,

        /// <summary>
        /// Control Gear Module Based Device - RecessedDownLighter EscapeCorridorLens.
        /// </summary>
        CGMD_RecessedDownLighter_EscapeCorridorLens = 0x06,

        /// <summary>
        /// Control Gear Module Based Device - RecessedDownLighter AntiPanicLens.
        /// </summary>
        CGMD_RecessedDownLighter_AntiPanicLens = 0x07,

        /// <summary>
        /// Control Gear Module Based Device - RecessedDownLighter HighOutputLevelLens.
        /// </summary>
        CGMD_RecessedDownLighter_HighOutputLevelLens = 0x08,

        /// <summary>
        /// Control Gear Module Based Device - SurfaceMountedDownLighter EscapeCorridorLens.
        /// </summary>
        CGMD_SurfaceMountedDownLighter_EscapeCorridorLens = 0x09,

        /// <summary>
        /// Control Gear Module Based Device - SurfaceMountedDownLighter AntiPanicLens.
        /// </summary>
        CGMD_SurfaceMountedDownLighter_AntiPanicLens = 0x0A,

        /// <summary>
        /// Control Gear Module Based Device - SurfaceMountedDownLighter HighOutputLevelLens.
        /// </summary>
        CGMD_SurfaceMountedDownLighter_HighOutputLevelLens = 0x0B,

        /// <summary>
        /// Control Gear Module Based Device - InstallableConversionLED.
        /// </summary>
        CGMD_InstallableConversionLED = 0x0C,

        /// <summary>
        /// Control Gear Module Based Device - WallSurfaceExitBox.
        /// </summary>
        CGMD_WallSurfaceExitBox = 0x0D,

        /// <summary>
        /// Control Gear Module Based Device - WallRecessedExitBox.
        /// </summary>
        CGMD_WallRecessedExitBox = 0x0E,

        /// <summary>
        /// Control Gear Module Not Dimmable Device - CinemaTypeExit WhiteAlluminiumBody.
        /// </summary>
        CGMND_CinemaTypeExit_WhiteAlluminiumBody = 0x0F,

        /// <summary>
        /// Control Gear Module Not Dimmable Device - CinemaTypeExit AlluminiumBody.
        /// </summary>
        CGMND_CinemaTypeExit_AlluminiumBody = 0x10,

        /// <summary>
        /// Control Gear Module Based Device - CeilingExitBox 2-2M.
        /// </summary>
        CGMD_CeilingExitBox22M = 0x11,

        /// <summary>
        /// Control Gear Module Based Device - CeilingExitBox 3-4M.
        /// </summary>
        CGMD_CeilingExitBox34M = 0x12,

        /// <summary>
        /// Control Gear Module Not Dimmable Device - SurfaceMountedCeilingDSExit.
        /// </summary>
        CGMND_SurfaceMountedCeilingDSExit = 0x13,
        
        /// <summary>
        /// Control Gear Module Not Dimmable Device - MultipleMountBladeExitSign.
        /// </summary>
        CGMND_MultipleMountBladeExitSign = 0x14,
        
        /// <summary>
        /// Control Gear Module Not Dimmable Device - AntiPanicFloodLight10W.
        /// </summary>
        CGMND_AntiPanicFloodLight10W = 0x15,
        
        /// <summary>
        /// Control Gear Module Not Dimmable Device - AntiPanicFloodLight30W.
        /// </summary>
        CGMND_AntiPanicFloodLight30W = 0x16,
        
        /// <summary>
        /// Control Gear Module Not Dimmable Device - AntiPanicFloodLight50W.
        /// </summary>
        CGMND_AntiPanicFloodLight50W = 0x17,

        /// <summary>
        /// Control Gear Module Based Device - RoundBulkHead WhiteBase.
        /// </summary>
        CGMD_RoundBulkHead_WhiteBase = 0x18,
        
        /// <summary>
        /// Control Gear Module Not Dimmable Device - RoundBulkHead WhiteBase MotionDetector.
        /// </summary>
        CGMD_RoundBulkHead_WhiteBase_MotionDetector = 0x19,

        /// <summary>
        /// Control Gear Module Based Device - RoundBulkHead SilverBase.
        /// </summary>
        CGMD_RoundBulkHead_SilverBase = 0x1A,
        
        /// <summary>
        /// Control Gear Module Not Dimmable Device - RoundBulkHead SilverBase MotionDetector.
        /// </summary>
        CGMD_RoundBulkHead_SilverBase_MotionDetector = 0x1B,
        
        /// <summary>
        /// Control Gear Module Based Device - IP65ExternalBulkhead.
        /// </summary>
        CGMD_IP65ExternalBulkhead = 0x1C,

        /// <summary>
        /// Control Gear Module Not Dimmable Device - WhiteDieCastLuminaireWalkways.
        /// </summary>
        CGMND_WhiteDieCastLuminaireWalkways = 0x1D,

        /// <summary>
        /// Control Gear Module Not Dimmable Device - AnthraziteDieCastLuminaireWalkways.
        /// </summary>
        CGMND_AnthraziteDieCastLuminaireWalkways = 0x1E,

        /// <summary>
        /// Control Gear Module Not Dimmable Device - CompactBulkheadPrismaticDiffuser.
        /// </summary>
        CGMND_CompactBulkheadPrismaticDiffuser = 0x1F,
        
        /// <summary>
        /// Control Gear Module Based Device - IP65FresnelDiffuserBulkhead.
        /// </summary>
        CGMD_IP65FresnelDiffuserBulkhead = 0x20,

        /// <summary>
        /// Control Gear Module Based Device - PCSingleDoubleSideLegends.
        /// </summary>
        CGMD_PCSingleDoubleSideLegends = 0x21,

        // Other names of the same values, as the callers write them.
        ADAPTIVE_SIGN_2472 = AdaptiveSign,
        ControlGearModule_Dimmable_AntiPanicFloodLight10W = CGMND_AntiPanicFloodLight10W,
        ControlGearModule_Dimmable_AntiPanicFloodLight30W = CGMND_AntiPanicFloodLight30W,
        ControlGearModule_Dimmable_AntiPanicFloodLight50W = CGMND_AntiPanicFloodLight50W,
        ControlGearModule_Dimmable_CeilingExitBox22M = CGMD_CeilingExitBox22M,
        ControlGearModule_Dimmable_CeilingExitBox34M = CGMD_CeilingExitBox34M,
        ControlGearModule_Dimmable_IP65ExternalBulkhead = CGMD_IP65ExternalBulkhead,
        ControlGearModule_Dimmable_IP65FresnelDiffuserBulkhead = CGMD_IP65FresnelDiffuserBulkhead,
        ControlGearModule_Dimmable_InstallableConversionLED = CGMD_InstallableConversionLED,
        ControlGearModule_Dimmable_PCSingleDoubleSideLegends = CGMD_PCSingleDoubleSideLegends,
        ControlGearModule_Dimmable_RecessedDownLighter_AntiPanicLens = CGMD_RecessedDownLighter_AntiPanicLens,
        ControlGearModule_Dimmable_RecessedDownLighter_EscapeCorridorLens = CGMD_RecessedDownLighter_EscapeCorridorLens,
        ControlGearModule_Dimmable_RecessedDownLighter_HighOutputLevelLens = CGMD_RecessedDownLighter_HighOutputLevelLens,
        ControlGearModule_Dimmable_RoundBulkHead_SilverBase = CGMD_RoundBulkHead_SilverBase,
        ControlGearModule_Dimmable_RoundBulkHead_SilverBase_MotionDetector = CGMD_RoundBulkHead_SilverBase_MotionDetector,
        ControlGearModule_Dimmable_RoundBulkHead_WhiteBase = CGMD_RoundBulkHead_WhiteBase,
        ControlGearModule_Dimmable_RoundBulkHead_WhiteBase_MotionDetector = CGMD_RoundBulkHead_WhiteBase_MotionDetector,
        ControlGearModule_Dimmable_SurfaceMountedDownLighter_AntiPanicLens = CGMD_SurfaceMountedDownLighter_AntiPanicLens,
        ControlGearModule_Dimmable_SurfaceMountedDownLighter_EscapeCorridorLens = CGMD_SurfaceMountedDownLighter_EscapeCorridorLens,
        ControlGearModule_Dimmable_SurfaceMountedDownLighter_HighOutputLevelLens = CGMD_SurfaceMountedDownLighter_HighOutputLevelLens,
        ControlGearModule_Dimmable_WallRecessedExitBox = CGMD_WallRecessedExitBox,
        ControlGearModule_Dimmable_WallSurfaceExitBox = CGMD_WallSurfaceExitBox,
        ControlGearModule_NotDimmable_AnthraziteDieCastLuminaireWalkways = CGMND_AnthraziteDieCastLuminaireWalkways,
        ControlGearModule_NotDimmable_CinemaTypeExit_AlluminiumBody = CGMND_CinemaTypeExit_AlluminiumBody,
        ControlGearModule_NotDimmable_CinemaTypeExit_WhiteAlluminiumBody = CGMND_CinemaTypeExit_WhiteAlluminiumBody,
        ControlGearModule_NotDimmable_CompactBulkheadPrismaticDiffuser = CGMND_CompactBulkheadPrismaticDiffuser,
        ControlGearModule_NotDimmable_MultipleMountBladeExitSign = CGMND_MultipleMountBladeExitSign,
        ControlGearModule_NotDimmable_SurfaceMountedCeilingDSExit = CGMND_SurfaceMountedCeilingDSExit,
        ControlGearModule_NotDimmable_WhiteDieCastLuminaireWalkways = CGMND_WhiteDieCastLuminaireWalkways
    }

    /// <summary>
    /// Represents SmartEvacuation_Synchronized device subtype.
    /// </summary>
    public enum DeviceSubtype_SmartEvacuationLight_TypeGroup : byte
    {
        /// <summary>
        /// None/Invalid Subtype for this Type.
        /// </summary>
        InvalidSubType = 0x00,

        /// <summary>
        /// Control Gear Module, not dimmable, Link variant.
        /// </summary>
        Link = 0x01,

        /// <summary>
        /// Control Gear Module, all emergency light related devices.
        /// </summary>
        EmergencyLight = 0x02,

        /// <summary>
        /// Static, All static sign devices.
        /// </summary>
        StaticSign = 0x03,

        /// <summary>
        /// Adaptive, All adaptive sign devices.
        /// </summary>
        AdaptiveSign = 0x04,

    }

    /// <summary>
    /// Representes SystemDevice device subtype.
    /// </summary>
    public enum DeviceSubtype_SystemDevice : byte
    {
        /// <summary>
        /// None/unknown.
        /// </summary>
        Unknown = 0x00,

        /// <summary>
        /// Interface dongle.
        /// </summary>
        InterfaceDongle = 0x01,

        /// <summary>
        /// Survey network device.
        /// </summary>
        SurveyNetworkDevice = 0x02,

        /// <summary>
        /// Survey child device.
        /// </summary>
        SurveyChildDevice = 0x03,

        /// <summary>
        /// Survey network device compatible with Evmeria life cycle.
        /// </summary>
        SurveyNetworkDevice_Evmeria = 0x04,

        /// <summary>
        /// Survey child device compatible with Evmeria life cycle.
        /// </summary>
        SurveyChildDevice_Evmeria = 0x05,

        // Other names of the same values, as the callers write them.
        NotDetected = 0xFF,
        InterfaceDongle546 = InterfaceDongle
    }

    /// <summary>
    /// Represents generic device type.
    /// </summary>
    public enum DeviceType : byte
    {
        /// <summary>
        /// None.
        /// </summary>
        None_00 = 0x00,

        /// <summary>
        /// Network device.
        /// </summary>
        NetworkDevice = 0x01,

        /// <summary>
        /// System device.
        /// </summary>
        SystemDevice = 0x02,

        /// <summary>
        /// Fire detector device.
        /// </summary>
        FireDetector = 0x03,

        /// <summary>
        /// Call point device.
        /// </summary>
        CallPoint = 0x04,
        
        /// <summary>
        /// Secondary/Input module device.
        /// </summary>
        InputModule = 0x05,
        
        /// <summary>
        /// Synchronized AudioVisual device.
        /// Use to reference any devices with 'build-in' audio visual capabilities
        /// coupled with the fire detection capabilities.
        /// </summary>
        AudioVisual_Synchronized = 0x06,
        
        /// <summary>
        /// Non-Synchronized AudioVisual device.
        /// Use to reference any device sharing only the 
        /// audio-visual capabilities part with the fire detection one.
        /// </summary>
        AudioVisual_NonSynchronized = 0x07,
        
        /// <summary>
        /// Output module device.
        /// </summary>
        OutputModule = 0x08,
        
        /// <summary>
        /// Door Holder device.
        /// </summary>
        DoorHolder = 0x09,
        
        /// <summary>
        /// FireDetector_AudioVisual device.
        /// Use to reference any synchronized device embedding fire
        /// detection, call point and audio-visual capabilities.
        /// </summary>
        FireDetector_AudioVisual = 0x0A,
        
        /// <summary>
        /// Secondary input output device.
        /// </summary>
        InputOutputModule = 0x0B,
        
        /// <summary>
        /// Synchronized SmartEvacuationLight device.
        /// Use to reference any synchronized device embedding
        /// Emergency light and Sign capabilities.
        /// </summary>
        SmartEvacuationLight_Synchronized = 0x0C,

        /// <summary>
        /// Ancillary input device.
        /// </summary>
        AncillaryInputDevice = 0x0D,

        /// <summary>
        /// Ancillary output device.
        /// </summary>
        AncillaryOutputDevice = 0x0E,

        /// <summary>
        /// Ancillary input-output device.
        /// </summary>
        AncillaryInputOutputDevice = 0x0F,

        /// <summary>
        /// Gemini Panel.
        /// </summary>
        ControlPanel = 0x10,

        // None as well.
        None_FF = 0xFF,

        // Other names of the same values, as the callers write them.
        Unknown = None_00,
        MAX = None_FF,
        Network = NetworkDevice,
        NetworkDevices = NetworkDevice,
        SystemDevices = SystemDevice,
        FireDetectors = FireDetector,
        CallPoints = CallPoint,
        InputModules = InputModule,
        AudioVisualSynchronized = AudioVisual_Synchronized,
        Sounder = AudioVisual_Synchronized,
        AudioVisualNonSynchronized = AudioVisual_NonSynchronized,
        Flasher = AudioVisual_NonSynchronized,
        OutputModules = OutputModule,
        DoorHolders = DoorHolder,
        FireDetectorAudioVisual = FireDetector_AudioVisual,
        FireDetectors_AudioVisual = FireDetector_AudioVisual,
        InputOutputModules = InputOutputModule,
        SmartEvacuationLight = SmartEvacuationLight_Synchronized,
        EvacuationLight = SmartEvacuationLight_Synchronized,
        AncillaryInputDevices = AncillaryInputDevice,
        AncillaryOutputDevices = AncillaryOutputDevice,
        AncillaryInputOutputDevices = AncillaryInputOutputDevice,

        // Device types this catalogue does not hold.
        FireFighterTelephone = None_FF,
        LoopInterface = None_FF,
        TransmitterInterface = None_FF
    }

    /// <summary>
    /// Device variant, stored above the type byte in a DeviceIdentifier. Default is 0x00, so an
    /// identifier without a variant byte reads as the default variant.
    /// </summary>
    public enum DeviceVariant : byte
    {
        /// <summary>
        /// Default or not used, when not applicabale.
        /// </summary>
        Default = 0x00,
    }

    /// <summary>
    /// Variant of the wall sounder module. Red is 0x00, so red identifiers have no fourth byte, and
    /// White (0x01) adds 0x01_00_00_00 to the identifier.
    /// </summary>
    public enum DeviceVariant_AudioVisual_Synchronized_WallSounderModule : byte
    {
        /// <summary>
        /// Red sounder.
        /// </summary>
        Red = 0x00,

        /// <summary>
        /// White sounder.
        /// </summary>
        White = 0x01,
    }
}
