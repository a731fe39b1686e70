/*
 * Decodes packed device codes and classifies, lists and pairs devices. A DeviceIdentifier value is
 * read as a 32-bit number: bits 16–23 hold the device type, bits 8–15 an optional link subtype,
 * and bits 0–7 the operational subtype. Every check here goes through the three decoders at the
 * top. Lookups in the other direction scan every declared DeviceIdentifier value, so parsed hex
 * strings and behavior links resolve against that enum. The per-variant list built by
 * GetAvailableIdentifiers feeds GetAllowedIdentifiers and, with the Unrestricted variant,
 * GetBehaviors. All members are static and hold no state, so they may be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using GalraDor.TaurusConfigurator.Localization;

namespace GalraDor.TaurusConfigurator.Data.DataTypes.Devices
{
    /// <summary>
    /// Holds the decoding, classification and lookup helpers; it has no fields, so every result
    /// depends only on the arguments and the declared enum values.
    /// </summary>
    public static class DeviceIdentifierHelper
    {
        /// <summary>
        /// Takes bits 16–23 as the type; the byte cast drops anything above bit 23, so for
        /// 0x01020305 the type is 0x02.
        /// </summary>
        public static DeviceType GetDeviceType(this DeviceIdentifier id) => (DeviceType)(byte)((uint)id >> 16);
        /// <summary>
        /// Returns the link subtype, falling back to the operational subtype when the link byte is
        /// zero. For 0x020305 it returns 0x03; for 0x020005 it returns 0x05. A result equal to the
        /// operational byte therefore means either no link byte or a link byte equal to it.
        /// </summary>
        public static byte GetDeviceSubtype_Link(this DeviceIdentifier id)
        {
            byte linkSubtype = (byte)(((uint)id >> 8) & 0xFF);
            if (linkSubtype != 0)
            {
                return linkSubtype;
            }

            return id.GetDeviceSubtype_Operational();
        }
        /// <summary>
        /// The low byte only; for 0x020305 this is 0x05.
        /// </summary>
        public static byte GetDeviceSubtype_Operational(this DeviceIdentifier id) => (byte)((uint)id & 0xFF);
        /// <summary>
        /// Returns the first declared identifier whose type matches and whose operational or link
        /// subtype equals the given byte. Because both bytes are compared, the match goes to
        /// whichever candidate comes first, whether it matched on its operational or its link byte.
        /// </summary>
        public static bool TryGetIdentifier(DeviceType type, byte subtype, out DeviceIdentifier identifier)
        {
            // Enum.GetValues yields values in ascending order of their underlying value, which
            // fixes which candidate wins. Each call builds and scans the whole value array, so the
            // cost grows with the number of declared identifiers.
            foreach (DeviceIdentifier candidate in Enum.GetValues(typeof(DeviceIdentifier)))
            {
                if (candidate.GetDeviceType() == type && (candidate.GetDeviceSubtype_Operational() == subtype || candidate.GetDeviceSubtype_Link() == subtype))
                {
                    identifier = candidate;
                    return true;
                }
            }

            // None_00 is the out value on every failed lookup, so callers must test the return
            // value rather than the identifier.
            identifier = DeviceIdentifier.None_00;
            return false;
        }
        /// <summary>
        /// Throwing counterpart of TryGetIdentifier, for callers that expect the pair to exist;
        /// GetAllowedIdentifiers relies on it to resolve link subtypes.
        /// </summary>
        public static DeviceIdentifier GetIdentifier(DeviceType type, byte subtype)
        {
            if (TryGetIdentifier(type, subtype, out DeviceIdentifier identifier))
            {
                return identifier;
            }

            // Raised for any type and subtype pair that no declared identifier carries in either
            // subtype byte; the text is taken from the localization catalog.
            throw new ArgumentOutOfRangeException(GettextHelper.Catalog.GetString("Invalid device type/subtype"));
        }

        public static bool IsNetworkDevice(this DeviceIdentifier id) => id.GetDeviceType() == DeviceType.NetworkDevice;
        /// <summary>
        /// Decided by the DeviceType extension alone; neither subtype byte is consulted.
        /// </summary>
        public static bool IsChildDevice(this DeviceIdentifier id) => id.GetDeviceType().IsChildDevice();
        public static bool IsSystemDevice(this DeviceIdentifier id) => id.GetDeviceType() == DeviceType.SystemDevice;
        /// <summary>
        /// Only network devices can be coordinators. Their operational byte is reinterpreted as a
        /// network subtype, and that subtype's own extension decides; the link byte plays no part.
        /// </summary>
        public static bool IsCoordinator(this DeviceIdentifier id)
        {
            if (id.GetDeviceType() == DeviceType.NetworkDevice)
            {
                DeviceSubtype_NetworkDevice subtype = (DeviceSubtype_NetworkDevice)id.GetDeviceSubtype_Operational();
                return subtype.IsCoordinator();
            }

            return false;
        }
        /// <summary>
        /// Same shape as IsCoordinator, but asks the network subtype's expander test instead.
        /// </summary>
        public static bool IsExpander(this DeviceIdentifier id)
        {
            if (id.GetDeviceType() == DeviceType.NetworkDevice)
            {
                DeviceSubtype_NetworkDevice subtype = (DeviceSubtype_NetworkDevice)id.GetDeviceSubtype_Operational();
                return subtype.IsExpander();
            }

            return false;
        }
        public static bool IsEmpty(this DeviceIdentifier id) => id.GetDeviceType().IsEmpty();
        /// <summary>
        /// Both the plain and the audio-visual fire detector types count, whatever their subtype.
        /// </summary>
        public static bool IsFireDetector(this DeviceIdentifier id)
        {
            if (id.GetDeviceType() == DeviceType.FireDetector)
            {
                return true;
            }

            if (id.GetDeviceType() == DeviceType.FireDetector_AudioVisual)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Each detector type has its own subtype enum. The operational byte is therefore cast to
        /// the enum that belongs to the decoded type before it is compared.
        /// </summary>
        public static bool IsFireDetector_Optical(this DeviceIdentifier id)
        {
            if (id.GetDeviceType() == DeviceType.FireDetector)
            {
                DeviceSubtype_FireDetector subtype = (DeviceSubtype_FireDetector)id.GetDeviceSubtype_Operational();
                if (subtype == DeviceSubtype_FireDetector.Optical)
                {
                    return true;
                }
            }

            if (id.GetDeviceType() == DeviceType.FireDetector_AudioVisual)
            {
                DeviceSubtype_FireDetector_AudioVisual subtype = (DeviceSubtype_FireDetector_AudioVisual)id.GetDeviceSubtype_Operational();
                if (subtype == DeviceSubtype_FireDetector_AudioVisual.Optical)
                {
                    return true;
                }
            }

            return false;
        }
        public static bool IsFireDetector_MultiCriteria(this DeviceIdentifier id)
        {
            if (id.GetDeviceType() == DeviceType.FireDetector)
            {
                DeviceSubtype_FireDetector subtype = (DeviceSubtype_FireDetector)id.GetDeviceSubtype_Operational();
                if (subtype == DeviceSubtype_FireDetector.MultiCriteria)
                {
                    return true;
                }
            }

            if (id.GetDeviceType() == DeviceType.FireDetector_AudioVisual)
            {
                DeviceSubtype_FireDetector_AudioVisual subtype = (DeviceSubtype_FireDetector_AudioVisual)id.GetDeviceSubtype_Operational();
                if (subtype == DeviceSubtype_FireDetector_AudioVisual.MultiCriteria)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Any of the three thermal subtypes, Thermal_HT, Thermal_RoR or Thermal_Static, counts
        /// under either detector type.
        /// </summary>
        public static bool IsFireDetector_Thermal(this DeviceIdentifier id)
        {
            if (id.GetDeviceType() == DeviceType.FireDetector)
            {
                DeviceSubtype_FireDetector subtype = (DeviceSubtype_FireDetector)id.GetDeviceSubtype_Operational();
                if (subtype == DeviceSubtype_FireDetector.Thermal_HT || subtype == DeviceSubtype_FireDetector.Thermal_RoR || subtype == DeviceSubtype_FireDetector.Thermal_Static)
                {
                    return true;
                }
            }

            if (id.GetDeviceType() == DeviceType.FireDetector_AudioVisual)
            {
                DeviceSubtype_FireDetector_AudioVisual subtype = (DeviceSubtype_FireDetector_AudioVisual)id.GetDeviceSubtype_Operational();
                if (subtype == DeviceSubtype_FireDetector_AudioVisual.Thermal_HT || subtype == DeviceSubtype_FireDetector_AudioVisual.Thermal_RoR || subtype == DeviceSubtype_FireDetector_AudioVisual.Thermal_Static)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Compares whole identifiers rather than decoded bytes, so only these three exact values
        /// match; another identifier that merely shares their type or link byte does not.
        /// </summary>
        public static bool IsBaseSounder(this DeviceIdentifier id)
        {
            switch (id)
            {
                case DeviceIdentifier.AudioVisual_Synchronized_BaseSounder:
                case DeviceIdentifier.AudioVisual_Synchronized_BaseSounderBeacon_Red:
                case DeviceIdentifier.AudioVisual_Synchronized_BaseSounderBeacon_White:
                    return true;
                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// True only when the link byte is non-zero and differs from the operational byte. For
        /// 0x020305, 3 against 5 gives true. For 0x020005 the fallback gives 5 against 5, so false.
        /// 0x020505 is also false.
        /// </summary>
        public static bool HasBehaviors(this DeviceIdentifier id) => id.GetDeviceSubtype_Link() != id.GetDeviceSubtype_Operational();
        /// <summary>
        /// Returns every identifier in the Unrestricted list that shares this identifier's type and
        /// link subtype, including the identifier itself when it is listed there. For an identifier
        /// without a link byte, the fallback makes its operational byte act as the link. It then
        /// groups with identifiers whose link byte equals that value.
        /// </summary>
        public static IEnumerable<DeviceIdentifier> GetBehaviors(this DeviceIdentifier id)
        {
            // Unrestricted is used whatever variant the caller works with, so a group can contain
            // identifiers that a narrower variant does not offer.
            IEnumerable<DeviceIdentifier> identifiers = GetAvailableIdentifiers(OEMVariant.Unrestricted);
            // The result is a deferred LINQ query over the list built above; it is re-evaluated
            // each time the caller enumerates it.
            IEnumerable<DeviceIdentifier> behaviors = identifiers.Where(b => b.GetDeviceType() == id.GetDeviceType() && b.GetDeviceSubtype_Link() == id.GetDeviceSubtype_Link());
            return behaviors;
        }

        /// <summary>
        /// Only the network subtypes in the first group report a loop address. Every other device
        /// type returns false early. Any other subtype also returns false, including byte values
        /// outside the enum, which land in default.
        /// </summary>
        public static bool HasLoopAddress(this DeviceIdentifier id)
        {
            DeviceType deviceType = id.GetDeviceType();
            if (deviceType != DeviceType.NetworkDevice)
                return false;

            DeviceSubtype_NetworkDevice subtype = (DeviceSubtype_NetworkDevice)id.GetDeviceSubtype_Operational();
            switch (subtype)
            {
                case DeviceSubtype_NetworkDevice.VegaTranslator:
                case DeviceSubtype_NetworkDevice.EvmeriaTranslator_Lite:
                case DeviceSubtype_NetworkDevice.EvmeriaTranslator:
                case DeviceSubtype_NetworkDevice.EvacuationHub_Vega:
                case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:
                case DeviceSubtype_NetworkDevice.ZenneNo:
                    return true;

                case DeviceSubtype_NetworkDevice.Unknown:
                case DeviceSubtype_NetworkDevice.ConventionalExpander:
                case DeviceSubtype_NetworkDevice.Expander:
                default:
                    return false;
            }
        }
        /// <summary>
        /// Decided entirely by IsCoordinator_Evmeria, so changing that test also changes which
        /// devices report a maintenance mode.
        /// </summary>
        public static bool HasMaintenanceMode(this DeviceIdentifier id)
        {
            return id.IsCoordinator_Evmeria();
        }

        /// <summary>
        /// Like the other coordinator checks below, a non-network type returns false before the
        /// operational byte is cast and handed to the network subtype's extension.
        /// </summary>
        public static bool IsCoordinator_Vega(this DeviceIdentifier id)
        {
            DeviceType deviceType = id.GetDeviceType();
            if (deviceType != DeviceType.NetworkDevice)
                return false;

            DeviceSubtype_NetworkDevice subtype = (DeviceSubtype_NetworkDevice)id.GetDeviceSubtype_Operational();
            return subtype.IsCoordinator_Vega();
        }
        public static bool IsCoordinator_Evmeria(this DeviceIdentifier id)
        {
            DeviceType deviceType = id.GetDeviceType();
            if (deviceType != DeviceType.NetworkDevice)
                return false;

            DeviceSubtype_NetworkDevice subtype = (DeviceSubtype_NetworkDevice)id.GetDeviceSubtype_Operational();
            return subtype.IsCoordinator_Evmeria();
        }
        public static bool IsCoordinator_BridgeMCU(this DeviceIdentifier id)
        {
            DeviceType deviceType = id.GetDeviceType();
            if (deviceType != DeviceType.NetworkDevice)
                return false;

            DeviceSubtype_NetworkDevice subtype = (DeviceSubtype_NetworkDevice)id.GetDeviceSubtype_Operational();
            return subtype.IsCoordinator_BridgeMCU();
        }
        public static bool IsCoordinator_SafeEscapeHUB(this DeviceIdentifier id)
        {
            DeviceType deviceType = id.GetDeviceType();
            if (deviceType != DeviceType.NetworkDevice)
                return false;

            DeviceSubtype_NetworkDevice subtype = (DeviceSubtype_NetworkDevice)id.GetDeviceSubtype_Operational();
            return subtype.IsCoordinator_SafeEscapeHUB();
        }
        public static bool IsNetworkDevice_SafeEscape(this DeviceIdentifier id)
        {
            DeviceType deviceType = id.GetDeviceType();
            if (deviceType != DeviceType.NetworkDevice)
                return false;

            DeviceSubtype_NetworkDevice subtype = (DeviceSubtype_NetworkDevice)id.GetDeviceSubtype_Operational();
            return subtype.IsNetworkDevice_SafeEscape();
        }

        /// <summary>
        /// Input and output classification, like IsChildDevice, depends on the type byte only.
        /// </summary>
        public static bool IsChildDevice_Input(this DeviceIdentifier id) => id.GetDeviceType().IsChildDevice_Input();
        public static bool IsChildDevice_Output(this DeviceIdentifier id) => id.GetDeviceType().IsChildDevice_Output();

        /// <summary>
        /// Maps a coordinator to the expander identifiers it can take, keyed only on the
        /// operational network subtype. ConventionalExpander, VegaTranslator and ZenneNo
        /// share the generic Expander. Each Evmeria translator or evacuation hub gets its one
        /// dedicated expander. A non-network identifier or an unlisted subtype yields an empty
        /// list, never null.
        /// </summary>
        public static IEnumerable<DeviceIdentifier> GetCompatibleExpanderIdentifiers(DeviceIdentifier coordinatorIdentifier)
        {
            List<DeviceIdentifier> compatibleIdentifiers = new List<DeviceIdentifier>();
            if (IsNetworkDevice(coordinatorIdentifier))
            {
                DeviceSubtype_NetworkDevice subtype = (DeviceSubtype_NetworkDevice)coordinatorIdentifier.GetDeviceSubtype_Operational();
                switch (subtype)
                {
                    case DeviceSubtype_NetworkDevice.ConventionalExpander:
                    case DeviceSubtype_NetworkDevice.VegaTranslator:
                    case DeviceSubtype_NetworkDevice.ZenneNo:
                        compatibleIdentifiers.Add(DeviceIdentifier.NetworkDevice_Expander);
                        break;
                    case DeviceSubtype_NetworkDevice.EvmeriaTranslator:
                        compatibleIdentifiers.Add(DeviceIdentifier.NetworkDevice_EvmeriaExpander);
                        break;

                    case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:
                        compatibleIdentifiers.Add(DeviceIdentifier.NetworkDevice_EvacuationExpander_Evmeria);
                        break;
                    case DeviceSubtype_NetworkDevice.EvacuationHub_Vega:
                        compatibleIdentifiers.Add(DeviceIdentifier.NetworkDevice_EvacuationExpander_Vega);
                        break;
                    case DeviceSubtype_NetworkDevice.Unknown:
                    default:
                        break;
                }
            }

            return compatibleIdentifiers;
        }
        /// <summary>
        /// Reverse of the expander lookup, keyed on the expander's operational subtype. The generic
        /// Expander yields three coordinators, ConventionalExpander, VegaTranslator then ZenneNo, in
        /// that order. Each dedicated expander yields its single coordinator. Anything else, including
        /// non-network identifiers, gives an empty list.
        /// </summary>
        public static IEnumerable<DeviceIdentifier> GetCompatibleCoordinatorIdentifiers(DeviceIdentifier expanderIdentifier)
        {
            List<DeviceIdentifier> compatibleIdentifiers = new List<DeviceIdentifier>();
            if (IsNetworkDevice(expanderIdentifier))
            {
                DeviceSubtype_NetworkDevice subtype = (DeviceSubtype_NetworkDevice)expanderIdentifier.GetDeviceSubtype_Operational();
                switch (subtype)
                {
                    case DeviceSubtype_NetworkDevice.EvmeriaExpander:
                        compatibleIdentifiers.Add(DeviceIdentifier.NetworkDevice_EvmeriaTranslator);
                        break;
                    case DeviceSubtype_NetworkDevice.EvacuationExpander_Evmeria:
                        compatibleIdentifiers.Add(DeviceIdentifier.NetworkDevice_EvacuationHub_Evmeria);
                        break;
                    case DeviceSubtype_NetworkDevice.EvacuationExpander_Vega:
                        compatibleIdentifiers.Add(DeviceIdentifier.NetworkDevice_EvacuationHub_Vega);
                        break;
                    case DeviceSubtype_NetworkDevice.Expander:
                        compatibleIdentifiers.Add(DeviceIdentifier.NetworkDevice_ConventionalExpander);
                        compatibleIdentifiers.Add(DeviceIdentifier.NetworkDevice_VegaTranslator);
                        compatibleIdentifiers.Add(DeviceIdentifier.NetworkDevice_ZenneNo);
                        break;
                    case DeviceSubtype_NetworkDevice.Unknown:
                    case DeviceSubtype_NetworkDevice.ConventionalExpander:
                    default:
                        break;
                }
            }

            return compatibleIdentifiers;
        }

        /// <summary>
        /// Builds the network devices a variant may use, in a fixed order: conventional expander
        /// and Vega translator, generic expander, Evmeria pair, Vega evacuation pair, Evmeria
        /// evacuation pair, then the Zenneno. Each block appends only when its variant test
        /// holds, so no identifier appears twice. For example, TalmenexEX gets Expander then
        /// ZenneNo. TauREX_Manufacturing gets everything except the Evmeria evacuation pair.
        /// A variant named in no test gets an empty list.
        /// </summary>
        public static IEnumerable<DeviceIdentifier> GetAvailableNetworkDeviceIdentifiers(OEMVariant oemVariant)
        {
            List<DeviceIdentifier> availableIdentifiers = new List<DeviceIdentifier>();

            if (oemVariant == OEMVariant.TauREX
             || oemVariant == OEMVariant.TauREX_Manufacturing
             || oemVariant == OEMVariant.TauREX_Torlanex
             || oemVariant == OEMVariant.TauREX_Obvitia
             || oemVariant == OEMVariant.TauREX_EldaTix
             || oemVariant == OEMVariant.TauREX_Fusion
             || oemVariant == OEMVariant.Unrestricted)
            {
                availableIdentifiers.Add(DeviceIdentifier.NetworkDevice_ConventionalExpander);
                availableIdentifiers.Add(DeviceIdentifier.NetworkDevice_VegaTranslator);
            }

            // This test is the first one plus TalmenexEX, so TalmenexEX receives the generic Expander
            // without the conventional expander or Vega translator.
            if (oemVariant == OEMVariant.TauREX
             || oemVariant == OEMVariant.TauREX_Manufacturing
             || oemVariant == OEMVariant.TalmenexEX
             || oemVariant == OEMVariant.TauREX_Torlanex
             || oemVariant == OEMVariant.TauREX_Obvitia
             || oemVariant == OEMVariant.TauREX_EldaTix
             || oemVariant == OEMVariant.TauREX_Fusion
             || oemVariant == OEMVariant.Unrestricted)
            {
                availableIdentifiers.Add(DeviceIdentifier.NetworkDevice_Expander);
            }

            if (oemVariant == OEMVariant.ApollEX
             || oemVariant == OEMVariant.TauREX_Manufacturing
             || oemVariant == OEMVariant.Unrestricted)
            {
                availableIdentifiers.Add(DeviceIdentifier.NetworkDevice_EvmeriaTranslator);
                availableIdentifiers.Add(DeviceIdentifier.NetworkDevice_EvmeriaExpander);
            }

            if (oemVariant == OEMVariant.SafeEscapEX
             || oemVariant == OEMVariant.TauREX_Manufacturing
             || oemVariant == OEMVariant.Unrestricted)
            {
                availableIdentifiers.Add(DeviceIdentifier.NetworkDevice_EvacuationHub_Vega);
                availableIdentifiers.Add(DeviceIdentifier.NetworkDevice_EvacuationExpander_Vega);
            }
            // The Evmeria evacuation hub and its expander are offered to Unrestricted alone.
            if (oemVariant == OEMVariant.Unrestricted)
            {
                availableIdentifiers.Add(DeviceIdentifier.NetworkDevice_EvacuationHub_Evmeria);
                availableIdentifiers.Add(DeviceIdentifier.NetworkDevice_EvacuationExpander_Evmeria);
            }

            if (oemVariant == OEMVariant.TalmenexEX
             || oemVariant == OEMVariant.TauREX_Manufacturing
             || oemVariant == OEMVariant.Unrestricted)
            {
                availableIdentifiers.Add(DeviceIdentifier.NetworkDevice_ZenneNo);
            }


            return availableIdentifiers;
        }
        /// <summary>
        /// Builds a variant's full device list with network devices first. Detectors, call point,
        /// input module, sounders and beacons, and output module follow for every variant except
        /// SafeEscapEX. Evacuation lights are added for SafeEscapEX, TauREX_Manufacturing and
        /// Unrestricted, and the water leakage detector for Unrestricted only. The block order
        /// fixes the list order. SafeEscapEX therefore ends up with its two Vega evacuation network
        /// devices plus the evacuation lights and nothing else.
        /// </summary>
        public static IEnumerable<DeviceIdentifier> GetAvailableIdentifiers(OEMVariant oemVariant)
        {
            List<DeviceIdentifier> availableIdentifiers = new List<DeviceIdentifier>();

            //add network devices
            IEnumerable<DeviceIdentifier> availableNetworkIdentifiers = GetAvailableNetworkDeviceIdentifiers(oemVariant);
            availableIdentifiers.AddRange(availableNetworkIdentifiers);

            //add detectors
            if (oemVariant != OEMVariant.SafeEscapEX)
            {
                availableIdentifiers.AddRange(new DeviceIdentifier[]
                {
                    DeviceIdentifier.FireDetector_Optical,
                    DeviceIdentifier.FireDetector_MultiCriteria,
                    DeviceIdentifier.FireDetector_Thermal_RoR,
                    DeviceIdentifier.FireDetector_Thermal_HT,
                });
            }

            //add callpoint
            if (oemVariant != OEMVariant.SafeEscapEX)
            {
                availableIdentifiers.AddRange(new DeviceIdentifier[]
                {
                    DeviceIdentifier.CallPoint_Default,
                });
            }

            //add input module
            if (oemVariant != OEMVariant.SafeEscapEX)
            {
                availableIdentifiers.AddRange(new DeviceIdentifier[]
                {
                    DeviceIdentifier.InputModule_Default,
                });
            }

            //add sounders and beacons
            if (oemVariant != OEMVariant.SafeEscapEX)
            {
                availableIdentifiers.AddRange(new DeviceIdentifier[]
                {
                    DeviceIdentifier.AudioVisual_Synchronized_WallSounderModule_Sounder,
                    DeviceIdentifier.AudioVisual_Synchronized_WallSounderModule_SounderBeacon,
                    DeviceIdentifier.AudioVisual_Synchronized_BaseSounder,
                    DeviceIdentifier.AudioVisual_Synchronized_BaseSounderBeacon_Red,
                    DeviceIdentifier.AudioVisual_Synchronized_BaseSounderBeacon_White,
                });
            }

            //add output module
            if (oemVariant != OEMVariant.SafeEscapEX)
            {
                availableIdentifiers.AddRange(new DeviceIdentifier[]
                {
                    DeviceIdentifier.OutputModule_Out24V,
                });
            }

            //add evac light
            if (   oemVariant == OEMVariant.SafeEscapEX
                || oemVariant == OEMVariant.TauREX_Manufacturing
                || oemVariant == OEMVariant.Unrestricted)
            {
                // Evacuation lights are the one device group that SafeEscapEX receives; ordinary
                // fire variants such as TauREX or TalmenexEX do not get them.
                availableIdentifiers.AddRange(new DeviceIdentifier[]
                {
                    DeviceIdentifier.SmartEvacuationLight_Synchronized_AdaptiveSign,
                    DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_RecessedDownLighter_EscapeCorridorLens,
                    DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_RecessedDownLighter_AntiPanicLens,
                    DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_RecessedDownLighter_HighOutputLevelLens,
                    DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_SurfaceMountedDownLighter_EscapeCorridorLens,
                    DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_SurfaceMountedDownLighter_AntiPanicLens,
                    DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_SurfaceMountedDownLighter_HighOutputLevelLens,
                    DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_InstallableConversionLED,
                    DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_WallSurfaceExitBox,
                    DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_WallRecessedExitBox,
                    DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMND_CinemaTypeExit_WhiteAlluminiumBody,
                    DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMND_CinemaTypeExit_AlluminiumBody,
                    DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_CeilingExitBox22M,
                    DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_CeilingExitBox34M,
                    DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMND_SurfaceMountedCeilingDSExit,
                    DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMND_MultipleMountBladeExitSign,
                    DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMND_AntiPanicFloodLight10W,
                    DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMND_AntiPanicFloodLight30W,
                    DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMND_AntiPanicFloodLight50W,
                    DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_RoundBulkHead_WhiteBase,
                    DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_RoundBulkHead_WhiteBase_MotionDetector,
                    DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_RoundBulkHead_SilverBase,
                    DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_RoundBulkHead_SilverBase_MotionDetector,
                    DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_IP65ExternalBulkhead,
                    DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMND_WhiteDieCastLuminaireWalkways,
                    DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMND_AnthraziteDieCastLuminaireWalkways,
                    DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMND_CompactBulkheadPrismaticDiffuser,
                    DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_IP65FresnelDiffuserBulkhead,
                    DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_PCSingleDoubleSideLegends,
                });
            }

            //add ancillary input
            if (oemVariant == OEMVariant.Unrestricted)
            {
                availableIdentifiers.AddRange(new DeviceIdentifier[]
                {
                    DeviceIdentifier.AncillaryInputDevice_WaterLeakageDetector,
                });
            }

            return availableIdentifiers;
        }
        /// <summary>
        /// Extends the available list with the identifiers that behavior identifiers link to. Each
        /// listed identifier whose link subtype differs from its operational subtype has its type
        /// and link subtype resolved through GetIdentifier. Example: listed 0x020305 and 0x020306
        /// both resolve type 0x02 with subtype 0x03 to the same identifier, which is appended once.
        /// If a link subtype resolves to nothing, GetIdentifier throws and the whole call fails.
        /// </summary>
        public static IEnumerable<DeviceIdentifier> GetAllowedIdentifiers(OEMVariant oemVariant)
        {
            IEnumerable<DeviceIdentifier> identifiers = GetAvailableIdentifiers(oemVariant);
            // The copy keeps the available identifiers first and in their original order; the set
            // below only guards against repeats among the appended ones.
            List<DeviceIdentifier> allowedIdentifiers = identifiers.ToList();
            HashSet<DeviceIdentifier> identifierSet = new HashSet<DeviceIdentifier>();
            foreach (DeviceIdentifier identifier in identifiers)
            {
                byte subtype = identifier.GetDeviceSubtype_Link();
                if (subtype != identifier.GetDeviceSubtype_Operational())
                {
                    DeviceIdentifier id = GetIdentifier(identifier.GetDeviceType(), subtype);
                    identifierSet.Add(id);
                }
            }

            // HashSet enumeration order is not defined, so the order of the appended identifiers
            // should not be relied on.
            allowedIdentifiers.AddRange(identifierSet);
            return allowedIdentifiers;
        }

        /// <summary>
        /// Formats type then operational subtype as four uppercase hex digits, dropping the link
        /// byte. So 0x020305 becomes 0205, which reads back through TryGetIdentifier(string) as
        /// type 0x02 with subtype 0x05.
        /// </summary>
        public static string ToHexString(this DeviceIdentifier id)
        {
            return $"{(byte)id.GetDeviceType():X2}{id.GetDeviceSubtype_Operational():X2}";
        }

        /// <summary>
        /// Parses the four-digit form made by ToHexString: two hex digits of type, then two of
        /// subtype. The string must not be null, because its Length is read first. A wrong length
        /// or any non-hex character returns false with None_00; upper and lower case digits both
        /// parse.
        /// </summary>
        public static bool TryGetIdentifier(string deviceIdentifierString, out DeviceIdentifier deviceIdentifier)
        {
            if (deviceIdentifierString.Length != 4)
            {
                deviceIdentifier = DeviceIdentifier.None_00;
                return false;
            }

            string arg1 = deviceIdentifierString.Substring(0, 2);
            string arg2 = deviceIdentifierString.Substring(2, 2);

            // AllowHexSpecifier accepts bare hex digits only, with no prefix, sign or whitespace,
            // so a string such as 0x05 fails on its first half.
            if (!byte.TryParse(arg1, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out byte typeValue)
             || !byte.TryParse(arg2, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out byte subtype))
            {
                deviceIdentifier = DeviceIdentifier.None_00;
                return false;
            }

            // The type byte is cast without checking that it is a defined DeviceType; an undefined
            // value simply matches no identifier in the scan, and the lookup returns false.
            DeviceType deviceType = (DeviceType)typeValue;

            // Resolution matches the subtype against both operational and link bytes. So 0205
            // gives the first declared type 0x02 identifier carrying 0x05 in either byte, which
            // need not be the identifier that produced the string.
            return TryGetIdentifier(deviceType, subtype, out deviceIdentifier);
        }
    }
}
