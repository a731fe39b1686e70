/*
 * Turns a device identifier into a translated, human-readable description for the WPF user
 * interface. The outer GetString sorts the identifier into network, system or child device and
 * hands it to the matching nested class. ChildDevices then splits further by device type, with one
 * class per type. Each of these classes has a GetString(identifier) that checks the device type,
 * throws ArgumentException on a mismatch and casts the operational subtype to its own enum. It
 * also has a GetString(subtype) switch that picks one of its static strings or falls back to its
 * own Unknown text. Every text is looked up through GettextHelper.Devices once, when its static
 * class is initialized, and kept in a public static field.
 */
using System;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;


namespace GalraDor.TaurusConfigurator.WPF.Resources
{
    /// <summary>
    /// A static class, so it is never instantiated. When the category or device type is already
    /// known, callers can use the nested classes directly and skip the dispatch below.
    /// </summary>
    public static class DeviceDescriptionStrings
    {
        /// <summary>
        /// Fallback text for identifiers that fit no category. ChildDevices.Unknown copies this
        /// reference when ChildDevices is initialized, so both return the same string object.
        /// </summary>
        public static string Unknown = GettextHelper.Devices.GetString("(Unknown)");

        /// <summary>
        /// Returns a description for any identifier. The category tests only choose the nested
        /// class. That class checks the device type again and can still throw ArgumentException if
        /// GetDeviceType disagrees with the category test that selected it.
        /// </summary>
        public static string GetString(DeviceIdentifier identifier)
        {
            // The tests run in this order, so an identifier that passes more than one is treated
            // first as a network device, then as a system device. Only an identifier that passes
            // none gets the outer Unknown text.
            if (DeviceIdentifierHelper.IsNetworkDevice(identifier))
                return NetworkDevices.GetString(identifier);
            else if (DeviceIdentifierHelper.IsSystemDevice(identifier))
                return SystemDevices.GetString(identifier);
            else if (DeviceIdentifierHelper.IsChildDevice(identifier))
                return ChildDevices.GetString(identifier);
            else
                return Unknown;
        }

        /// <summary>
        /// Descriptions for child devices, split by DeviceType into one nested class per type. Each
        /// nested class validates the type again, so it can also be called on its own.
        /// </summary>
        public static class ChildDevices
        {
            /// <summary>
            /// Same string object as the outer Unknown, returned when a child device type has no
            /// case in the switch below.
            /// </summary>
            public static string Unknown = DeviceDescriptionStrings.Unknown;

            /// <summary>
            /// Checks that the identifier's device type is a child type, then forwards the
            /// identifier to the class for that type. That class does its own type check and
            /// subtype lookup.
            /// </summary>
            public static string GetString(DeviceIdentifier identifier)
            {
                // The outer GetString only gets here after IsChildDevice on the identifier, but a
                // direct caller may pass anything. A non-child type stops here with
                // ArgumentException instead of reaching the default branch.
                if (!DeviceTypeHelper.IsChildDevice(DeviceIdentifierHelper.GetDeviceType(identifier)))
                    throw new ArgumentException("Invalid device identifier");

                // Each case forwards the whole identifier rather than the type alone. The nested
                // class also needs the subtype from it, and for synchronized audio-visual devices
                // the variant too.
                switch (DeviceIdentifierHelper.GetDeviceType(identifier))
                {
                    case DeviceType.FireDetector:
                        return FireDetectors.GetString(identifier);

                    case DeviceType.CallPoint:
                        return CallPoints.GetString(identifier);

                    case DeviceType.InputModule:
                        return InputModules.GetString(identifier);

                    case DeviceType.AudioVisual_Synchronized:
                        return AudioVisual_Synchronized.GetString(identifier);

                    case DeviceType.AudioVisual_NonSynchronized:
                        return AudioVisual_NonSynchronized.GetString(identifier);

                    case DeviceType.OutputModule:
                        return OutputModules.GetString(identifier); 
                    
                    case DeviceType.DoorHolder:
                        return DoorHolders.GetString(identifier);

                    case DeviceType.SmartEvacuationLight_Synchronized:
                        return SmartEvacuationLight_Synchronized.GetString(identifier);

                    case DeviceType.AncillaryInputDevice:
                        return AncillaryInputDevices.GetString(identifier);

                    case DeviceType.AncillaryOutputDevice:
                        return AncillaryOutputDevices.GetString(identifier);

                    case DeviceType.AncillaryInputOutputDevice:
                        return AncillaryInputOutputDevices.GetString(identifier);

                    // Reached by a type that DeviceTypeHelper counts as a child type but that has
                    // no case above. Such a device gets the generic unknown text rather than an
                    // exception.
                    default:
                        return Unknown;
                }
            }

            /// <summary>
            /// Non-synchronized audio-visual devices have no named subtypes here, so every
            /// identifier this class accepts ends in its Unknown text.
            /// </summary>
            public static class AudioVisual_NonSynchronized
            {
                public static string Unknown = GettextHelper.Devices.GetString("Unknown audio-visual (not synchronized) device");

                /// <summary>
                /// The switch holds only a default branch, so the subtype value never changes the
                /// result. A named subtype would need its own field and case, as in the other
                /// classes.
                /// </summary>
                public static string GetString(DeviceSubtype_AudioVisual_NonSynchronized subtype)
                {
                    switch (subtype)
                    {
                        default:
                            return Unknown;
                    }
                }

                /// <summary>
                /// Rejects with ArgumentException any identifier whose device type is not
                /// AudioVisual_NonSynchronized, then reads and casts the operational subtype.
                /// </summary>
                public static string GetString(DeviceIdentifier identifier)
                {
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.AudioVisual_NonSynchronized)
                        throw new ArgumentException("Invalid device identifier");

                    // A cast to an enum does not check that the number is a defined member.
                    // Whatever subtype value the helper returns reaches the switch, and an
                    // undefined value lands in the default branch.
                    DeviceSubtype_AudioVisual_NonSynchronized subtype = (DeviceSubtype_AudioVisual_NonSynchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                    return GetString(subtype);
                }
            }
            /// <summary>
            /// The only child type whose text depends on the variant byte in the identifier as well
            /// as on the subtype.
            /// </summary>
            public static class AudioVisual_Synchronized
            {
                public static string BaseSounder = GettextHelper.Devices.GetString("Base sounder");
                public static string BaseSounderBeacon_Red = GettextHelper.Devices.GetString("Base sounder with red beacon");
                public static string BaseSounderBeacon_White = GettextHelper.Devices.GetString("Base sounder with white beacon");
                public static string WallSounderModule_Link = GettextHelper.Devices.GetString("Wall sounder module (link)");
                public static string WallSounderModule_Sounder_Red = GettextHelper.Devices.GetString("Red Wall sounder module");
                public static string WallSounderModule_SounderBeacon_Red = GettextHelper.Devices.GetString("Red wall sounder with beacon module");
                public static string WallSounderModule_Sounder_White = GettextHelper.Devices.GetString("White wall sounder module");
                public static string WallSounderModule_SounderBeacon_White = GettextHelper.Devices.GetString("White wall sounder with beacon module");
                public static string Beacon = GettextHelper.Devices.GetString("Beacon");
                
                public static string Unknown = GettextHelper.Devices.GetString("Unknown audio-visual (synchronized) device");

                /// <summary>
                /// Most subtypes map straight to one text and ignore the variant. Only the two wall
                /// sounder module subtypes read it, to choose between the white and red texts.
                /// </summary>
                public static string GetString(DeviceSubtype_AudioVisual_Synchronized subtype, byte variant)
                {
                    switch (subtype)
                    {
                        case DeviceSubtype_AudioVisual_Synchronized.BaseSounder:                        return BaseSounder;
                        case DeviceSubtype_AudioVisual_Synchronized.BaseSounderBeacon_Red:              return BaseSounderBeacon_Red;
                        case DeviceSubtype_AudioVisual_Synchronized.BaseSounderBeacon_White:            return BaseSounderBeacon_White;
                        case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule_Link:             return WallSounderModule_Link;
                        case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule_Sounder:
                            // Only the White variant gives the white text. Every other byte,
                            // including values that are not defined members of the variant enum,
                            // gives the red text. For example, WallSounderModule_Sounder with the
                            // White variant yields "White wall sounder module", and the same
                            // subtype with any other variant yields "Red Wall sounder module".
                            switch ((DeviceVariant_AudioVisual_Synchronized_WallSounderModule)variant)
                            {
                                case DeviceVariant_AudioVisual_Synchronized_WallSounderModule.White:    return WallSounderModule_Sounder_White;
                                default:                                                                return WallSounderModule_Sounder_Red;
                            }
                        // White picks the white sounder-with-beacon text and anything else the red
                        // one. Each inner switch returns from every branch, which C# requires so
                        // that control cannot fall through into the next outer case.
                        case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule_SounderBeacon:
                            switch ((DeviceVariant_AudioVisual_Synchronized_WallSounderModule)variant)
                            {
                                case DeviceVariant_AudioVisual_Synchronized_WallSounderModule.White:    return WallSounderModule_SounderBeacon_White;
                                default:                                                                return WallSounderModule_SounderBeacon_Red;
                            }
                        case DeviceSubtype_AudioVisual_Synchronized.Beacon:                             return Beacon;
                        // Subtype values with no case here, including undefined numbers that came
                        // through the cast, give this class's Unknown text whatever the variant
                        // is.
                        default:                                                                        return Unknown;
                    }
                }

                /// <summary>
                /// Checks the type, then reads both the subtype and the variant from the identifier
                /// and passes them to the two-argument overload.
                /// </summary>
                public static string GetString(DeviceIdentifier identifier)
                {
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.AudioVisual_Synchronized)
                        throw new ArgumentException("Invalid device identifier");

                    DeviceSubtype_AudioVisual_Synchronized subtype = (DeviceSubtype_AudioVisual_Synchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                    // The variant is read for every subtype, even though the switch uses it only
                    // for wall sounder modules.
                    byte variant = DeviceIdentifierHelper.GetDeviceVariant(identifier);

                    return GetString(subtype, variant);
                }
            }
            /// <summary>
            /// Call point descriptions. Unlike the synchronized audio-visual class, nothing here
            /// depends on the variant.
            /// </summary>
            public static class CallPoints
            {
                public static string Default = GettextHelper.Devices.GetString("Call point");
                public static string Weatherproof = GettextHelper.Devices.GetString("Call point Weatherproof");

                public static string Unknown = GettextHelper.Devices.GetString("Unknown call point device");

                /// <summary>
                /// Default and Weatherproof are the only named call point subtypes. Any other
                /// value, defined or not, returns Unknown.
                /// </summary>
                public static string GetString(DeviceSubtype_CallPoint subtype)
                {
                    switch (subtype)
                    {
                        case DeviceSubtype_CallPoint.Default:   return Default;
                        case DeviceSubtype_CallPoint.Weatherproof:        return Weatherproof;
                        default:                                                    return Unknown;
                    }
                }

                /// <summary>
                /// Only call-point identifiers are accepted. Any other type throws
                /// ArgumentException before the subtype is read.
                /// </summary>
                public static string GetString(DeviceIdentifier identifier)
                {
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.CallPoint)
                        throw new ArgumentException("Invalid device identifier");

                    DeviceSubtype_CallPoint subtype = (DeviceSubtype_CallPoint)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                    return GetString(subtype);
                }
            }

            /// <summary>
            /// Devices whose DeviceType is DoorHolder always get the unknown door holder text here,
            /// whatever their subtype. The separate "Door holder" text in OutputModules is used
            /// only for the output-module subtype of that name.
            /// </summary>
            public static class DoorHolders
            {
                public static string Unknown = GettextHelper.Devices.GetString("Unknown door holder");

                public static string GetString(DeviceSubtype_DoorHolder subtype)
                {
                    switch (subtype)
                    {
                        default:
                            return Unknown;
                    }
                }

                public static string GetString(DeviceIdentifier identifier)
                {
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.DoorHolder)
                        throw new ArgumentException("Invalid device identifier");

                    DeviceSubtype_DoorHolder subtype = (DeviceSubtype_DoorHolder)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                    return GetString(subtype);
                }
            }

            /// <summary>
            /// Fire detector descriptions, one per named subtype. The temperatures in the thermal
            /// texts are fixed parts of the lookup strings, not computed values.
            /// </summary>
            public static class FireDetectors
            {
                public static string MultiCriteria = GettextHelper.Devices.GetString("Multi-criteria detector");
                public static string MultiCriteriaWithCO = GettextHelper.Devices.GetString("Multi-criteria detector with CO");
                public static string Optical = GettextHelper.Devices.GetString("Optical detector");
                public static string Thermal_Link = GettextHelper.Devices.GetString("Thermal detector (link)");
                public static string Thermal_HT = GettextHelper.Devices.GetString("Thermal detector (High Temperature 78°C)");
                public static string Thermal_RoR = GettextHelper.Devices.GetString("Thermal detector (Rate of Rise)");
                public static string Thermal_Static = GettextHelper.Devices.GetString("Thermal detector (Static 58°C)");

                public static string Unknown = GettextHelper.Devices.GetString("Unknown fire detector");

                /// <summary>
                /// Seven named subtypes map to seven texts. Any other value, whether an undefined
                /// number or an enum member without a case here, returns Unknown.
                /// </summary>
                public static string GetString(DeviceSubtype_FireDetector subtype)
                {
                    switch (subtype)
                    {
                        case DeviceSubtype_FireDetector.MultiCriteria:    return MultiCriteria;
                        case DeviceSubtype_FireDetector.MultiCriteriaWithCO:    return MultiCriteriaWithCO;
                        case DeviceSubtype_FireDetector.Optical:          return Optical;
                        case DeviceSubtype_FireDetector.Thermal_Link:          return Thermal_Link;
                        case DeviceSubtype_FireDetector.Thermal_HT:          return Thermal_HT;
                        case DeviceSubtype_FireDetector.Thermal_RoR:          return Thermal_RoR;
                        case DeviceSubtype_FireDetector.Thermal_Static:          return Thermal_Static;
                        default:                                                    return Unknown;
                    }
                }

                /// <summary>
                /// Checks that the type is FireDetector, casts the operational subtype and returns
                /// its text.
                /// </summary>
                public static string GetString(DeviceIdentifier identifier)
                {
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.FireDetector)
                        throw new ArgumentException("Invalid device identifier");

                    DeviceSubtype_FireDetector subtype = (DeviceSubtype_FireDetector)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                    return GetString(subtype);
                }
            }

            /// <summary>
            /// Input module descriptions. The Default field is reached through the enum member
            /// DefaultInputModule, so the field name and the member name differ.
            /// </summary>
            public static class InputModules
            {
                public static string Default = GettextHelper.Devices.GetString("Supervised input module");
                public static string KeySwitch = GettextHelper.Devices.GetString("Key Switch");
                public static string HushButton = GettextHelper.Devices.GetString("Hush Button");

                public static string Unknown = GettextHelper.Devices.GetString("Unknown input module");
                

                /// <summary>
                /// Three named subtypes, each mapped to its own field. Other values, including
                /// undefined numbers from the cast below, return Unknown.
                /// </summary>
                public static string GetString(DeviceSubtype_InputModule subtype)
                {
                    switch (subtype)
                    {
                        case DeviceSubtype_InputModule.DefaultInputModule:      return Default;
                        case DeviceSubtype_InputModule.KeySwitch:               return KeySwitch;
                        case DeviceSubtype_InputModule.HushButton:              return HushButton;
                        default:                                                return Unknown;
                    }
                }

                /// <summary>
                /// Throws ArgumentException unless the identifier's type is InputModule.
                /// </summary>
                public static string GetString(DeviceIdentifier identifier)
                {
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.InputModule)
                        throw new ArgumentException("Invalid device identifier");

                    DeviceSubtype_InputModule subtype = (DeviceSubtype_InputModule)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                    return GetString(subtype);
                }
            }

            /// <summary>
            /// Output module descriptions, split by subtype into 24V and 220V supervised outputs,
            /// remote indicator and door holder.
            /// </summary>
            public static class OutputModules
            {
                public static string Out24V = GettextHelper.Devices.GetString("Supervised output module (24V)");
                public static string Out220V = GettextHelper.Devices.GetString("Supervised output module (220V)");
                public static string RemoteIndicator = GettextHelper.Devices.GetString("Remote indicator");
                /// <summary>
                /// Reached only for an output module whose subtype is DoorHolder. Devices whose
                /// DeviceType is DoorHolder are described by the DoorHolders class instead.
                /// </summary>
                public static string DoorHolder = GettextHelper.Devices.GetString("Door holder");

                public static string Unknown = GettextHelper.Devices.GetString("Unknown output module");

                /// <summary>
                /// Four subtypes map to four texts, and every other value returns Unknown.
                /// </summary>
                public static string GetString(DeviceSubtype_OutputModule subtype)
                {
                    switch (subtype)
                    {
                        case DeviceSubtype_OutputModule.Out24V:         return Out24V;
                        case DeviceSubtype_OutputModule.Out220V:        return Out220V;
                        case DeviceSubtype_OutputModule.RemoteIndicator:          return RemoteIndicator;
                        case DeviceSubtype_OutputModule.DoorHolder:          return DoorHolder;
                        default:                                        return Unknown;
                    }
                }

                /// <summary>
                /// Throws ArgumentException unless the type is OutputModule, then looks up the
                /// subtype.
                /// </summary>
                public static string GetString(DeviceIdentifier identifier)
                {
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.OutputModule)
                        throw new ArgumentException("Invalid device identifier");

                    DeviceSubtype_OutputModule subtype = (DeviceSubtype_OutputModule)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                    return GetString(subtype);
                }
            }

            /// <summary>
            /// The largest table, with one text per named smart evacuation light subtype. It has
            /// Link and Default entries for the dimmable and not-dimmable control gear modules and
            /// a product text for each of the rest.
            /// </summary>
            public static class SmartEvacuationLight_Synchronized
            {
                public static string AdaptiveSign = GettextHelper.Devices.GetString("Adaptive sign");
                public static string ControlGearModule_NotDimmable_Link = GettextHelper.Devices.GetString("Control Gear Module - Not Dimmable (Link)");
                public static string ControlGearModule_NotDimmable_Default = GettextHelper.Devices.GetString("Control Gear Module - Not Dimmable");
                /// <summary>
                /// These English texts are passed as lookup keys to GettextHelper.Devices. Changing
                /// any character, including spelling, doubled spaces or the no-break spaces in some
                /// entries below, changes which entry is looked up.
                /// </summary>
                public static string CGMND_CinemaTypeExit_WhiteAlluminiumBody = GettextHelper.Devices.GetString("Ceiling/Wall Mounting cinema type Exit with White Alumininium Body (NiMH Batteries)");
                public static string CGMND_CinemaTypeExit_AlluminiumBody = GettextHelper.Devices.GetString("Ceiling/Wall Mounting cinema type Exit with Alumininium Body (NiMH Batteries)");
                public static string CGMND_SurfaceMountedCeilingDSExit = GettextHelper.Devices.GetString("Surface Mounted Ceiling DS Exit (Recessable) (LiFeO4 Batteries)");
                public static string CGMND_MultipleMountBladeExitSign = GettextHelper.Devices.GetString("Multiple mount Blade Exit Sign (Flagpole/Surface/Recess) (LiFeO4 Batteries)");
                public static string CGMND_WhiteDieCastLuminaireWalkways = GettextHelper.Devices.GetString("White Zinc die-cast luminaire for illumination of walkways (LiFeO4 Batteries)");
                public static string CGMND_AnthraziteDieCastLuminaireWalkways = GettextHelper.Devices.GetString("Anthrazite coloured Zinc die-cast luminaire for illumination of walkways (LiFeO4 Batteries)");
                public static string CGMND_CompactBulkheadPrismaticDiffuser = GettextHelper.Devices.GetString("Compact bulkhead with prismatic diffuser (LiFeO4 Batteries)");
                public static string ControlGearModule_Dimmable_Link = GettextHelper.Devices.GetString("Control Gear Module - Dimmable (Link)");
                public static string ControlGearModule_Dimmable_Default = GettextHelper.Devices.GetString("Control Gear Module - Dimmable");
                public static string CGMD_RecessedDownLighter_EscapeCorridorLens = GettextHelper.Devices.GetString("Recessed Down Lighter With escape corridor lens (NiMH Batteries)");
                public static string CGMD_RecessedDownLighter_AntiPanicLens = GettextHelper.Devices.GetString("Recessed Down\u00A0Lighter\u00A0With anti-panic lens (NiMH Batteries)");
                public static string CGMD_RecessedDownLighter_HighOutputLevelLens = GettextHelper.Devices.GetString("Recessed Down\u00A0Lighter\u00A0With high output level lens  (NiMH Batteries)");
                public static string CGMD_SurfaceMountedDownLighter_EscapeCorridorLens = GettextHelper.Devices.GetString("Surface mounted Down Lighter With escape corridor lens (NiMH Batteries)");
                public static string CGMD_SurfaceMountedDownLighter_AntiPanicLens = GettextHelper.Devices.GetString("Surface mounted Down\u00A0Lighter\u00A0With anti-panic lens (NiMH Batteries)");
                public static string CGMD_SurfaceMountedDownLighter_HighOutputLevelLens = GettextHelper.Devices.GetString("Surface mounted Down\u00A0Lighter\u00A0With high output level lens  (NiMH Batteries)");
                public static string CGMD_RoundBulkHead_WhiteBase = GettextHelper.Devices.GetString("Round BulkHead with White Base (NiMH Batteries)");
                public static string CGMD_RoundBulkHead_WhiteBase_MotionDetector = GettextHelper.Devices.GetString("Round BulkHead with White Base and motion detector (NiMH Batteries)");
                public static string CGMD_RoundBulkHead_SilverBase = GettextHelper.Devices.GetString("Round BulkHead with Silver Base (NiMH Batteries)");
                public static string CGMD_RoundBulkHead_SilverBase_MotionDetector = GettextHelper.Devices.GetString("Round BulkHead with Silver Base and motion detector (NiMH Batteries)");
                public static string CGMD_InstallableConversionLED = GettextHelper.Devices.GetString("Installable conversion LED  (NiMH Batteries)");
                public static string CGMD_WallSurfaceExitBox = GettextHelper.Devices.GetString("Wall mounting Surface Exit Box additional downlighting (NiMH Batteries)");
                public static string CGMD_WallRecessedExitBox = GettextHelper.Devices.GetString("Wall Mounting Recessed 'Picture frame' Exit Box (NiMH Batteries)");
                public static string CGMD_CeilingExitBox22M = GettextHelper.Devices.GetString("Ceiling mounting Exit box, 22M viewing distance (NiMH Batteries)");
                public static string CGMD_CeilingExitBox34M = GettextHelper.Devices.GetString("Ceiling mounting Exit box, 34M viewing distance (NiMH Batteries)");
                public static string CGMND_AntiPanicFloodLight10W = GettextHelper.Devices.GetString("Anti-Panic Floodlight with Twin 10W Heads, IP54 (Lead Acid Batteries)");
                public static string CGMND_AntiPanicFloodLight30W = GettextHelper.Devices.GetString("Anti-Panic Floodlight with Twin 30W Heads, IP54 (Lead Acid Batteries)");
                public static string CGMND_AntiPanicFloodLight50W = GettextHelper.Devices.GetString("Anti-Panic Floodlight with Twin 50W Heads, IP54 (Lead Acid Batteries)");
                public static string CGMD_IP65ExternalBulkhead = GettextHelper.Devices.GetString("Square IP65 External bulkhead (NiMH Batteries)");
                public static string CGMD_IP65FresnelDiffuserBulkhead = GettextHelper.Devices.GetString("IP65 Bulkhead with clear fresnel diffuser (NiMH Batteries)");
                public static string CGMD_PCSingleDoubleSideLegends = GettextHelper.Devices.GetString("Polycarbonate luminaire suitable for single/double sided legends (NiMH Batteries)");

                public static string Unknown = GettextHelper.Devices.GetString("Unknown smart evacuation light");

                /// <summary>
                /// Each case returns the field of the same name, except ADAPTIVE_SIGN_2472, which
                /// returns AdaptiveSign. A subtype needs both a field above and a case here, or it
                /// is shown as Unknown.
                /// </summary>
                public static string GetString(DeviceSubtype_SmartEvacuationLight_Synchronized subtype)
                {
                    switch (subtype)
                    {
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ADAPTIVE_SIGN_2472: return AdaptiveSign;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_NotDimmable_Link: return ControlGearModule_NotDimmable_Link;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_NotDimmable_Default: return ControlGearModule_NotDimmable_Default;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_CinemaTypeExit_WhiteAlluminiumBody: return CGMND_CinemaTypeExit_WhiteAlluminiumBody;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_CinemaTypeExit_AlluminiumBody: return CGMND_CinemaTypeExit_AlluminiumBody;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_SurfaceMountedCeilingDSExit: return CGMND_SurfaceMountedCeilingDSExit;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_MultipleMountBladeExitSign: return CGMND_MultipleMountBladeExitSign;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_WhiteDieCastLuminaireWalkways: return CGMND_WhiteDieCastLuminaireWalkways;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_AnthraziteDieCastLuminaireWalkways: return CGMND_AnthraziteDieCastLuminaireWalkways;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_CompactBulkheadPrismaticDiffuser: return CGMND_CompactBulkheadPrismaticDiffuser;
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
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_IP65ExternalBulkhead: return CGMD_IP65ExternalBulkhead;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_IP65FresnelDiffuserBulkhead: return CGMD_IP65FresnelDiffuserBulkhead;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_PCSingleDoubleSideLegends: return CGMD_PCSingleDoubleSideLegends;
                        
                        // Undefined subtype numbers, and any enum member without a case above, end
                        // here.
                        default: return Unknown;
                    }
                }

                /// <summary>
                /// Accepts only SmartEvacuationLight_Synchronized identifiers. The variant is never
                /// read, so two lights that differ only in variant get the same text.
                /// </summary>
                public static string GetString(DeviceIdentifier identifier)
                {
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.SmartEvacuationLight_Synchronized)
                        throw new ArgumentException("Invalid device identifier");

                    DeviceSubtype_SmartEvacuationLight_Synchronized subtype = (DeviceSubtype_SmartEvacuationLight_Synchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                    return GetString(subtype);
                } 
            }

            /// <summary>
            /// Ancillary input devices have one named subtype, the water leakage detector, and
            /// every other subtype gives the Unknown text.
            /// </summary>
            public static class AncillaryInputDevices
            {
                public static string WaterLeakageDetector = GettextHelper.Devices.GetString("Water leakage detector");
                public static string Unknown = GettextHelper.Devices.GetString("Unknown ancillary input device");


                public static string GetString(DeviceSubtype_AncillaryInputDevice subtype)
                {
                    switch (subtype)
                    {
                        case DeviceSubtype_AncillaryInputDevice.WaterLeakageDetector: return WaterLeakageDetector;
                        default: return Unknown;
                    }
                }

                /// <summary>
                /// Throws ArgumentException unless the type is AncillaryInputDevice, then looks up
                /// the subtype.
                /// </summary>
                public static string GetString(DeviceIdentifier identifier)
                {
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.AncillaryInputDevice)
                        throw new ArgumentException("Invalid device identifier");

                    DeviceSubtype_AncillaryInputDevice subtype = (DeviceSubtype_AncillaryInputDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                    return GetString(subtype);
                }
            }

            /// <summary>
            /// No ancillary output subtype is defined yet, so every subtype gets the unknown text;
            /// the default text stays for the first one.
            /// </summary>
            public static class AncillaryOutputDevices
            {
                public static string Default = GettextHelper.Devices.GetString("Default ancillary output device");

                public static string Unknown = GettextHelper.Devices.GetString("Unknown ancillary output device");

                /// <summary>
                /// With only a default branch, the subtype value has no effect on the returned
                /// text.
                /// </summary>
                public static string GetString(DeviceSubtype_AncillaryOutputDevice subtype)
                {
                    switch (subtype)
                    {
                        default: return Unknown;
                    }
                }

                /// <summary>
                /// The type check still runs, so an identifier that is not an ancillary output
                /// device throws instead of returning Unknown.
                /// </summary>
                public static string GetString(DeviceIdentifier identifier)
                {
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.AncillaryOutputDevice)
                        throw new ArgumentException("Invalid device identifier");

                    DeviceSubtype_AncillaryOutputDevice subtype = (DeviceSubtype_AncillaryOutputDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                    return GetString(subtype);
                }
            }

            /// <summary>
            /// Ancillary input/output devices have no subtype cases, so every identifier this class
            /// accepts gets the Unknown text.
            /// </summary>
            public static class AncillaryInputOutputDevices
            {
                public static string Default = GettextHelper.Devices.GetString("Default ancillary input/output device");

                public static string Unknown = GettextHelper.Devices.GetString("Unknown ancillary input/output device");

                public static string GetString(DeviceSubtype_AncillaryInputOutputDevice subtype)
                {
                    switch (subtype)
                    {
                        default: return Unknown;
                    }
                }

                /// <summary>
                /// Throws ArgumentException unless the type is AncillaryInputOutputDevice.
                /// Otherwise the subtype is read only to pass it to the overload above.
                /// </summary>
                public static string GetString(DeviceIdentifier identifier)
                {
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.AncillaryInputOutputDevice)
                        throw new ArgumentException("Invalid device identifier");

                    DeviceSubtype_AncillaryInputOutputDevice subtype = (DeviceSubtype_AncillaryInputOutputDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                    return GetString(subtype);
                }
            }
        }

        /// <summary>
        /// Network device descriptions, reached from the outer GetString when IsNetworkDevice is
        /// true. This class sits beside ChildDevices, not inside it.
        /// </summary>
        public static class NetworkDevices
        {
            public static string ConventionalExpander = GettextHelper.Devices.GetString("Conventional expander module");
            public static string Expander = GettextHelper.Devices.GetString("Expander module");
            public static string VegaTranslator = GettextHelper.Devices.GetString("Intelligent translator module");
            public static string EvmeriaTranslator_Lite = GettextHelper.Devices.GetString("Intelligent translator module lite (Evmeria)");
            public static string EvmeriaTranslator = GettextHelper.Devices.GetString("Intelligent translator module (Evmeria)");
            public static string EvacuationHub_Vega = GettextHelper.Devices.GetString("Evacuation Hub (Vega)");
            public static string EvacuationHub_Evmeria = GettextHelper.Devices.GetString("Evacuation Hub (Evmeria)");
            public static string EvmeriaExpander = GettextHelper.Devices.GetString("Expander module (Evmeria)");
            public static string EvacuationExpander_Vega = GettextHelper.Devices.GetString("Evacuation Expander (Vega)");
            public static string EvacuationExpander_Evmeria = GettextHelper.Devices.GetString("Evacuation Expander (Evmeria)");
            public static string ZenneNo = GettextHelper.Devices.GetString("Intelligent translator module (Talmenex)");
            public static string BasicCoordinator = GettextHelper.Devices.GetString("Basic coordinator (Internal use only)");
            public static string VegaTranslator_Mark2 = GettextHelper.Devices.GetString("Intelligent translator module (Mark2)");
            public static string Expander_Mark2 = GettextHelper.Devices.GetString("Expander module (Mark2)");

            public static string Unknown = GettextHelper.Devices.GetString("Unknown network device");

            /// <summary>
            /// Fourteen named subtypes map one-to-one onto the fields above, with matching member
            /// and field names. Any other value returns Unknown.
            /// </summary>
            public static string GetString(DeviceSubtype_NetworkDevice subtype)
            {
                switch (subtype)
                {
                    case DeviceSubtype_NetworkDevice.ConventionalExpander:          return ConventionalExpander;
                    case DeviceSubtype_NetworkDevice.Expander:                      return Expander;
                    case DeviceSubtype_NetworkDevice.VegaTranslator:                return VegaTranslator;
                    case DeviceSubtype_NetworkDevice.EvmeriaTranslator_Lite:         return EvmeriaTranslator_Lite;
                    case DeviceSubtype_NetworkDevice.EvmeriaTranslator:              return EvmeriaTranslator;
                    case DeviceSubtype_NetworkDevice.EvacuationHub_Vega:            return EvacuationHub_Vega;
                    case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:          return EvacuationHub_Evmeria;
                    case DeviceSubtype_NetworkDevice.EvmeriaExpander:                return EvmeriaExpander;
                    case DeviceSubtype_NetworkDevice.EvacuationExpander_Vega:       return EvacuationExpander_Vega;
                    case DeviceSubtype_NetworkDevice.EvacuationExpander_Evmeria:     return EvacuationExpander_Evmeria;
                    case DeviceSubtype_NetworkDevice.ZenneNo:                return ZenneNo;
                    case DeviceSubtype_NetworkDevice.BasicCoordinator:              return BasicCoordinator;
                    case DeviceSubtype_NetworkDevice.VegaTranslator_Mark2:          return VegaTranslator_Mark2;
                    case DeviceSubtype_NetworkDevice.Expander_Mark2:                return Expander_Mark2;
                    default:                                                        return Unknown;
                }
            }

            /// <summary>
            /// Throws ArgumentException unless the type is NetworkDevice. An identifier that passed
            /// IsNetworkDevice but reports another DeviceType therefore fails here.
            /// </summary>
            public static string GetString(DeviceIdentifier identifier)
            {
                if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.NetworkDevice)
                    throw new ArgumentException("Invalid device identifier");

                DeviceSubtype_NetworkDevice subtype = (DeviceSubtype_NetworkDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                return GetString(subtype);
            }
        }

        /// <summary>
        /// System device descriptions, with a named entry only for the interface dongle.
        /// </summary>
        public static class SystemDevices
        {
            public static string InterfaceDongle = GettextHelper.Devices.GetString("Interface dongle");
    
            public static string Unknown = GettextHelper.Devices.GetString("Unknown system device");

            public static string GetString(DeviceSubtype_SystemDevice subtype)
            {
                switch (subtype)
                {
                    // The enum member InterfaceDongle546 maps to the InterfaceDongle field, and
                    // every other system subtype returns Unknown.
                    case DeviceSubtype_SystemDevice.InterfaceDongle546: return InterfaceDongle;

                    default: return Unknown;
                }
            }

            /// <summary>
            /// Throws ArgumentException unless the type is SystemDevice, then casts the operational
            /// subtype and looks it up.
            /// </summary>
            public static string GetString(DeviceIdentifier identifier)
            {
                if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.SystemDevice)
                    throw new ArgumentException("Invalid device identifier");

                DeviceSubtype_SystemDevice subtype = (DeviceSubtype_SystemDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                return GetString(subtype);
            }
        }
    }
}
