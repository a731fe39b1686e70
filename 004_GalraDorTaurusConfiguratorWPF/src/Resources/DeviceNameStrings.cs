/*
 * Turns a DeviceIdentifier into the display name shown for that device, with each name text
 * fetched through GettextHelper.Devices. The top-level GetString sorts an identifier into one of
 * three families, network, system or child, and hands it to that family's nested class.
 * ChildDevices then branches again on the device type, and every leaf class casts the operational
 * subtype to its own enum and picks a cached string through a switch. Each name is a public static
 * field that runs its GettextHelper lookup once, when its class is initialized. Any subtype
 * without a case falls back to the shared Unknown text instead of throwing.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.WPF.Resources
{
    /// <summary>
    /// Nested static classes mirror the device hierarchy. Each leaf class exposes two GetString
    /// overloads: one takes a typed subtype and does the lookup, and one takes a whole identifier,
    /// checks its type, extracts the subtype and calls the first.
    /// </summary>
    public static class DeviceNameStrings
    {
        #region All Devices

        /// <summary>
        /// Root fallback text. The Unknown fields of ChildDevices, NetworkDevices and SystemDevices
        /// copy this reference when their own classes initialize. Because these fields are not
        /// readonly, assigning a new string here later does not reach those copies.
        /// </summary>
        public static string Unknown = GettextHelper.Devices.GetString("(Unknown)");

        #endregion

        #region Main

        /// <summary>
        /// Never throws for an identifier that fits no family: it returns Unknown. The nested
        /// GetString it calls checks the device type again through GetDeviceType and throws
        /// ArgumentException if that check disagrees with the DeviceIdentifierHelper predicate that
        /// picked the branch.
        /// </summary>
        public static string GetString(DeviceIdentifier identifier)
        {
            // The first matching predicate wins, so an identifier that two predicates accept is
            // named as a network device before a system device, and as a system device before a
            // child device.
            if (DeviceIdentifierHelper.IsNetworkDevice(identifier))
                return DeviceNameStrings.NetworkDevices.GetString(identifier);
            else if (DeviceIdentifierHelper.IsSystemDevice(identifier))
                return DeviceNameStrings.SystemDevices.GetString(identifier);
            else if (DeviceIdentifierHelper.IsChildDevice(identifier))
                return DeviceNameStrings.ChildDevices.GetString(identifier);
            else
                return Unknown;
        }

        #endregion

        #region Child Devices

        /// <summary>
        /// Second-level dispatcher for devices that sit under a network device. Its Unknown is the
        /// fallback that every leaf class below copies.
        /// </summary>
        public static class ChildDevices
        {
            /// <summary>
            /// Copies DeviceNameStrings.Unknown when this class initializes. Reading it triggers
            /// the outer class's static initialization first, so the copy always holds the
            /// looked-up text.
            /// </summary>
            public static string Unknown = DeviceNameStrings.Unknown;

            /// <summary>
            /// Unlike the top-level method, this one throws when the identifier is not a child
            /// type. It only returns Unknown when the type is a child type that has no case below.
            /// </summary>
            public static string GetString(DeviceIdentifier identifier)
            {
                // DeviceTypeHelper decides which types count as child types. A type it accepts but
                // that has no case here reaches the default branch.
                if (!DeviceTypeHelper.IsChildDevice(DeviceIdentifierHelper.GetDeviceType(identifier)))
                    throw new System.ArgumentException("Invalid device identifier");

                // Each case forwards the whole identifier, not just the subtype, so the leaf class
                // repeats the type check and extracts the subtype and any variant itself.
                switch (DeviceIdentifierHelper.GetDeviceType(identifier))
                {
                    case DeviceType.FireDetector: return FireDetectors.GetString(identifier);
                    case DeviceType.CallPoint: return CallPoints.GetString(identifier);
                    case DeviceType.InputModule: return InputModules.GetString(identifier);
                    case DeviceType.AudioVisual_Synchronized: return AudioVisual_Synchronized.GetString(identifier);
                    case DeviceType.AudioVisual_NonSynchronized: return AudioVisual_NonSynchronized.GetString(identifier);
                    case DeviceType.OutputModule: return OutputModules.GetString(identifier);
                    case DeviceType.DoorHolder: return DoorHolders.GetString(identifier);
                    case DeviceType.SmartEvacuationLight_Synchronized: return SmartEvacuationLight_Synchronized.GetString(identifier);
                    case DeviceType.AncillaryInputDevice: return AncillaryInputDevices.GetString(identifier);
                    case DeviceType.AncillaryOutputDevice: return AncillaryOutputDevices.GetString(identifier);
                    case DeviceType.AncillaryInputOutputDevice: return AncillaryInputOutputDevices.GetString(identifier);
                    // Reached only by child types that passed the check above but have no leaf
                    // class, for example a child type added to DeviceType without a matching case
                    // here.
                    default: return Unknown;
                }
            }

            #region Addressable Sounders

            /// <summary>
            /// The switch has no named cases, so every subtype of this type resolves to Unknown.
            /// </summary>
            public static class AudioVisual_NonSynchronized
            {
                public static string Unknown = DeviceNameStrings.ChildDevices.Unknown;

                /// <summary>
                /// With only a default branch, the subtype value has no effect on the result.
                /// </summary>
                public static string GetString(DeviceSubtype_AudioVisual_NonSynchronized subtype)
                {
                    switch (subtype)
                    {
                        default: return Unknown;
                    }
                }

                /// <summary>
                /// Throws ArgumentException unless the identifier's type is
                /// AudioVisual_NonSynchronized, so call it only with identifiers of that type.
                /// </summary>
                public static string GetString(DeviceIdentifier identifier)
                {
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.AudioVisual_NonSynchronized)
                        throw new System.ArgumentException("Invalid device identifier");

                    // A C# enum cast does not check that the value is defined, so any raw subtype
                    // number converts without error and then lands in the default branch.
                    DeviceSubtype_AudioVisual_NonSynchronized subtype = (DeviceSubtype_AudioVisual_NonSynchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);

                    return GetString(subtype);
                }
            }

            #endregion

            #region Conventional Sounders

            /// <summary>
            /// This is the only leaf class whose result also depends on the identifier's variant
            /// byte, and only for the two wall sounder module subtypes.
            /// </summary>
            public static class AudioVisual_Synchronized
            {
                /// <summary>
                /// The switch has no default. Subtypes with no case drop out of it to the Unknown
                /// return at the end instead of throwing.
                /// </summary>
                public static string GetString(DeviceSubtype_AudioVisual_Synchronized subtype, byte variant)
                {
                    switch (subtype)
                    {
                        case DeviceSubtype_AudioVisual_Synchronized.BaseSounder: return BaseSounder;
                        case DeviceSubtype_AudioVisual_Synchronized.BaseSounderBeacon_Red: return BaseSounderBeacon_Red;
                        case DeviceSubtype_AudioVisual_Synchronized.BaseSounderBeacon_White: return BaseSounderBeacon_White;
                        case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule_Link: return WallSounderModule_Link;
                        // Only the White variant gets the white text. Every other variant byte,
                        // including values that are not defined in the variant enum, gets the red
                        // text.
                        case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule_Sounder:
                            // Example: a WallSounderModule_Sounder whose variant byte casts to
                            // White returns WallSounderModule_Sounder_White. Any other byte
                            // returns WallSounderModule_Sounder_Red.
                            if ((DeviceVariant_AudioVisual_Synchronized_WallSounderModule)variant == DeviceVariant_AudioVisual_Synchronized_WallSounderModule.White)
                                return WallSounderModule_Sounder_White;
                            return WallSounderModule_Sounder_Red;
                        // Uses the same White-or-red rule as the sounder case above, applied to
                        // the sounder-beacon texts.
                        case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule_SounderBeacon:
                            if ((DeviceVariant_AudioVisual_Synchronized_WallSounderModule)variant == DeviceVariant_AudioVisual_Synchronized_WallSounderModule.White)
                                return WallSounderModule_SounderBeacon_White;
                            return WallSounderModule_SounderBeacon_Red;
                        // The remaining subtypes ignore the variant byte entirely.
                        case DeviceSubtype_AudioVisual_Synchronized.Beacon: return Beacon;
                    }

                    // Reached for every subtype value that no case above matches, including
                    // undefined values produced by the enum cast.
                    return Unknown;
                }

                /// <summary>
                /// Throws ArgumentException unless the identifier's type is
                /// AudioVisual_Synchronized.
                /// </summary>
                public static string GetString(DeviceIdentifier identifier)
                {
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.AudioVisual_Synchronized)
                        throw new System.ArgumentException("Invalid device identifier");

                    // The cast accepts any number, and unmatched values end at Unknown.
                    DeviceSubtype_AudioVisual_Synchronized subtype = (DeviceSubtype_AudioVisual_Synchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                    // The variant is read for every subtype but is only used by the two wall
                    // sounder module cases.
                    byte variant = (DeviceIdentifierHelper.GetDeviceVariant(identifier));

                    return GetString(subtype, variant);
                }

                /// <summary>
                /// Each text runs one GettextHelper.Devices lookup when this class first
                /// initializes. Later reads return that cached string and do not repeat the lookup.
                /// </summary>
                public static string BaseSounder = GettextHelper.Devices.GetString("TW-BS-01");
                public static string BaseSounderBeacon_Red = GettextHelper.Devices.GetString("TW-BSB-23R-01");
                public static string BaseSounderBeacon_White = GettextHelper.Devices.GetString("TW-BSB-23W-01");
                public static string WallSounderModule_Link = GettextHelper.Devices.GetString("TW-MWSO-01");
                public static string WallSounderModule_Sounder_Red = GettextHelper.Devices.GetString("TW-MWSO-01 + CWS100");
                public static string WallSounderModule_SounderBeacon_Red = GettextHelper.Devices.GetString("TW-MWSO-01 + CWS100-AV");
                public static string WallSounderModule_Sounder_White = GettextHelper.Devices.GetString("TW-MWSO-01 + CWS100(W)");
                public static string WallSounderModule_SounderBeacon_White = GettextHelper.Devices.GetString("TW-MWSO-01 + CWS100-AV(W)");
                public static string Beacon = GettextHelper.Devices.GetString("(Beacon)");
                /// <summary>
                /// Static fields initialize in the order they are declared, so this one is assigned
                /// last. That is harmless, because GetString can only run after initialization has
                /// finished.
                /// </summary>
                public static string Unknown = DeviceNameStrings.ChildDevices.Unknown;
            }

            #endregion

            #region Call Points

            /// <summary>
            /// Maps the two known call point subtypes to their texts and all other subtypes to
            /// Unknown.
            /// </summary>
            public static class CallPoints
            {
                public static string GetString(DeviceSubtype_CallPoint subtype)
                {
                    switch (subtype)
                    {
                        case DeviceSubtype_CallPoint.Default: return Default;
                        case DeviceSubtype_CallPoint.Weatherproof: return Weatherproof;
                        default: return Unknown;
                    }
                }

                /// <summary>
                /// Throws ArgumentException unless the identifier's type is CallPoint. Otherwise it
                /// casts the operational subtype and looks it up.
                /// </summary>
                public static string GetString(DeviceIdentifier identifier)
                {
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.CallPoint)
                        throw new System.ArgumentException("Invalid device identifier");

                    DeviceSubtype_CallPoint subtype = (DeviceSubtype_CallPoint)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);

                    return GetString(subtype);
                }

                /// <summary>
                /// Both texts are fetched once, when the class initializes.
                /// </summary>
                public static string Default = GettextHelper.Devices.GetString("TW-CP-x-01");
                public static string Weatherproof = GettextHelper.Devices.GetString("TW-CPW-x-01");
                public static string Unknown = DeviceNameStrings.ChildDevices.Unknown;
            }

            #endregion

            #region DoorHolders

            /// <summary>
            /// This type has no named cases, so every door holder device resolves to Unknown. An
            /// output module with the DoorHolder subtype gets a named text from OutputModules
            /// instead.
            /// </summary>
            public static class DoorHolders
            {
                public static string GetString(DeviceSubtype_DoorHolder subtype)
                {
                    switch (subtype)
                    {
                        // Returns Unknown whatever subtype is passed in.
                        default: return Unknown;
                    }
                }

                /// <summary>
                /// Throws ArgumentException unless the identifier's type is DoorHolder.
                /// </summary>
                public static string GetString(DeviceIdentifier identifier)
                {
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.DoorHolder)
                        throw new System.ArgumentException("Invalid device identifier");

                    DeviceSubtype_DoorHolder subtype = (DeviceSubtype_DoorHolder)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);

                    return GetString(subtype);
                }

                public static string Unknown = DeviceNameStrings.ChildDevices.Unknown;
            }

            #endregion

            #region Smart Fire Detector

            /// <summary>
            /// Maps fire detector subtypes to texts. The four thermal subtypes share one key, so
            /// they all display alike.
            /// </summary>
            public static class FireDetectors
            {
                /// <summary>
                /// Each of the seven named subtypes returns its own field. Anything else, including
                /// undefined cast values, returns Unknown.
                /// </summary>
                public static string GetString(DeviceSubtype_FireDetector subtype)
                {
                    switch (subtype)
                    {
                        case DeviceSubtype_FireDetector.MultiCriteria: return MultiCriteria;
                        case DeviceSubtype_FireDetector.MultiCriteriaWithCO: return MultiCriteriaWithCO;
                        case DeviceSubtype_FireDetector.Optical: return Optical;
                        case DeviceSubtype_FireDetector.Thermal_Link: return Thermal_Link;
                        case DeviceSubtype_FireDetector.Thermal_HT: return Thermal_HT;
                        case DeviceSubtype_FireDetector.Thermal_RoR: return Thermal_RoR;
                        case DeviceSubtype_FireDetector.Thermal_Static: return Thermal_Static;
                        default: return Unknown;
                    }
                }

                /// <summary>
                /// Throws ArgumentException unless the identifier's type is FireDetector.
                /// </summary>
                public static string GetString(DeviceIdentifier identifier)
                {
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.FireDetector)
                        throw new System.ArgumentException("Invalid device identifier");

                    DeviceSubtype_FireDetector subtype = (DeviceSubtype_FireDetector)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);

                    return GetString(subtype);
                }

                public static string MultiCriteria = GettextHelper.Devices.GetString("TW-DM-01");
                public static string MultiCriteriaWithCO = GettextHelper.Devices.GetString("TW-DMCO-01");
                public static string Optical = GettextHelper.Devices.GetString("TW-DO-01");
                /// <summary>
                /// These four fields are initialized from the same key. Changing the text of one
                /// thermal subtype means changing its own key here, not the shared one.
                /// </summary>
                public static string Thermal_Link = GettextHelper.Devices.GetString("TW-DT-01");
                public static string Thermal_HT = GettextHelper.Devices.GetString("TW-DT-01");
                public static string Thermal_RoR = GettextHelper.Devices.GetString("TW-DT-01");
                public static string Thermal_Static = GettextHelper.Devices.GetString("TW-DT-01");
                public static string Unknown = DeviceNameStrings.ChildDevices.Unknown;
            }

            #endregion

            #region InputModules

            /// <summary>
            /// Input modules have three named subtypes. Other values return Unknown.
            /// </summary>
            public static class InputModules
            {
                public static string GetString(DeviceSubtype_InputModule subtype)
                {
                    switch (subtype)
                    {
                        case DeviceSubtype_InputModule.Default: return Default;
                        case DeviceSubtype_InputModule.KeySwitch: return KeySwitch;
                        case DeviceSubtype_InputModule.HushButton: return HushButton;
                        default: return Unknown;
                    }
                }

                /// <summary>
                /// Throws ArgumentException unless the identifier's type is InputModule.
                /// </summary>
                public static string GetString(DeviceIdentifier identifier)
                {
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.InputModule)
                        throw new System.ArgumentException("Invalid device identifier");

                    DeviceSubtype_InputModule subtype = (DeviceSubtype_InputModule)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);

                    return GetString(subtype);
                }

                /// <summary>
                /// Fetched once, when the class initializes.
                /// </summary>
                public static string Default = GettextHelper.Devices.GetString("TW-MI-S-01");
                public static string KeySwitch = GettextHelper.Devices.GetString("TW-KS-01");
                public static string HushButton = GettextHelper.Devices.GetString("TW-HB-01");
                public static string Unknown = DeviceNameStrings.ChildDevices.Unknown;
            }

            #endregion

            #region OutputModules

            /// <summary>
            /// Output modules have four named subtypes. Other values return Unknown.
            /// </summary>
            public static class OutputModules
            {
                public static string GetString(DeviceSubtype_OutputModule subtype)
                {
                    switch (subtype)
                    {
                        case DeviceSubtype_OutputModule.Out_24V: return Out24V;
                        case DeviceSubtype_OutputModule.Out_220V: return Out220V;
                        case DeviceSubtype_OutputModule.RemoteIndicator: return RemoteIndicator;
                        // This is the output-module subtype named DoorHolder, not the separate
                        // DoorHolder device type, which resolves to Unknown.
                        case DeviceSubtype_OutputModule.DoorHolder: return DoorHolder;
                        default: return Unknown;
                    }
                }

                /// <summary>
                /// Throws ArgumentException unless the identifier's type is OutputModule.
                /// </summary>
                public static string GetString(DeviceIdentifier identifier)
                {
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.OutputModule)
                        throw new System.ArgumentException("Invalid device identifier");

                    DeviceSubtype_OutputModule subtype = (DeviceSubtype_OutputModule)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);

                    return GetString(subtype);
                }

                /// <summary>
                /// Some keys here are written in parentheses and some are not. Each is passed to
                /// GettextHelper.Devices.GetString exactly as written.
                /// </summary>
                public static string Out24V = GettextHelper.Devices.GetString("TW-MO-SB-01");
                public static string Out220V = GettextHelper.Devices.GetString("(OutModule220V)");
                public static string RemoteIndicator = GettextHelper.Devices.GetString("TW-RI-01");
                public static string DoorHolder = GettextHelper.Devices.GetString("TW-DH-01");
                public static string Unknown = DeviceNameStrings.ChildDevices.Unknown;
            }

            #endregion

            #region Smart Evacuation Light

            /// <summary>
            /// Holds the longest mapping in this file. The switch cases and the fields below are
            /// grouped the same way, so a new subtype needs both a case and a field.
            /// </summary>
            public static class SmartEvacuationLight_Synchronized
            {
                /// <summary>
                /// Each named subtype returns its own field. Anything else, including undefined
                /// cast values, returns Unknown.
                /// </summary>
                public static string GetString(DeviceSubtype_SmartEvacuationLight_Synchronized subtype)
                {
                    switch (subtype)
                    {
                        // The blank lines separate groups. Case order does not affect the result,
                        // because each case value is distinct.
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.AdaptiveSign: return AdaptiveSign;

                        // Non-dimmable control gear: the link and default entries come first, then
                        // the CGMND_ fixtures.
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_NotDimmable_Link: return ControlGearModule_NotDimmable_Link;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_NotDimmable_Default: return ControlGearModule_NotDimmable_Default;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_CinemaTypeExit_WhiteAlluminiumBody: return CGMND_CinemaTypeExit_WhiteAlluminiumBody;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_CinemaTypeExit_AlluminiumBody: return CGMND_CinemaTypeExit_AlluminiumBody;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_SurfaceMountedCeilingDSExit: return CGMND_SurfaceMountedCeilingDSExit;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_MultipleMountBladeExitSign: return CGMND_MultipleMountBladeExitSign;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_WhiteDieCastLuminaireWalkways: return CGMND_WhiteDieCastLuminaireWalkways;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_AnthraziteDieCastLuminaireWalkways: return CGMND_AnthraziteDieCastLuminaireWalkways;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_CompactBulkheadPrismaticDiffuser: return CGMND_CompactBulkheadPrismaticDiffuser;

                        // Dimmable control gear: the link and default entries come first, then the
                        // CGMD_ fixtures. The CGMND_ flood lights at the end of this group are
                        // still non-dimmable entries despite their position.
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_Dimmable_Link: return ControlGearModule_Dimmable_Link;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_Dimmable_Default: return ControlGearModule_Dimmable_Default;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_RecessedDownLighter_EscapeCorridorLens: return CGMD_RecessedDownLighter_EscapeCorridorLens;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_RecessedDownLighter_AntiPanicLens: return CGMD_RecessedDownLighter_AntiPanicLens;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_RecessedDownLighter_HighOutputLevelLens: return CGMD_RecessedDownLighter_HighOutputLevelLens;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_SurfaceMountedDownLighter_EscapeCorridorLens: return CGMD_SurfaceMountedDownLighter_EscapeCorridorLens;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_SurfaceMountedDownLighter_AntiPanicLens: return CGMD_SurfaceMountedDownLighter_AntiPanicLens;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_SurfaceMountedDownLighter_HighOutputLevelLens: return CGMD_SurfaceMountedDownLighter_HighOutputLevelLens;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_RoundBulkHead_WhiteBase: return CGMD_RoundBulkHead_WhiteBase;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_RoundBulkHead_WhiteBase_MotionDetector: return CGMD_RoundBulkHead_WhiteBase_MotionDetector;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_RoundBulkHead_SilverBase: return CGMD_RoundBulkHead_SilverBase;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_RoundBulkHead_SilverBase_MotionDetector: return CGMD_RoundBulkHead_SilverBase_MotionDetector;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_InstallableConversionLED: return CGMD_InstallableConversionLED;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_WallSurfaceExitBox: return CGMD_WallSurfaceExitBox;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_WallRecessedExitBox: return CGMD_WallRecessedExitBox;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_CeilingExitBox22M: return CGMD_CeilingExitBox22M;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_CeilingExitBox34M: return CGMD_CeilingExitBox34M;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_AntiPanicFloodLight10W: return CGMND_AntiPanicFloodLight10W;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_AntiPanicFloodLight30W: return CGMND_AntiPanicFloodLight30W;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_AntiPanicFloodLight50W: return CGMND_AntiPanicFloodLight50W;

                        // The last group of CGMD_ entries, mirrored by the last group of fields
                        // below.
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_IP65ExternalBulkhead: return CGMD_IP65ExternalBulkhead;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_IP65FresnelDiffuserBulkhead: return CGMD_IP65FresnelDiffuserBulkhead;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_PCSingleDoubleSideLegends: return CGMD_PCSingleDoubleSideLegends;

                        // Reached for any subtype without a case.
                        default: return Unknown;
                    }
                }

                /// <summary>
                /// Throws ArgumentException unless the identifier's type is
                /// SmartEvacuationLight_Synchronized.
                /// </summary>
                public static string GetString(DeviceIdentifier identifier)
                {
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.SmartEvacuationLight_Synchronized)
                        throw new System.ArgumentException("Invalid device identifier");

                    // The cast accepts any number, and unmatched values end at Unknown.
                    DeviceSubtype_SmartEvacuationLight_Synchronized subtype = (DeviceSubtype_SmartEvacuationLight_Synchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);

                    return GetString(subtype);
                }

                /// <summary>
                /// Every field below runs one lookup when this class initializes, so a large class
                /// like this one does all of its lookups on first use.
                /// </summary>
                public static string AdaptiveSign = GettextHelper.Devices.GetString("(AdaptiveSign)");

                /// <summary>
                /// The link and default entries use parenthesized keys, while the fixtures use
                /// part-code keys, all passed unchanged.
                /// </summary>
                public static string ControlGearModule_NotDimmable_Link = GettextHelper.Devices.GetString("(ControlGearModule_NotDimmable_Link)");
                public static string ControlGearModule_NotDimmable_Default = GettextHelper.Devices.GetString("(ControlGearModule_NotDimmable_Default)");
                public static string CGMND_CinemaTypeExit_WhiteAlluminiumBody = GettextHelper.Devices.GetString("SE-SS-BES-3SWAAB");
                public static string CGMND_CinemaTypeExit_AlluminiumBody = GettextHelper.Devices.GetString("SE-SS-BES-3SSAAB");
                public static string CGMND_SurfaceMountedCeilingDSExit = GettextHelper.Devices.GetString("SE-SS-DEB-3SWBAA");
                public static string CGMND_MultipleMountBladeExitSign = GettextHelper.Devices.GetString("SE-SS-BES-3SWAAA");
                public static string CGMND_WhiteDieCastLuminaireWalkways = GettextHelper.Devices.GetString("SE-EL-EBH-3WWXCS");
                public static string CGMND_AnthraziteDieCastLuminaireWalkways = GettextHelper.Devices.GetString("SE-EL-EBH-3WBXCS");
                public static string CGMND_CompactBulkheadPrismaticDiffuser = GettextHelper.Devices.GetString("SE-EL-CBH-3HWXCS");

                /// <summary>
                /// The dimmable link and default entries follow the same parenthesized-key pattern
                /// as the non-dimmable ones above.
                /// </summary>
                public static string ControlGearModule_Dimmable_Link = GettextHelper.Devices.GetString("(ControlGearModule_Dimmable_Link)");
                public static string ControlGearModule_Dimmable_Default = GettextHelper.Devices.GetString("(ControlGearModule_Dimmable_Default)");
                public static string CGMD_RecessedDownLighter_EscapeCorridorLens = GettextHelper.Devices.GetString("SE-EL-RDL-3SWXDC");
                public static string CGMD_RecessedDownLighter_AntiPanicLens = GettextHelper.Devices.GetString("SE-EL-RDL-3SWXDA");
                public static string CGMD_RecessedDownLighter_HighOutputLevelLens = GettextHelper.Devices.GetString("SE-EL-RDL-3SWXDB");
                public static string CGMD_SurfaceMountedDownLighter_EscapeCorridorLens = GettextHelper.Devices.GetString("SE-EL-SDL-3SWXDC");
                public static string CGMD_SurfaceMountedDownLighter_AntiPanicLens = GettextHelper.Devices.GetString("SE-EL-SDL-3SWXDA");
                public static string CGMD_SurfaceMountedDownLighter_HighOutputLevelLens = GettextHelper.Devices.GetString("SE-EL-SDL-3SWXDB");
                public static string CGMD_RoundBulkHead_WhiteBase = GettextHelper.Devices.GetString("SE-EL-RBH-3SWXDS");
                public static string CGMD_RoundBulkHead_WhiteBase_MotionDetector = GettextHelper.Devices.GetString("SE-EL-RBH-3SWXDM");
                public static string CGMD_RoundBulkHead_SilverBase = GettextHelper.Devices.GetString("SE-EL-RBH-3SSXDS");
                public static string CGMD_RoundBulkHead_SilverBase_MotionDetector = GettextHelper.Devices.GetString("SE-EL-RBH-3SSXDM");
                public static string CGMD_InstallableConversionLED = GettextHelper.Devices.GetString("SE-EL-CON-3SWXAS");
                public static string CGMD_WallSurfaceExitBox = GettextHelper.Devices.GetString("SE-SS-SEB-3SWAAA");
                public static string CGMD_WallRecessedExitBox = GettextHelper.Devices.GetString("SE-SS-REB-3SWAAA");
                public static string CGMD_CeilingExitBox22M = GettextHelper.Devices.GetString("SE-EL-SEB-3SSAAA");
                public static string CGMD_CeilingExitBox34M = GettextHelper.Devices.GetString("SE-EL-SEB-3SSACA");
                public static string CGMND_AntiPanicFloodLight10W = GettextHelper.Devices.GetString("SE-EL-APF-3WGXES");
                public static string CGMND_AntiPanicFloodLight30W = GettextHelper.Devices.GetString("SE-EL-APF-3WGXFS");
                public static string CGMND_AntiPanicFloodLight50W = GettextHelper.Devices.GetString("SE-EL-APF-3WGXGS");

                public static string CGMD_IP65ExternalBulkhead = GettextHelper.Devices.GetString("SE-EL-SBH-3WWXAS");
                public static string CGMD_IP65FresnelDiffuserBulkhead = GettextHelper.Devices.GetString("SE-EL-GBH-3WWXBS");
                public static string CGMD_PCSingleDoubleSideLegends = GettextHelper.Devices.GetString("SE-EL-MBH-3WWXBX");

                /// <summary>
                /// Declared last, so it is assigned after every other field in this class.
                /// </summary>
                public static string Unknown = DeviceNameStrings.ChildDevices.Unknown;
            }

            #endregion

            #region AncillaryInputDevices

            /// <summary>
            /// Only one ancillary input subtype has a name. Every other value returns Unknown.
            /// </summary>
            public static class AncillaryInputDevices
            {
                public static string GetString(DeviceSubtype_AncillaryInputDevice subtype)
                {
                    switch (subtype)
                    {
                        // The one named case.
                        case DeviceSubtype_AncillaryInputDevice.WaterLeakageDetector: return WaterLeakageDetector;
                        default: return Unknown;
                    }
                }

                /// <summary>
                /// Throws ArgumentException unless the identifier's type is AncillaryInputDevice.
                /// </summary>
                public static string GetString(DeviceIdentifier identifier)
                {
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.AncillaryInputDevice)
                        throw new System.ArgumentException("Invalid device identifier");

                    DeviceSubtype_AncillaryInputDevice subtype = (DeviceSubtype_AncillaryInputDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);

                    return GetString(subtype);
                }

                /// <summary>
                /// Fetched once, when the class initializes.
                /// </summary>
                public static string WaterLeakageDetector = GettextHelper.Devices.GetString("(WaterLeakageDetector)");
                public static string Unknown = DeviceNameStrings.ChildDevices.Unknown;
            }

            #endregion

            #region AncillaryOutputDevices

            /// <summary>
            /// The switch has no named cases, so every ancillary output subtype resolves to
            /// Unknown.
            /// </summary>
            public static class AncillaryOutputDevices
            {
                public static string GetString(DeviceSubtype_AncillaryOutputDevice subtype)
                {
                    switch (subtype)
                    {
                        default: return Unknown;
                    }
                }

                /// <summary>
                /// Throws ArgumentException unless the identifier's type is AncillaryOutputDevice.
                /// </summary>
                public static string GetString(DeviceIdentifier identifier)
                {
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.AncillaryOutputDevice)
                        throw new System.ArgumentException("Invalid device identifier");

                    DeviceSubtype_AncillaryOutputDevice subtype = (DeviceSubtype_AncillaryOutputDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);

                    return GetString(subtype);
                }

                public static string Default = GettextHelper.Devices.GetString("(Default)");
                public static string Unknown = DeviceNameStrings.ChildDevices.Unknown;
            }

            #endregion

            #region AncillaryInputOutputDevices

            /// <summary>
            /// The switch has no named cases, so every ancillary input/output subtype resolves to
            /// Unknown.
            /// </summary>
            public static class AncillaryInputOutputDevices
            {
                public static string GetString(DeviceSubtype_AncillaryInputOutputDevice subtype)
                {
                    switch (subtype)
                    {
                        default: return Unknown;
                    }
                }

                /// <summary>
                /// Throws ArgumentException unless the identifier's type is
                /// AncillaryInputOutputDevice.
                /// </summary>
                public static string GetString(DeviceIdentifier identifier)
                {
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.AncillaryInputOutputDevice)
                        throw new System.ArgumentException("Invalid device identifier");

                    DeviceSubtype_AncillaryInputOutputDevice subtype = (DeviceSubtype_AncillaryInputOutputDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);

                    return GetString(subtype);
                }

                public static string Default = GettextHelper.Devices.GetString("(Default)");
                public static string Unknown = DeviceNameStrings.ChildDevices.Unknown;
            }

            #endregion
        }

        #endregion

        #region Network Devices

        /// <summary>
        /// First-level family class for network devices. Its Unknown comes straight from
        /// DeviceNameStrings, not from ChildDevices.
        /// </summary>
        public static class NetworkDevices
        {
            /// <summary>
            /// The switch, not similarity of names, decides the text. For example, VegaExpander
            /// returns ConventionalExpander, while VegaExpander_Mark2 returns Expander.
            /// </summary>
            public static string GetString(DeviceSubtype_NetworkDevice subtype)
            {
                switch (subtype)
                {
                    // The enum member and the field it returns have different names here and in
                    // several cases below, so match by the case line rather than by the name.
                    case DeviceSubtype_NetworkDevice.VegaExpander: return ConventionalExpander;
                    case DeviceSubtype_NetworkDevice.VegaExpander_Mark2: return Expander;
                    case DeviceSubtype_NetworkDevice.Translator: return VegaTranslator;
                    // Translator_Lite and EvmeriaTranslator use fields built from the same key, so
                    // the two subtypes display alike.
                    case DeviceSubtype_NetworkDevice.Translator_Lite: return EvmeriaTranslator_Lite;
                    case DeviceSubtype_NetworkDevice.EvmeriaTranslator: return EvmeriaTranslator;
                    case DeviceSubtype_NetworkDevice.EvacuationHub: return EvacuationHub_Vega;
                    case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria: return EvacuationHub_Evmeria;
                    case DeviceSubtype_NetworkDevice.EvmeriaExpander: return EvmeriaExpander;
                    case DeviceSubtype_NetworkDevice.EvacuationExpander: return EvacuationExpander_Vega;
                    case DeviceSubtype_NetworkDevice.EvacuationExpander_Evmeria: return EvacuationExpander_Evmeria;
                    // The ZenneNo subtype returns the field of the same name, whose key is spelled
                    // differently from the member name.
                    case DeviceSubtype_NetworkDevice.ZenneNo: return ZenneNo;
                    case DeviceSubtype_NetworkDevice.BasicCoordinator: return BasicCoordinator;
                    // TranslatorMark2 and ExpanderMark2 are separate enum members from
                    // VegaExpander_Mark2 above, and each has its own field.
                    case DeviceSubtype_NetworkDevice.TranslatorMark2: return VegaTranslator_Mark2;
                    case DeviceSubtype_NetworkDevice.ExpanderMark2: return Expander_Mark2;
                    // Reached for undefined cast values and for any network subtype without a
                    // case.
                    default: return Unknown;
                }
            }

            /// <summary>
            /// Throws ArgumentException unless GetDeviceType returns NetworkDevice. The top-level
            /// GetString chose this branch using IsNetworkDevice instead.
            /// </summary>
            public static string GetString(DeviceIdentifier identifier)
            {
                if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.NetworkDevice)
                    throw new System.ArgumentException("Invalid device identifier");

                DeviceSubtype_NetworkDevice subtype = (DeviceSubtype_NetworkDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);

                return GetString(subtype);
            }

            /// <summary>
            /// Each text runs one GettextHelper.Devices lookup when NetworkDevices first
            /// initializes. The result is cached in this field.
            /// </summary>
            public static string ConventionalExpander = GettextHelper.Devices.GetString("TW-MEC-01");
            public static string Expander = GettextHelper.Devices.GetString("TW-ME-01");
            public static string VegaTranslator = GettextHelper.Devices.GetString("TW-MTI-01");
            /// <summary>
            /// This field and the next share one key, which is why the two translator subtypes show
            /// the same text.
            /// </summary>
            public static string EvmeriaTranslator_Lite = GettextHelper.Devices.GetString("TM-Evmeria");
            public static string EvmeriaTranslator = GettextHelper.Devices.GetString("TM-Evmeria");
            public static string EvacuationHub_Vega = GettextHelper.Devices.GetString("EvacHub-Vega");
            public static string EvacuationHub_Evmeria = GettextHelper.Devices.GetString("EvacHub-Evmeria");
            public static string EvmeriaExpander = GettextHelper.Devices.GetString("Expander (Evmeria)");
            public static string EvacuationExpander_Vega = GettextHelper.Devices.GetString("EvacExpander (Vega)");
            public static string EvacuationExpander_Evmeria = GettextHelper.Devices.GetString("EvacExpander (Evmeria)");
            public static string ZenneNo = GettextHelper.Devices.GetString("TM-Talmenex");
            public static string BasicCoordinator = GettextHelper.Devices.GetString("BasicCoordinator");
            public static string VegaTranslator_Mark2 = GettextHelper.Devices.GetString("TW-MTI-01 (Mark2)");
            public static string Expander_Mark2 = GettextHelper.Devices.GetString("TW-ME-01 (Mark2)");
            /// <summary>
            /// Copies the root Unknown when this class initializes. Reassigning the root field
            /// later does not change this copy.
            /// </summary>
            public static string Unknown = DeviceNameStrings.Unknown;
        }

        #endregion

        #region System Devices

        /// <summary>
        /// First-level family class for system devices. Only one subtype has a name.
        /// </summary>
        public static class SystemDevices
        {
            /// <summary>
            /// InterfaceDongle is the only named case. Every other value returns Unknown.
            /// </summary>
            public static string GetString(DeviceSubtype_SystemDevice subtype)
            {
                switch (subtype)
                {
                    case DeviceSubtype_SystemDevice.InterfaceDongle: return InterfaceDongle;
                    default: return Unknown;
                }
            }

            /// <summary>
            /// Throws ArgumentException unless GetDeviceType returns SystemDevice. The top-level
            /// GetString chose this branch using IsSystemDevice instead.
            /// </summary>
            public static string GetString(DeviceIdentifier identifier)
            {
                if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.SystemDevice)
                    throw new System.ArgumentException("Invalid device identifier");

                DeviceSubtype_SystemDevice subtype = (DeviceSubtype_SystemDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);

                return GetString(subtype);
            }

            /// <summary>
            /// Copies the root Unknown. Unlike the other classes, it is declared before the named
            /// text, which does not matter, because neither field reads the other.
            /// </summary>
            public static string Unknown = DeviceNameStrings.Unknown;
            public static string InterfaceDongle = GettextHelper.Devices.GetString("(InterfaceDongle)");
        }

        #endregion
    }
}
