/*
 * Turns a device identifier into a WPF image resource for display, and forwards name and
 * description lookups for the same identifier. The top-level GetDeviceIcon sorts an identifier
 * into the network, system or child family. Each family hands off to a nested class that checks
 * the device type, reads the operational subtype (and, for synchronized audio-visual devices, the
 * variant byte), and appends a fixed suffix to a per-family key prefix. The finished key is looked
 * up in the running Application's resources, so a missing key or a non-image resource gives null
 * rather than an error. The only exception thrown here is ArgumentException, raised when an
 * identifier reaches a class for a different device type.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using System.Windows.Media.Imaging;

namespace GalraDor.TaurusConfigurator.WPF.Resources
{
    /// <summary>
    /// Holds no fields and no state between calls, so results depend only on the identifier and the
    /// resources loaded at call time. Every lookup goes through Application.Current, which is null
    /// when no WPF Application has been created. Callers must therefore run inside a started
    /// Application, or the lookup throws NullReferenceException.
    /// </summary>
    public static class DeviceResourcesHelper
    {
        /// <summary>
        /// Generic fallback used by the top-level dispatcher when no family predicate matches, and
        /// by ChildDevices for child types that have no case in its switch. It can itself return
        /// null, so anything that binds or draws the result must tolerate a null image.
        /// </summary>
        public static BitmapImage GetUnknownDeviceIcon()
        {
            // TryFindResource searches the application's resource dictionaries and returns null
            // instead of throwing when the key is absent. The "as" cast then turns a resource of
            // any other type into null as well, so a misdeclared resource shows no image rather
            // than failing.
            object RetVal = Application.Current.TryFindResource("Image_Device_Unknown");
            return RetVal as BitmapImage;
        }

        /// <summary>
        /// Entry point for icons. The family checks run in a fixed order: network, then system,
        /// then child, and the first predicate that accepts the identifier decides the family. Each
        /// family method re-checks the device type with its own test and throws ArgumentException
        /// if that test disagrees with the predicate used here, so the exception can surface from
        /// this call.
        /// </summary>
        public static BitmapImage GetDeviceIcon(DeviceIdentifier identifier)
        {
            if (DeviceIdentifierHelper.IsNetworkDevice(identifier)) return NetworkDevices.GetDeviceIcon(identifier);
            if (DeviceIdentifierHelper.IsSystemDevice(identifier)) return SystemDevices.GetDeviceIcon(identifier);

            // ChildDevices validates with DeviceTypeHelper.IsChildDevice on the extracted type
            // rather than with this predicate. The two helpers must agree for every child type, or
            // this branch throws instead of returning an icon.
            if (DeviceIdentifierHelper.IsChildDevice(identifier)) return ChildDevices.GetDeviceIcon(identifier);

            // Reached only when none of the three predicates matched. It uses the generic
            // "Image_Device_Unknown" key, not one of the family-specific "..._Unknown" keys that
            // the nested classes fall back to.
            return GetUnknownDeviceIcon();
        }

        /// <summary>
        /// Name and description lookups go straight to DeviceNameStrings and
        /// DeviceDescriptionStrings without the family dispatch used for icons. Whatever those
        /// classes return for an unrecognised identifier is passed back unchanged.
        /// </summary>
        public static string GetDeviceNameString(DeviceIdentifier identifier)
        {
            return DeviceNameStrings.GetString(identifier);
        }

        public static string GetDeviceDescriptionString(DeviceIdentifier identifier)
        {
            return DeviceDescriptionStrings.GetString(identifier);
        }

        /// <summary>
        /// Covers every child-device family. Each nested class follows the same two-step pattern:
        /// an identifier overload that checks the type and extracts the subtype, and a subtype
        /// overload that maps the enum to a resource key. The subtype overloads can be called
        /// directly when only the enum value is at hand, which skips the type check entirely.
        /// </summary>
        public static class ChildDevices
        {
            /// <summary>
            /// Second-level dispatcher for child devices. It throws ArgumentException before the
            /// switch when the extracted type is not a child type. The guard and the switch each
            /// call GetDeviceType on the same identifier.
            /// </summary>
            public static BitmapImage GetDeviceIcon(DeviceIdentifier identifier)
            {
                if (!DeviceTypeHelper.IsChildDevice(DeviceIdentifierHelper.GetDeviceType(identifier)))
                    throw new ArgumentException("Invalid device identifier");

                DeviceType type = DeviceIdentifierHelper.GetDeviceType(identifier);
                // Each case forwards the whole identifier to the matching nested class. That class
                // repeats a type-equality check, which always passes on this path because the case
                // has already matched the type.
                switch (type)
                {
                    case DeviceType.FireDetectors:
                        return FireDetectors.GetDeviceIcon(identifier);
                    case DeviceType.CallPoints:
                        return CallPoints.GetDeviceIcon(identifier);
                    case DeviceType.InputModules:
                        return InputModules.GetDeviceIcon(identifier);
                    case DeviceType.AudioVisual_Synchronized:
                        return AudioVisual_Synchronized.GetDeviceIcon(identifier);
                    case DeviceType.AudioVisual_NonSynchronized:
                        return AudioVisual_NonSynchronized.GetDeviceIcon(identifier);
                    case DeviceType.OutputModules:
                        return OutputModules.GetDeviceIcon(identifier);
                    case DeviceType.DoorHolders:
                        return DoorHolders.GetDeviceIcon(identifier);
                    case DeviceType.SmartEvacuationLight_Synchronized:
                        return SmartEvacuationLight_Synchronized.GetDeviceIcon(identifier);
                    case DeviceType.AncillaryInputDevices:
                        return AncillaryInputDevices.GetDeviceIcon(identifier);
                    case DeviceType.AncillaryOutputDevices:
                        return AncillaryOutputDevices.GetDeviceIcon(identifier);
                    case DeviceType.AncillaryInputOutputDevices:
                        return AncillaryInputOutputDevices.GetDeviceIcon(identifier);
                    case DeviceType.FireDetectors_AudioVisual:
                        return FireDetectors_AudioVisual.GetDeviceIcon(identifier);
                    case DeviceType.InputOutputModules:
                        return InputOutputModules.GetDeviceIcon(identifier);
                }

                // Reached for a type that passes the child-type check but has no case above. Such
                // a type gets the generic "Image_Device_Unknown" icon rather than a
                // family-specific one, so a new child family needs both a case here and its own
                // nested class.
                return GetUnknownDeviceIcon();
            }

            /// <summary>
            /// Only the Unknown/default branch exists. Every subtype, named or not, therefore
            /// resolves to "Image_Device_ChildDevice_AudioVisual_NonSynchronized_Unknown". Giving a
            /// subtype its own image means adding a case ahead of that branch and a matching
            /// resource.
            /// </summary>
            public static class AudioVisual_NonSynchronized
            {
                public static BitmapImage GetDeviceIcon(DeviceIdentifier identifier)
                {
                    // Same guard as every identifier overload in this file. An identifier from
                    // another family throws ArgumentException instead of having its subtype number
                    // read through the wrong enum.
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.AudioVisual_NonSynchronized)
                        throw new ArgumentException("Invalid device identifier");

                    // Casts whatever GetDeviceSubtype_Operational returns into this family's enum.
                    // A C# enum cast does not check that the number names a member, so unlisted
                    // values reach the default branch and get the "Unknown" suffix.
                    DeviceSubtype_AudioVisual_NonSynchronized subtype = (DeviceSubtype_AudioVisual_NonSynchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);

                    return GetDeviceIcon(subtype);
                }

                public static BitmapImage GetDeviceIcon(DeviceSubtype_AudioVisual_NonSynchronized subtype)
                {
                    string resKey = "Image_Device_ChildDevice_AudioVisual_NonSynchronized_";

                    // The Unknown label and default share one block, so adding a named case here
                    // does not change what undefined values produce.
                    switch (subtype)
                    {
                        case DeviceSubtype_AudioVisual_NonSynchronized.Unknown:
                        default: { resKey += "Unknown"; }
                        break;
                    }

                    object RetVal = Application.Current.TryFindResource(resKey);
                    return RetVal as BitmapImage;
                }
            }

            /// <summary>
            /// The only family whose icon depends on the variant as well as the subtype. The
            /// identifier overload reads both values, and the subtype overload receives them
            /// separately.
            /// </summary>
            public static class AudioVisual_Synchronized
            {
                public static BitmapImage GetDeviceIcon(DeviceIdentifier identifier)
                {
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.AudioVisual_Synchronized)
                        throw new ArgumentException("Invalid device identifier");

                    DeviceSubtype_AudioVisual_Synchronized subtype = (DeviceSubtype_AudioVisual_Synchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                    // The variant is read for every synchronized audio-visual identifier, but it
                    // only matters for the two wall-sounder module subtypes below.
                    byte variant = DeviceIdentifierHelper.GetDeviceVariant(identifier);

                    return GetDeviceIcon(subtype, variant);
                }

                /// <summary>
                /// Maps subtype plus variant to a key under
                /// "Image_Device_ChildDevice_AudioVisual_Synchronized_". The variant byte is read
                /// only for WallSounder_Module and WallSounderBeacon_Module and is ignored for
                /// every other subtype. Direct callers can therefore pass any byte for the rest.
                /// </summary>
                public static BitmapImage GetDeviceIcon(DeviceSubtype_AudioVisual_Synchronized subtype, byte variant)
                {
                    string resKey = "Image_Device_ChildDevice_AudioVisual_Synchronized_";

                    switch (subtype)
                    {
                        // The Link subtype keeps its name as the suffix, giving
                        // "..._AudioVisual_Synchronized_WallSounder_Link".
                        case DeviceSubtype_AudioVisual_Synchronized.WallSounder_Link:
                            resKey += "WallSounder_Link";
                            break;
                        case DeviceSubtype_AudioVisual_Synchronized.WallSounder_Module:
                            {
                                // The suffix drops "_Module" and adds a colour. For example, a
                                // WallSounder_Module with a variant equal to White gives
                                // "Image_Device_ChildDevice_AudioVisual_Synchronized_WallSounder_White".
                                // Any other byte, including values with no named variant, takes
                                // the else branch and gives "..._WallSounder_Red".
                                DeviceVariant_AudioVisual_Synchronized_WallSounderModule variantValue = (DeviceVariant_AudioVisual_Synchronized_WallSounderModule)variant;
                                if (variantValue == DeviceVariant_AudioVisual_Synchronized_WallSounderModule.White) 
                                    resKey += "WallSounder_White";
                                else 
                                    resKey += "WallSounder_Red";
                            }
                            break;
                        case DeviceSubtype_AudioVisual_Synchronized.WallSounderBeacon_Module:
                            {
                                // Reads the variant through the same WallSounderModule variant
                                // enum as the case above and applies the same rule: White gives
                                // "..._WallSounderBeacon_White", and every other byte gives
                                // "..._WallSounderBeacon_Red".
                                DeviceVariant_AudioVisual_Synchronized_WallSounderModule variantValue = (DeviceVariant_AudioVisual_Synchronized_WallSounderModule)variant;
                                if (variantValue == DeviceVariant_AudioVisual_Synchronized_WallSounderModule.White) 
                                    resKey += "WallSounderBeacon_White";
                                else 
                                    resKey += "WallSounderBeacon_Red";
                            }
                            break;
                        case DeviceSubtype_AudioVisual_Synchronized.Beacon:
                            resKey += "Beacon";
                            break;
                        case DeviceSubtype_AudioVisual_Synchronized.BaseSounder:
                            resKey += "BaseSounder";
                            break;
                        // For base sounder-beacons the colour comes from the subtype itself rather
                        // than the variant. Red and White are two separate cases, and the variant
                        // byte is never read for them.
                        case DeviceSubtype_AudioVisual_Synchronized.BaseSounderBeacon_Red:
                            resKey += "BaseSounderBeacon_Red";
                            break;
                        case DeviceSubtype_AudioVisual_Synchronized.BaseSounderBeacon_White:
                            resKey += "BaseSounderBeacon_White";
                            break;
                        // An Unknown subtype or any undefined number falls through to
                        // "..._AudioVisual_Synchronized_Unknown". This is a family key, not the
                        // generic unknown icon.
                        case DeviceSubtype_AudioVisual_Synchronized.Unknown:
                        default:
							resKey += "Unknown";
                            break;
                    }

                    object RetVal = Application.Current.TryFindResource(resKey);
                    return RetVal as BitmapImage;
                }
            }

            /// <summary>
            /// Keys use the singular prefix "Image_Device_ChildDevice_CallPoint_" although the
            /// class and device type are plural, so resource dictionaries must use the singular
            /// form.
            /// </summary>
            public static class CallPoints
            {
                public static BitmapImage GetDeviceIcon(DeviceIdentifier identifier)
                {
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.CallPoints)
                        throw new ArgumentException("Invalid device identifier");

                    DeviceSubtype_CallPoint subtype = (DeviceSubtype_CallPoint)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);

                    return GetDeviceIcon(subtype);
                }

                public static BitmapImage GetDeviceIcon(DeviceSubtype_CallPoint subtype)
                {
                    // For example, Weatherproof gives
                    // "Image_Device_ChildDevice_CallPoint_Weatherproof", and Default gives
                    // "..._CallPoint_Default", which is a named subtype and distinct from Unknown.
                    string resKey = "Image_Device_ChildDevice_CallPoint_";

                    switch (subtype)
                    {
                        case DeviceSubtype_CallPoint.Default:
                            resKey += "Default";
                            break;
                        case DeviceSubtype_CallPoint.Weatherproof:
                            resKey += "Weatherproof";
                            break;
                        case DeviceSubtype_CallPoint.Unknown:
                        default:
                            resKey += "Unknown";
                            break;
                    }

                    object RetVal = Application.Current.TryFindResource(resKey);
                    return RetVal as BitmapImage;
                }
            }

            /// <summary>
            /// Every subtype lands on "Image_Device_ChildDevice_DoorHolder_Unknown". This is a
            /// separate key from the DoorHolder subtype of OutputModules, which resolves to
            /// "Image_Device_ChildDevice_OutputModule_DoorHolder".
            /// </summary>
            public static class DoorHolders
            {
                public static BitmapImage GetDeviceIcon(DeviceIdentifier identifier)
                {
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.DoorHolders)
                        throw new ArgumentException("Invalid device identifier");

                    DeviceSubtype_DoorHolder subtype = (DeviceSubtype_DoorHolder)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);

                    return GetDeviceIcon(subtype);
                }

                public static BitmapImage GetDeviceIcon(DeviceSubtype_DoorHolder subtype)
                {
                    string resKey = "Image_Device_ChildDevice_DoorHolder_";

                    switch (subtype)
                    {
                        case DeviceSubtype_DoorHolder.Unknown:
                        default: { resKey += "Unknown"; }
                        break;
                    }

                    object RetVal = Application.Current.TryFindResource(resKey);
                    return RetVal as BitmapImage;
                }
            }

            /// <summary>
            /// Seven named detector subtypes, each with its own suffix under the singular prefix
            /// "Image_Device_ChildDevice_FireDetector_". Anything else gets the FireDetector
            /// Unknown key.
            /// </summary>
            public static class FireDetectors
            {
                public static BitmapImage GetDeviceIcon(DeviceIdentifier identifier)
                {
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.FireDetectors)
                        throw new ArgumentException("Invalid device identifier");

                    DeviceSubtype_FireDetector subtype = (DeviceSubtype_FireDetector)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);

                    return GetDeviceIcon(subtype);
                }

                public static BitmapImage GetDeviceIcon(DeviceSubtype_FireDetector subtype)
                {
                    string resKey = "Image_Device_ChildDevice_FireDetector_";

                    switch (subtype)
                    {
                        case DeviceSubtype_FireDetector.Optical:
                            resKey += "Optical";
                            break;
                        case DeviceSubtype_FireDetector.Thermal_Link:
                            resKey += "Thermal_Link";
                            break;
                        case DeviceSubtype_FireDetector.MultiCriteria:
                            resKey += "MultiCriteria";
                            break;
                        // The suffix drops the underscore in the member name. MultiCriteria_CO
                        // therefore resolves to
                        // "Image_Device_ChildDevice_FireDetector_MultiCriteriaCO", and a resource
                        // named after the enum member would not be found.
                        case DeviceSubtype_FireDetector.MultiCriteria_CO:
                            resKey += "MultiCriteriaCO";
                            break;
                        // The thermal variants keep their member names as suffixes, for example
                        // Thermal_RoR gives "..._FireDetector_Thermal_RoR".
                        case DeviceSubtype_FireDetector.Thermal_RoR:
                            resKey += "Thermal_RoR";
                            break;
                        case DeviceSubtype_FireDetector.Thermal_Static:
                            resKey += "Thermal_Static";
                            break;
                        case DeviceSubtype_FireDetector.Thermal_HT:
                            resKey += "Thermal_HT";
                            break;
                        case DeviceSubtype_FireDetector.Unknown:
                        default:
                            resKey += "Unknown";
                            break;
                    }

                    object RetVal = Application.Current.TryFindResource(resKey);
                    return RetVal as BitmapImage;
                }
            }

            /// <summary>
            /// Has the same seven subtypes and suffixes as FireDetectors, but uses its own enum and
            /// the prefix "Image_Device_ChildDevice_FireDetector_AudioVisual_". The two families
            /// need separate image resources, and editing one switch does not change the other.
            /// </summary>
            public static class FireDetectors_AudioVisual
            {
                public static BitmapImage GetDeviceIcon(DeviceIdentifier identifier)
                {
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.FireDetectors_AudioVisual)
                        throw new ArgumentException("Invalid device identifier");

                    DeviceSubtype_FireDetector_AudioVisual subtype = (DeviceSubtype_FireDetector_AudioVisual)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);

                    return GetDeviceIcon(subtype);
                }

                public static BitmapImage GetDeviceIcon(DeviceSubtype_FireDetector_AudioVisual subtype)
                {
                    string resKey = "Image_Device_ChildDevice_FireDetector_AudioVisual_";

                    switch (subtype)
                    {
                        case DeviceSubtype_FireDetector_AudioVisual.Optical:
                            resKey += "Optical";
                            break;
                        case DeviceSubtype_FireDetector_AudioVisual.Thermal_Link:
                            resKey += "Thermal_Link";
                            break;
                        case DeviceSubtype_FireDetector_AudioVisual.MultiCriteria:
                            resKey += "MultiCriteria";
                            break;
                        // As in FireDetectors, the underscore is dropped, giving
                        // "..._FireDetector_AudioVisual_MultiCriteriaCO".
                        case DeviceSubtype_FireDetector_AudioVisual.MultiCriteria_CO:
                            resKey += "MultiCriteriaCO";
                            break;
                        case DeviceSubtype_FireDetector_AudioVisual.Thermal_RoR:
                            resKey += "Thermal_RoR";
                            break;
                        case DeviceSubtype_FireDetector_AudioVisual.Thermal_Static:
                            resKey += "Thermal_Static";
                            break;
                        case DeviceSubtype_FireDetector_AudioVisual.Thermal_HT:
                            resKey += "Thermal_HT";
                            break;
                        case DeviceSubtype_FireDetector_AudioVisual.Unknown:
                        default:
                            resKey += "Unknown";
                            break;
                    }

                    object RetVal = Application.Current.TryFindResource(resKey);
                    return RetVal as BitmapImage;
                }
            }

            /// <summary>
            /// Three named input-module subtypes map one-to-one to suffixes under
            /// "Image_Device_ChildDevice_InputModule_". For example, HushButton gives
            /// "Image_Device_ChildDevice_InputModule_HushButton".
            /// </summary>
            public static class InputModules
            {
                public static BitmapImage GetDeviceIcon(DeviceIdentifier identifier)
                {
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.InputModules)
                        throw new ArgumentException("Invalid device identifier");

                    DeviceSubtype_InputModule subtype = (DeviceSubtype_InputModule)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);

                    return GetDeviceIcon(subtype);
                }

                public static BitmapImage GetDeviceIcon(DeviceSubtype_InputModule subtype)
                {
                    string resKey = "Image_Device_ChildDevice_InputModule_";

                    switch (subtype)
                    {
                        case DeviceSubtype_InputModule.Default:
                            resKey += "Default";
                            break;
                        case DeviceSubtype_InputModule.KeySwitch:
                            resKey += "KeySwitch";
                            break;
                        case DeviceSubtype_InputModule.HushButton:
                            resKey += "HushButton";
                            break;
                        case DeviceSubtype_InputModule.Unknown:
                        default:
                            resKey += "Unknown";
                            break;
                    }

                    object RetVal = Application.Current.TryFindResource(resKey);
                    return RetVal as BitmapImage;
                }
            }

            /// <summary>
            /// Four named output-module subtypes map one-to-one to suffixes. For example, Out220V
            /// gives "Image_Device_ChildDevice_OutputModule_Out220V".
            /// </summary>
            public static class OutputModules
            {
                public static BitmapImage GetDeviceIcon(DeviceIdentifier identifier)
                {
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.OutputModules)
                        throw new ArgumentException("Invalid device identifier");

                    DeviceSubtype_OutputModule subtype = (DeviceSubtype_OutputModule)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);

                    return GetDeviceIcon(subtype);
                }

                public static BitmapImage GetDeviceIcon(DeviceSubtype_OutputModule subtype)
                {
                    string resKey = "Image_Device_ChildDevice_OutputModule_";

                    switch (subtype)
                    {
                        case DeviceSubtype_OutputModule.Out24V:
                            resKey += "Out24V";
                            break;
                        case DeviceSubtype_OutputModule.Out220V:
                            resKey += "Out220V";
                            break;
                        case DeviceSubtype_OutputModule.RemoteIndicator:
                            resKey += "RemoteIndicator";
                            break;
                        case DeviceSubtype_OutputModule.DoorHolder:
                            resKey += "DoorHolder";
                            break;
                        case DeviceSubtype_OutputModule.Unknown:
                        default:
                            resKey += "Unknown";
                            break;
                    }

                    object RetVal = Application.Current.TryFindResource(resKey);
                    return RetVal as BitmapImage;
                }
            }

            /// <summary>
            /// Only V24_IO has its own image, "Image_Device_ChildDevice_InputOutputModule_V24_IO".
            /// Every other value falls back to this family's Unknown key.
            /// </summary>
            public static class InputOutputModules
            {
                public static BitmapImage GetDeviceIcon(DeviceIdentifier identifier)
                {
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.InputOutputModules)
                        throw new ArgumentException("Invalid device identifier");

                    DeviceSubtype_InputOutputModule subtype = (DeviceSubtype_InputOutputModule)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);

                    return GetDeviceIcon(subtype);
                }

                public static BitmapImage GetDeviceIcon(DeviceSubtype_InputOutputModule subtype)
                {
                    string resKey = "Image_Device_ChildDevice_InputOutputModule_";

                    switch (subtype)
                    {
                        case DeviceSubtype_InputOutputModule.V24_IO:
                            resKey += "V24_IO";
                            break;
                        case DeviceSubtype_InputOutputModule.Unknown:
                        default:
                            resKey += "Unknown";
                            break;
                    }

                    object RetVal = Application.Current.TryFindResource(resKey);
                    return RetVal as BitmapImage;
                }
            }

            /// <summary>
            /// The longest mapping in the file, and suffixes cannot be derived from the member
            /// names. The Link and Default members of the NotDimmable and Dimmable groups keep the
            /// full "ControlGearModule_..." spelling. The rest use the shortened forms "CGMND_" or
            /// "CGMD_", so each suffix must be copied exactly from this switch when adding a
            /// resource.
            /// </summary>
            public static class SmartEvacuationLight_Synchronized
            {
                public static BitmapImage GetDeviceIcon(DeviceIdentifier identifier)
                {
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.SmartEvacuationLight_Synchronized)
                        throw new ArgumentException("Invalid device identifier");

                    DeviceSubtype_SmartEvacuationLight_Synchronized subtype = (DeviceSubtype_SmartEvacuationLight_Synchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);

                    return GetDeviceIcon(subtype);
                }

                public static BitmapImage GetDeviceIcon(DeviceSubtype_SmartEvacuationLight_Synchronized subtype)
                {
                    // Every key here starts with
                    // "Image_Device_ChildDevice_SmartEvacuationLight_Synchronized_". Each case's
                    // braces only scope the concatenation and do not change control flow.
                    string resKey = "Image_Device_ChildDevice_SmartEvacuationLight_Synchronized_";

                    switch (subtype)
                    {
                        // AdaptiveSign is not a control-gear module and keeps its plain name:
                        // "..._SmartEvacuationLight_Synchronized_AdaptiveSign".
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.AdaptiveSign:
                            { resKey += "AdaptiveSign"; }
                            break;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_NotDimmable_Link:							
                            { resKey += "ControlGearModule_NotDimmable_Link"; }
                            break;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_NotDimmable_Default:
                            { resKey += "ControlGearModule_NotDimmable_Default"; }
                            break;
                        // For example,
                        // ControlGearModule_NotDimmable_CinemaTypeExit_WhiteAlluminiumBody
                        // resolves to
                        // "Image_Device_ChildDevice_SmartEvacuationLight_Synchronized_CGMND_CinemaTypeExit_WhiteAlluminiumBody".
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_NotDimmable_CinemaTypeExit_WhiteAlluminiumBody:
                            { resKey += "CGMND_CinemaTypeExit_WhiteAlluminiumBody"; }
                            break;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_NotDimmable_CinemaTypeExit_AlluminiumBody:
                            { resKey += "CGMND_CinemaTypeExit_AlluminiumBody"; }
                            break;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_NotDimmable_SurfaceMountedCeilingDSExit:
                            { resKey += "CGMND_SurfaceMountedCeilingDSExit"; }
                            break;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_NotDimmable_MultipleMountBladeExitSign:
                            { resKey += "CGMND_MultipleMountBladeExitSign"; }
                            break;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_NotDimmable_WhiteDieCastLuminaireWalkways:
                            { resKey += "CGMND_WhiteDieCastLuminaireWalkways"; }
                            break;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_NotDimmable_AnthraziteDieCastLuminaireWalkways:
                            { resKey += "CGMND_AnthraziteDieCastLuminaireWalkways"; }
                            break;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_NotDimmable_CompactBulkheadPrismaticDiffuser:
                            { resKey += "CGMND_CompactBulkheadPrismaticDiffuser"; }
                            break;

                        // The Dimmable group starts here. Its Link and Default keys differ from
                        // the NotDimmable ones only by "Dimmable" in place of "NotDimmable".
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_Dimmable_Link:
                            { resKey += "ControlGearModule_Dimmable_Link"; }
                            break; ;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_Dimmable_Default:
                            { resKey += "ControlGearModule_Dimmable_Default"; }
                            break;
                        // For example,
                        // ControlGearModule_Dimmable_RecessedDownLighter_EscapeCorridorLens
                        // resolves to
                        // "..._SmartEvacuationLight_Synchronized_CGMD_RecessedDownLighter_EscapeCorridorLens".
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_Dimmable_RecessedDownLighter_EscapeCorridorLens:
                            { resKey += "CGMD_RecessedDownLighter_EscapeCorridorLens"; }
                            break;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_Dimmable_RecessedDownLighter_AntiPanicLens:
                            { resKey += "CGMD_RecessedDownLighter_AntiPanicLens"; }
                            break;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_Dimmable_RecessedDownLighter_HighOutputLevelLens:
                            { resKey += "CGMD_RecessedDownLighter_HighOutputLevelLens"; }
                            break;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_Dimmable_SurfaceMountedDownLighter_EscapeCorridorLens:
                            { resKey += "CGMD_SurfaceMountedDownLighter_EscapeCorridorLens"; }
                            break;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_Dimmable_SurfaceMountedDownLighter_AntiPanicLens:
                            { resKey += "CGMD_SurfaceMountedDownLighter_AntiPanicLens"; }
                            break;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_Dimmable_SurfaceMountedDownLighter_HighOutputLevelLens:
                            { resKey += "CGMD_SurfaceMountedDownLighter_HighOutputLevelLens"; }
                            break;
                        // The RoundBulkHead members keep the base colour and the motion-detector
                        // option in the suffix, so four separate keys exist for them.
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_Dimmable_RoundBulkHead_WhiteBase:
                            { resKey += "CGMD_RoundBulkHead_WhiteBase"; }
                            break;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_Dimmable_RoundBulkHead_WhiteBase_MotionDetector:
                            { resKey += "CGMD_RoundBulkHead_WhiteBase_MotionDetector"; }
                            break;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_Dimmable_RoundBulkHead_SilverBase:
                            { resKey += "CGMD_RoundBulkHead_SilverBase"; }
                            break;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_Dimmable_RoundBulkHead_SilverBase_MotionDetector:
                            { resKey += "CGMD_RoundBulkHead_SilverBase_MotionDetector"; }
                            break;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_Dimmable_InstallableConversionLED:
                            { resKey += "CGMD_InstallableConversionLED"; }
                            break;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_Dimmable_WallSurfaceExitBox:
                            { resKey += "CGMD_WallSurfaceExitBox"; }
                            break;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_Dimmable_WallRecessedExitBox:
                            { resKey += "CGMD_WallRecessedExitBox"; }
                            break;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_Dimmable_CeilingExitBox22M:
                            { resKey += "CGMD_CeilingExitBox22M"; }
                            break;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_Dimmable_CeilingExitBox34M:
                            { resKey += "CGMD_CeilingExitBox34M"; }
                            break;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_Dimmable_AntiPanicFloodLight10W:
                            { resKey += "CGMND_AntiPanicFloodLight10W"; }
                            break;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_Dimmable_AntiPanicFloodLight30W:
                            { resKey += "CGMND_AntiPanicFloodLight30W"; }
                            break;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_Dimmable_AntiPanicFloodLight50W:
                            { resKey += "CGMND_AntiPanicFloodLight50W"; }
                            break;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_Dimmable_IP65ExternalBulkhead:
                            { resKey += "CGMD_IP65ExternalBulkhead"; }
                            break;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_Dimmable_IP65FresnelDiffuserBulkhead:
                            { resKey += "CGMD_IP65FresnelDiffuserBulkhead"; }
                            break;
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_Dimmable_PCSingleDoubleSideLegends:
                            { resKey += "CGMD_PCSingleDoubleSideLegends"; }
                            break;
                        // An Unknown or undefined subtype gives
                        // "..._SmartEvacuationLight_Synchronized_Unknown". Unlike most cases in
                        // this switch, it is not wrapped in braces, but the result is the same.
                        case DeviceSubtype_SmartEvacuationLight_Synchronized.Unknown:
                        default:
                            resKey += "Unknown";
                            break;
                    }

                    object RetVal = Application.Current.TryFindResource(resKey);
                    return RetVal as BitmapImage;
                }
            }


            /// <summary>
            /// Only WaterLeakageDetector has its own key,
            /// "Image_Device_ChildDevice_AncillaryInputDevice_WaterLeakageDetector". Other values
            /// get this family's Unknown key.
            /// </summary>
            public static class AncillaryInputDevices
            {
                public static BitmapImage GetDeviceIcon(DeviceIdentifier identifier)
                {
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.AncillaryInputDevices)
                        throw new ArgumentException("Invalid device identifier");

                    DeviceSubtype_AncillaryInputDevice subtype = (DeviceSubtype_AncillaryInputDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);

                    return GetDeviceIcon(subtype);
                }

                public static BitmapImage GetDeviceIcon(DeviceSubtype_AncillaryInputDevice subtype)
                {
                    string resKey = "Image_Device_ChildDevice_AncillaryInputDevice_";

                    switch (subtype)
                    {
                        case DeviceSubtype_AncillaryInputDevice.WaterLeakageDetector:
                            resKey += "WaterLeakageDetector";
                            break;
                        case DeviceSubtype_AncillaryInputDevice.Unknown:
                        default:
                            resKey += "Unknown";
                            break;
                    }

                    object RetVal = Application.Current.TryFindResource(resKey);
                    return RetVal as BitmapImage;
                }
            }

            /// <summary>
            /// Only the Unknown/default branch exists, so every subtype gives
            /// "Image_Device_ChildDevice_AncillaryOutputDevice_Unknown".
            /// </summary>
            public static class AncillaryOutputDevices
            {
                public static BitmapImage GetDeviceIcon(DeviceIdentifier identifier)
                {
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.AncillaryOutputDevices)
                        throw new ArgumentException("Invalid device identifier");

                    DeviceSubtype_AncillaryOutputDevice subtype = (DeviceSubtype_AncillaryOutputDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);

                    return GetDeviceIcon(subtype);
                }

                public static BitmapImage GetDeviceIcon(DeviceSubtype_AncillaryOutputDevice subtype)
                {
                    string resKey = "Image_Device_ChildDevice_AncillaryOutputDevice_";

                    switch (subtype)
                    {
                        case DeviceSubtype_AncillaryOutputDevice.Unknown:
                        default: { resKey += "Unknown"; }
                        break;
                    }

                    object RetVal = Application.Current.TryFindResource(resKey);
                    return RetVal as BitmapImage;
                }
            }

            /// <summary>
            /// Only the Unknown/default branch exists, so every subtype gives
            /// "Image_Device_ChildDevice_AncillaryInputOutputDevice_Unknown".
            /// </summary>
            public static class AncillaryInputOutputDevices
            {
                public static BitmapImage GetDeviceIcon(DeviceIdentifier identifier)
                {
                    if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.AncillaryInputOutputDevices)
                        throw new ArgumentException("Invalid device identifier");

                    DeviceSubtype_AncillaryInputOutputDevice subtype = (DeviceSubtype_AncillaryInputOutputDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);

                    return GetDeviceIcon(subtype);
                }

                public static BitmapImage GetDeviceIcon(DeviceSubtype_AncillaryInputOutputDevice subtype)
                {
                    string resKey = "Image_Device_ChildDevice_AncillaryInputOutputDevice_";

                    switch (subtype)
                    {
                        case DeviceSubtype_AncillaryInputOutputDevice.Unknown:
                        default: { resKey += "Unknown"; }
                        break;
                    }

                    object RetVal = Application.Current.TryFindResource(resKey);
                    return RetVal as BitmapImage;
                }
            }

        }

        /// <summary>
        /// Not nested under ChildDevices. The top-level dispatcher calls it once IsNetworkDevice
        /// accepts the identifier. This guard then requires the type to be exactly NetworkDevices
        /// and throws ArgumentException otherwise.
        /// </summary>
        public static class NetworkDevices
        {
            public static BitmapImage GetDeviceIcon(DeviceIdentifier identifier)
            {
                if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.NetworkDevices)
                    throw new ArgumentException("Invalid device identifier");

                DeviceSubtype_NetworkDevice subtype = (DeviceSubtype_NetworkDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);

                return GetDeviceIcon(subtype);
            }

            public static BitmapImage GetDeviceIcon(DeviceSubtype_NetworkDevice subtype)
            {
                // Network keys sit directly under "Image_Device_NetworkDevice_", without the
                // "ChildDevice" segment used for child families.
                string resKey = "Image_Device_NetworkDevice_";

                switch (subtype)
                {
                    case DeviceSubtype_NetworkDevice.ConventionalExpander:
                        resKey += "ConventionalExpander";
                        break;
                    case DeviceSubtype_NetworkDevice.Expander:
                        resKey += "Expander";
                        break;
                    case DeviceSubtype_NetworkDevice.EvmeriaExpander:
                        resKey += "EvmeriaExpander";
                        break;
                    // Several suffixes differ from the member names. IASP_ members map to
                    // translator names, such as IASP_Vega giving "VegaTranslator" and
                    // IASP_Evmeria_Lite giving "EvmeriaTranslator_Lite". Evac becomes
                    // "Evacuation", and M2 becomes "Mark2". Match resource keys against this
                    // switch, not the enum.
                    case DeviceSubtype_NetworkDevice.IASP_Vega:
                        resKey += "VegaTranslator";
                        break;
                    case DeviceSubtype_NetworkDevice.IASP_Evmeria_Lite:
                        resKey += "EvmeriaTranslator_Lite";
                        break;
                    case DeviceSubtype_NetworkDevice.IASP_Evmeria:
                        resKey += "EvmeriaTranslator";
                        break;
                    // For example, EvacHub_Vega resolves to
                    // "Image_Device_NetworkDevice_EvacuationHub_Vega".
                    case DeviceSubtype_NetworkDevice.EvacHub_Vega:
                        resKey += "EvacuationHub_Vega";
                        break;
                    case DeviceSubtype_NetworkDevice.EvacHub_Evmeria:
                        resKey += "EvacuationHub_Evmeria";
                        break;
                    case DeviceSubtype_NetworkDevice.EvacExpander_Vega:
                        resKey += "EvacuationExpander_Vega";
                        break;
                    case DeviceSubtype_NetworkDevice.EvacExpander_Evmeria:
                        resKey += "EvacuationExpander_Evmeria";
                        break;
                    case DeviceSubtype_NetworkDevice.IASP_Talmenex:
                        resKey += "ZenneNo";
                        break;
                    case DeviceSubtype_NetworkDevice.BasicCoordinator:
                        resKey += "BasicCoordinator";
                        break;
                    // For example, IASP_Vega_M2 resolves to
                    // "Image_Device_NetworkDevice_VegaTranslator_Mark2", and Expander_M2 resolves
                    // to "..._Expander_Mark2".
                    case DeviceSubtype_NetworkDevice.IASP_Vega_M2:
                        resKey += "VegaTranslator_Mark2";
                        break;
                    case DeviceSubtype_NetworkDevice.Expander_M2:
                        resKey += "Expander_Mark2";
                        break;
                    case DeviceSubtype_NetworkDevice.Unknown:
                    default:
                        resKey += "Unknown";
                        break;
                }

                object RetVal = Application.Current.TryFindResource(resKey);
                return RetVal as BitmapImage;
            }
        }

        /// <summary>
        /// Reached from the top level after IsSystemDevice accepts the identifier. Its guard
        /// requires the type to be exactly SystemDevices, and keys use the prefix
        /// "Image_Device_SystemDevice_".
        /// </summary>
        public static class SystemDevices
        {
            public static BitmapImage GetDeviceIcon(DeviceIdentifier identifier)
            {
                if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.SystemDevices)
                    throw new ArgumentException("Invalid device identifier");

                DeviceSubtype_SystemDevice subtype = (DeviceSubtype_SystemDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);

                return GetDeviceIcon(subtype);
            }

            public static BitmapImage GetDeviceIcon(DeviceSubtype_SystemDevice subtype)
            {
                string resKey = "Image_Device_SystemDevice_";

                switch (subtype)
                {
                    // InterfaceDongle is the only system subtype with its own image.
                    case DeviceSubtype_SystemDevice.InterfaceDongle:
                        resKey += "InterfaceDongle";
                        break;
                    // NotDetected shares the Unknown branch. An undetected system device therefore
                    // shows "Image_Device_SystemDevice_Unknown", which is still the system-family
                    // key rather than the generic "Image_Device_Unknown".
                    case DeviceSubtype_SystemDevice.Unknown:
                    case DeviceSubtype_SystemDevice.NotDetected:
                    default:
                        resKey += "Unknown";
                        break;
                }

                object RetVal = Application.Current.TryFindResource(resKey);
                return RetVal as BitmapImage;
            }
        }
    }
}
