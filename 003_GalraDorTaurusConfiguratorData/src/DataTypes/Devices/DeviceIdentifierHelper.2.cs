/*
 * Decodes packed 32-bit device identifiers into type, subtype and variant fields, answers
 * classification questions about them, and builds the device catalogues and compatibility lists
 * used when configuring devices. Every query starts from four bit extractors: GetDeviceType,
 * GetDeviceSubtype_Operational, GetDeviceSubtype_Link and GetDeviceVariant. The classifiers test
 * the type first and only then read the subtype byte as a type-specific enum. Per-edition
 * catalogues come from GetAvailableNetworkDeviceIdentifiers and
 * GetAvailableChildDeviceIdentifiers, which the behavior and catalogue-based compatibility lookups
 * then filter, remove from or intersect. The class holds no state, so its methods can be called in
 * any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalraDor.TaurusConfigurator.Data.DataTypes.Devices
{
    /// <summary>
    /// Field layout read by the extractors below, taken from their shifts: bits 16-23 hold the
    /// type, bits 8-15 the link subtype, bits 0-7 the operational subtype and bits 24-27 the
    /// variant. None of them reads bits 28-31. For a value of 0x01020304, the type byte is 0x02,
    /// the link byte 0x03, the operational byte 0x04 and the variant 1.
    /// </summary>
    public static class DeviceIdentifierHelper
    {
        public static DeviceType GetDeviceType(this DeviceIdentifier id)
        {
            // Shifting right by 16 and casting to byte keeps bits 16-23 only. The byte cast cuts
            // off the variant bits above, so identifiers that differ only in variant share a type.
            return (DeviceType)(byte)((uint)id >> 16);
        }

        public static byte GetDeviceSubtype_Link(this DeviceIdentifier id)
        {
            // The link byte is checked against DeviceSubtype.None_00 rather than returned
            // directly. With link 0x03 and operational 0x04 the result is 0x03. With a link byte
            // equal to None_00 and operational 0x04, the fallback below returns 0x04, so every
            // identifier reports some link subtype.
            DeviceSubtype deviceSubtype = (DeviceSubtype)(byte)((uint)id >> 8 & 0xFF);
            if (deviceSubtype != DeviceSubtype.None_00)
            {
                return (byte)deviceSubtype;
            }
            return id.GetDeviceSubtype_Operational();
        }

        public static byte GetDeviceSubtype_Operational(this DeviceIdentifier id)
        {
            // Low byte only. ToHexString writes this byte, and every classifier casts it to the
            // subtype enum that belongs to the identifier's type.
            return (byte)((uint)id & 0xFF);
        }

        public static byte GetDeviceVariant(this DeviceIdentifier id)
        {
            // The mask limits the result to 0 through 15. GetIdentifier is the only lookup here
            // that compares it; the string and byte forms of TryGetIdentifier ignore the variant.
            return (byte)((uint)id >> 24 & 0x0F);
        }

        /// <summary>
        /// Reverse lookup that ignores the variant. The first enum value whose type matches and
        /// whose operational or link subtype equals the given byte wins. Because the link subtype
        /// also counts, passing the shared link byte of a family of behaviors still finds one of
        /// its members.
        /// </summary>
        public static bool TryGetIdentifier(DeviceType type, byte subtype, out DeviceIdentifier identifier)
        {
            bool flag = false;
            identifier = DeviceIdentifier.None_00;
            // Enum.GetValues returns the values sorted by unsigned magnitude. When several
            // variants or family members match, the lowest-valued identifier is the one returned.
            DeviceIdentifier[] array = (DeviceIdentifier[])Enum.GetValues(typeof(DeviceIdentifier));
            foreach (DeviceIdentifier deviceIdentifier in array)
            {
                if (deviceIdentifier.GetDeviceType() == type && (deviceIdentifier.GetDeviceSubtype_Operational() == subtype || deviceIdentifier.GetDeviceSubtype_Link() == subtype))
                {
                    identifier = deviceIdentifier;
                    flag = true;
                    break;
                }
            }
            if (!flag)
            {
                // When nothing matches exactly, the type's Unknown identifier is used. The flag is
                // true for the sixteen types that have one, so a true result does not mean the
                // subtype was recognised.
                flag = TryGetUnknownIdentifier(type, out identifier);
            }
            return flag;
        }

        /// <summary>
        /// Like the byte-based TryGetIdentifier, but the variant must also match (it defaults to
        /// 0), and the result is returned directly. A miss returns the type's Unknown identifier,
        /// or None_FF or None_00 for types without one. Callers can only tell a fallback from a
        /// real match by comparing the result against those values.
        /// </summary>
        public static DeviceIdentifier GetIdentifier(DeviceType type, byte subtype, byte variant = 0)
        {
            DeviceIdentifier result = DeviceIdentifier.None_00;
            DeviceIdentifier[] array = (DeviceIdentifier[])Enum.GetValues(typeof(DeviceIdentifier));
            foreach (DeviceIdentifier deviceIdentifier in array)
            {
                if (deviceIdentifier.GetDeviceType() == type && (deviceIdentifier.GetDeviceSubtype_Operational() == subtype || deviceIdentifier.GetDeviceSubtype_Link() == subtype) && deviceIdentifier.GetDeviceVariant() == variant)
                {
                    result = deviceIdentifier;
                    break;
                }
            }
            // A miss is detected by the result still being None_00. A lookup whose real match is
            // None_00 itself therefore also goes through the fallback.
            if (result == DeviceIdentifier.None_00)
            {
                // The success flag is discarded. The out parameter is assigned in every switch
                // branch, so result always ends with a defined value.
                TryGetUnknownIdentifier(type, out result);
            }
            return result;
        }

        /// <summary>
        /// Maps each of the sixteen listed device types to its Unknown identifier and returns true.
        /// DeviceType.None_FF maps to the None_FF identifier and any other type to None_00, and
        /// both of those return false.
        /// </summary>
        private static bool TryGetUnknownIdentifier(DeviceType type, out DeviceIdentifier identifier)
        {
            bool result = true;
            switch (type)
            {
                case DeviceType.NetworkDevice:
                    identifier = DeviceIdentifier.NetworkDevice_Unknown;
                    break;
                case DeviceType.SystemDevice:
                    identifier = DeviceIdentifier.SystemDevice_Unknown;
                    break;
                case DeviceType.FireDetector:
                    identifier = DeviceIdentifier.FireDetector_Unknown;
                    break;
                case DeviceType.CallPoint:
                    identifier = DeviceIdentifier.CallPoint_Unknown;
                    break;
                case DeviceType.InputModule:
                    identifier = DeviceIdentifier.InputModule_Unknown;
                    break;
                case DeviceType.AudioVisual_Synchronized:
                    identifier = DeviceIdentifier.AudioVisual_Synchronized_Unknown;
                    break;
                case DeviceType.AudioVisual_NonSynchronized:
                    identifier = DeviceIdentifier.AudioVisual_NonSynchronized_Unknown;
                    break;
                case DeviceType.OutputModule:
                    identifier = DeviceIdentifier.OutputModule_Unknown;
                    break;
                case DeviceType.DoorHolder:
                    identifier = DeviceIdentifier.DoorHolder_Unknown;
                    break;
                case DeviceType.FireDetector_AudioVisual:
                    identifier = DeviceIdentifier.FireDetector_AudioVisual_Unknown;
                    break;
                case DeviceType.InputOutputModule:
                    identifier = DeviceIdentifier.InputOutputModule_Unknown;
                    break;
                case DeviceType.SmartEvacuationLight_Synchronized:
                    identifier = DeviceIdentifier.SmartEvacuationLight_Synchronized_Unknown;
                    break;
                case DeviceType.AncillaryInputDevice:
                    identifier = DeviceIdentifier.AncillaryInputDevice_Unknown;
                    break;
                case DeviceType.AncillaryOutputDevice:
                    identifier = DeviceIdentifier.AncillaryOutputDevice_Unknown;
                    break;
                case DeviceType.AncillaryInputOutputDevice:
                    identifier = DeviceIdentifier.AncillaryInputOutputDevice_Unknown;
                    break;
                case DeviceType.ControlPanel:
                    identifier = DeviceIdentifier.ControlPanel_Unknown;
                    break;
                // None_FF keeps its own identifier rather than collapsing to None_00, so callers
                // can still see which empty form was asked for, but the lookup counts as failed.
                case DeviceType.None_FF:
                    identifier = DeviceIdentifier.None_FF;
                    result = false;
                    break;
                default:
                    identifier = DeviceIdentifier.None_00;
                    result = false;
                    break;
            }
            return result;
        }

        public static bool IsNetworkDevice(this DeviceIdentifier id)
        {
            return id.GetDeviceType() == DeviceType.NetworkDevice;
        }

        /// <summary>
        /// Delegates to the DeviceType extension, so only the type byte decides the answer. The
        /// subtype bytes are never consulted.
        /// </summary>
        public static bool IsChildDevice(this DeviceIdentifier id)
        {
            return id.GetDeviceType().IsChildDevice();
        }

        public static bool IsSystemDevice(this DeviceIdentifier id)
        {
            return id.GetDeviceType() == DeviceType.SystemDevice;
        }

        public static bool IsCoordinator(this DeviceIdentifier id)
        {
            // The type check must come first. The operational byte is a
            // DeviceSubtype_NetworkDevice value only for network devices, and casting another
            // type's subtype byte would compare against an unrelated enum. The later network
            // checks repeat this guard for the same reason.
            if (id.GetDeviceType() != DeviceType.NetworkDevice)
            {
                return false;
            }
            DeviceSubtype_NetworkDevice subtype = (DeviceSubtype_NetworkDevice)id.GetDeviceSubtype_Operational();
            return subtype.IsCoordinator();
        }

        public static bool IsRedundantNetworkDevice(this DeviceIdentifier id)
        {
            if (id.GetDeviceType() != DeviceType.NetworkDevice)
            {
                return false;
            }
            DeviceSubtype_NetworkDevice subtype = (DeviceSubtype_NetworkDevice)id.GetDeviceSubtype_Operational();
            return subtype.IsRedundant();
        }

        public static bool IsExpander(this DeviceIdentifier id)
        {
            if (id.GetDeviceType() != DeviceType.NetworkDevice)
            {
                return false;
            }
            DeviceSubtype_NetworkDevice subtype = (DeviceSubtype_NetworkDevice)id.GetDeviceSubtype_Operational();
            return subtype.IsExpander();
        }

        /// <summary>
        /// Emptiness is judged from the type byte alone; an identifier with an empty type counts as
        /// empty whatever its subtype bytes hold.
        /// </summary>
        public static bool IsEmpty(this DeviceIdentifier id)
        {
            return id.GetDeviceType().IsEmpty();
        }

        public static bool IsFireDetector(this DeviceIdentifier id)
        {
            // Both the plain detector type and the combined detector-and-audiovisual type count
            // here, whatever their subtype.
            if (id.GetDeviceType() == DeviceType.FireDetector || id.GetDeviceType() == DeviceType.FireDetector_AudioVisual)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each detector type has its own subtype enum. The operational byte is cast to the enum
        /// for the type just tested, so a FireDetector_AudioVisual byte is never compared with
        /// DeviceSubtype_FireDetector members.
        /// </summary>
        public static bool IsFireDetector_Optical(this DeviceIdentifier id)
        {
            if (id.GetDeviceType() == DeviceType.FireDetector)
            {
                DeviceSubtype_FireDetector deviceSubtype_FireDetector = (DeviceSubtype_FireDetector)id.GetDeviceSubtype_Operational();
                if (deviceSubtype_FireDetector == DeviceSubtype_FireDetector.Optical)
                {
                    return true;
                }
            }
            if (id.GetDeviceType() == DeviceType.FireDetector_AudioVisual)
            {
                DeviceSubtype_FireDetector_AudioVisual deviceSubtype_FireDetector_AudioVisual = (DeviceSubtype_FireDetector_AudioVisual)id.GetDeviceSubtype_Operational();
                if (deviceSubtype_FireDetector_AudioVisual == DeviceSubtype_FireDetector_AudioVisual.Optical)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same two-branch pattern as IsFireDetector_Optical, testing the MultiCriteria member of
        /// each type's subtype enum.
        /// </summary>
        public static bool IsFireDetector_MultiCriteria(this DeviceIdentifier id)
        {
            if (id.GetDeviceType() == DeviceType.FireDetector)
            {
                DeviceSubtype_FireDetector deviceSubtype_FireDetector = (DeviceSubtype_FireDetector)id.GetDeviceSubtype_Operational();
                if (deviceSubtype_FireDetector == DeviceSubtype_FireDetector.MultiCriteria)
                {
                    return true;
                }
            }
            if (id.GetDeviceType() == DeviceType.FireDetector_AudioVisual)
            {
                DeviceSubtype_FireDetector_AudioVisual deviceSubtype_FireDetector_AudioVisual = (DeviceSubtype_FireDetector_AudioVisual)id.GetDeviceSubtype_Operational();
                if (deviceSubtype_FireDetector_AudioVisual == DeviceSubtype_FireDetector_AudioVisual.MultiCriteria)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Three thermal subtypes count in each of the two enums: Thermal_HT, Thermal_RoR and
        /// Thermal_Static.
        /// </summary>
        public static bool IsFireDetector_Thermal(this DeviceIdentifier id)
        {
            if (id.GetDeviceType() == DeviceType.FireDetector)
            {
                DeviceSubtype_FireDetector deviceSubtype_FireDetector = (DeviceSubtype_FireDetector)id.GetDeviceSubtype_Operational();
                if (deviceSubtype_FireDetector == DeviceSubtype_FireDetector.Thermal_HT || deviceSubtype_FireDetector == DeviceSubtype_FireDetector.Thermal_RoR || deviceSubtype_FireDetector == DeviceSubtype_FireDetector.Thermal_Static)
                {
                    return true;
                }
            }
            if (id.GetDeviceType() == DeviceType.FireDetector_AudioVisual)
            {
                DeviceSubtype_FireDetector_AudioVisual deviceSubtype_FireDetector_AudioVisual = (DeviceSubtype_FireDetector_AudioVisual)id.GetDeviceSubtype_Operational();
                if (deviceSubtype_FireDetector_AudioVisual == DeviceSubtype_FireDetector_AudioVisual.Thermal_HT || deviceSubtype_FireDetector_AudioVisual == DeviceSubtype_FireDetector_AudioVisual.Thermal_RoR || deviceSubtype_FireDetector_AudioVisual == DeviceSubtype_FireDetector_AudioVisual.Thermal_Static)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsBaseSounder(this DeviceIdentifier id)
        {
            // Compares whole identifiers, so every bit must equal one of these three values. An
            // identifier that differs in any field, such as the variant, does not match.
            if (id == DeviceIdentifier.AudioVisual_Synchronized_BaseSounder || id == DeviceIdentifier.AudioVisual_Synchronized_BaseSounderBeacon_Red || id == DeviceIdentifier.AudioVisual_Synchronized_BaseSounderBeacon_White)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only when the link byte is not None_00 and differs from the operational byte,
        /// because GetDeviceSubtype_Link otherwise falls back to the operational byte. Such
        /// identifiers belong to a family that shares one link subtype.
        /// </summary>
        public static bool HasBehaviors(this DeviceIdentifier id)
        {
            return id.GetDeviceSubtype_Link() != id.GetDeviceSubtype_Operational();
        }

        /// <summary>
        /// Returns every identifier in the Unrestricted internal-release catalogue that has the
        /// same type and link subtype, including id itself when it is listed there. The catalogue
        /// list is built once per call. The Where filter runs each time the caller enumerates the
        /// result.
        /// </summary>
        public static IEnumerable<DeviceIdentifier> GetBehaviors(this DeviceIdentifier id)
        {
            IEnumerable<DeviceIdentifier> collection = GetAvailableIdentifiers(OEMVariant.Unrestricted, internalRelease: true);
            return collection.Where((DeviceIdentifier b) => b.GetDeviceType() == id.GetDeviceType() && b.GetDeviceSubtype_Link() == id.GetDeviceSubtype_Link());
        }

        public static bool HasLoopAddress(this DeviceIdentifier id)
        {
            DeviceType deviceType = id.GetDeviceType();
            if (deviceType != DeviceType.NetworkDevice)
            {
                return false;
            }
            // Seven network subtypes return true. Unknown and the expander cases break out of the
            // switch and reach the final return false, which gives the same answer as default.
            switch ((DeviceSubtype_NetworkDevice)id.GetDeviceSubtype_Operational())
            {
                case DeviceSubtype_NetworkDevice.VegaTranslator:
                case DeviceSubtype_NetworkDevice.EvmeriaTranslator_Lite:
                case DeviceSubtype_NetworkDevice.EvmeriaTranslator:
                case DeviceSubtype_NetworkDevice.EvacuationHub_Vega:
                case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:
                case DeviceSubtype_NetworkDevice.ZenneNo:
                case DeviceSubtype_NetworkDevice.VegaTranslatorMark2:
                    return true;
                default:
                    return false;
                case DeviceSubtype_NetworkDevice.Unknown:
                case DeviceSubtype_NetworkDevice.ConventionalExpander:
                case DeviceSubtype_NetworkDevice.Expander:
                case DeviceSubtype_NetworkDevice.ExpanderMark2:
                    break;
            }
            return false;
        }

        /// <summary>
        /// A narrower set than HasLoopAddress: Evmeria and Talmenex units have a loop address but it
        /// cannot be reassigned here.
        /// </summary>
        public static bool CanReassignLoopAddress(this DeviceIdentifier id)
        {
            DeviceType deviceType = id.GetDeviceType();
            if (deviceType != DeviceType.NetworkDevice)
            {
                return false;
            }
            // Same structure as HasLoopAddress, but only three subtypes return true. Every other
            // network subtype, and every non-network identifier, returns false.
            switch ((DeviceSubtype_NetworkDevice)id.GetDeviceSubtype_Operational())
            {
                case DeviceSubtype_NetworkDevice.VegaTranslator:
                case DeviceSubtype_NetworkDevice.EvacuationHub_Vega:
                case DeviceSubtype_NetworkDevice.VegaTranslatorMark2:
                    return true;
                default:
                    return false;
                case DeviceSubtype_NetworkDevice.Unknown:
                case DeviceSubtype_NetworkDevice.ConventionalExpander:
                case DeviceSubtype_NetworkDevice.Expander:
                case DeviceSubtype_NetworkDevice.ExpanderMark2:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Maintenance mode is tied to the Evmeria coordinator family only.
        /// </summary>
        public static bool HasMaintenanceMode(this DeviceIdentifier id)
        {
            // IsCoordinator_Evmeria performs the network-type guard, so any non-network identifier
            // reports no maintenance mode.
            return id.IsCoordinator_Evmeria();
        }

        /// <summary>
        /// This check and the five that follow share one pattern. Each rejects non-network types,
        /// then passes the operational byte, cast to DeviceSubtype_NetworkDevice, to the subtype
        /// extension of the same name.
        /// </summary>
        public static bool IsCoordinator_Vega(this DeviceIdentifier id)
        {
            DeviceType deviceType = id.GetDeviceType();
            if (deviceType != DeviceType.NetworkDevice)
            {
                return false;
            }
            DeviceSubtype_NetworkDevice subtype = (DeviceSubtype_NetworkDevice)id.GetDeviceSubtype_Operational();
            return subtype.IsCoordinator_Vega();
        }

        public static bool IsCoordinator_Evmeria(this DeviceIdentifier id)
        {
            DeviceType deviceType = id.GetDeviceType();
            if (deviceType != DeviceType.NetworkDevice)
            {
                return false;
            }
            DeviceSubtype_NetworkDevice subtype = (DeviceSubtype_NetworkDevice)id.GetDeviceSubtype_Operational();
            return subtype.IsCoordinator_Evmeria();
        }

        public static bool IsCoordinator_BridgeMCU(this DeviceIdentifier id)
        {
            DeviceType deviceType = id.GetDeviceType();
            if (deviceType != DeviceType.NetworkDevice)
            {
                return false;
            }
            DeviceSubtype_NetworkDevice subtype = (DeviceSubtype_NetworkDevice)id.GetDeviceSubtype_Operational();
            return subtype.IsCoordinator_BridgeMCU();
        }

        public static bool IsCoordinator_SafeEscapeHUB(this DeviceIdentifier id)
        {
            DeviceType deviceType = id.GetDeviceType();
            if (deviceType != DeviceType.NetworkDevice)
            {
                return false;
            }
            DeviceSubtype_NetworkDevice subtype = (DeviceSubtype_NetworkDevice)id.GetDeviceSubtype_Operational();
            return subtype.IsCoordinator_SafeEscapeHUB();
        }

        public static bool IsNetworkDevice_SafeEscape(this DeviceIdentifier id)
        {
            DeviceType deviceType = id.GetDeviceType();
            if (deviceType != DeviceType.NetworkDevice)
            {
                return false;
            }
            DeviceSubtype_NetworkDevice subtype = (DeviceSubtype_NetworkDevice)id.GetDeviceSubtype_Operational();
            return subtype.IsNetworkDevice_SafeEscape();
        }

        public static bool IsNetworkDevice_Mark2(this DeviceIdentifier id)
        {
            DeviceType deviceType = id.GetDeviceType();
            if (deviceType != DeviceType.NetworkDevice)
            {
                return false;
            }
            DeviceSubtype_NetworkDevice subtype = (DeviceSubtype_NetworkDevice)id.GetDeviceSubtype_Operational();
            return subtype.IsNetworkDevice_Mark2();
        }

        /// <summary>
        /// Input and output classification depend on the type byte alone, through the DeviceType
        /// extensions.
        /// </summary>
        public static bool IsChildDevice_Input(this DeviceIdentifier id)
        {
            return id.GetDeviceType().IsChildDevice_Input();
        }

        public static bool IsChildDevice_Output(this DeviceIdentifier id)
        {
            return id.GetDeviceType().IsChildDevice_Output();
        }

        /// <summary>
        /// Maps a coordinator, or a conventional expander, to the expander identifiers it accepts,
        /// using fixed lists rather than a catalogue. Non-network identifiers, and subtypes without
        /// a case (including Unknown and ExpanderMark2), give an empty list. Example:
        /// VegaTranslatorMark2 gives Expander and ExpanderMark2, while VegaTranslator gives only
        /// Expander.
        /// </summary>
        public static IEnumerable<DeviceIdentifier> GetCompatibleExpanderIdentifiers(DeviceIdentifier coordinatorIdentifier)
        {
            List<DeviceIdentifier> list = new List<DeviceIdentifier>();
            if (coordinatorIdentifier.IsNetworkDevice())
            {
                switch ((DeviceSubtype_NetworkDevice)coordinatorIdentifier.GetDeviceSubtype_Operational())
                {
                    case DeviceSubtype_NetworkDevice.VegaTranslator:
                        list.Add(DeviceIdentifier.NetworkDevice_Expander);
                        break;
                    // The conventional expander acts as a host here and accepts the plain
                    // Expander. GetCompatibleCoordinatorIdentifiers lists ConventionalExpander
                    // under Expander to match.
                    case DeviceSubtype_NetworkDevice.ConventionalExpander:
                        list.Add(DeviceIdentifier.NetworkDevice_Expander);
                        break;
                    case DeviceSubtype_NetworkDevice.BasicCoordinator:
                    case DeviceSubtype_NetworkDevice.VegaTranslatorMark2:
                        list.Add(DeviceIdentifier.NetworkDevice_Expander);
                        list.Add(DeviceIdentifier.NetworkDevice_ExpanderMark2);
                        break;
                    // Talmenex translators take only the original expander, not ExpanderMark2.
                    // GetCompatibleCoordinatorIdentifiers mirrors this by leaving Talmenex out for
                    // ExpanderMark2.
                    case DeviceSubtype_NetworkDevice.ZenneNo:
                        list.Add(DeviceIdentifier.NetworkDevice_Expander);
                        break;
                    // The Evmeria translator and the two evacuation hubs each take exactly one
                    // dedicated expander. The reverse method pairs them one to one.
                    case DeviceSubtype_NetworkDevice.EvmeriaTranslator:
                        list.Add(DeviceIdentifier.NetworkDevice_EvmeriaExpander);
                        break;
                    case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:
                        list.Add(DeviceIdentifier.NetworkDevice_EvacuationExpander_Evmeria);
                        break;
                    case DeviceSubtype_NetworkDevice.EvacuationHub_Vega:
                        list.Add(DeviceIdentifier.NetworkDevice_EvacuationExpander_Vega);
                        break;
                    case DeviceSubtype_NetworkDevice.Unknown:
                    case DeviceSubtype_NetworkDevice.ExpanderMark2:
                        break;
                }
            }
            return list;
        }

        /// <summary>
        /// Inverse of GetCompatibleExpanderIdentifiers: given an expander, it lists the hosts that
        /// accept it. Expander is accepted by five identifiers and ExpanderMark2 by two.
        /// Non-network input, and subtypes without a case such as ConventionalExpander, give an
        /// empty list.
        /// </summary>
        public static IEnumerable<DeviceIdentifier> GetCompatibleCoordinatorIdentifiers(DeviceIdentifier expanderIdentifier)
        {
            List<DeviceIdentifier> list = new List<DeviceIdentifier>();
            if (expanderIdentifier.IsNetworkDevice())
            {
                switch ((DeviceSubtype_NetworkDevice)expanderIdentifier.GetDeviceSubtype_Operational())
                {
                    case DeviceSubtype_NetworkDevice.EvmeriaExpander:
                        list.Add(DeviceIdentifier.NetworkDevice_EvmeriaTranslator);
                        break;
                    case DeviceSubtype_NetworkDevice.EvacuationExpander_Evmeria:
                        list.Add(DeviceIdentifier.NetworkDevice_EvacuationHub_Evmeria);
                        break;
                    case DeviceSubtype_NetworkDevice.EvacuationExpander_Vega:
                        list.Add(DeviceIdentifier.NetworkDevice_EvacuationHub_Vega);
                        break;
                    case DeviceSubtype_NetworkDevice.Expander:
                        list.Add(DeviceIdentifier.NetworkDevice_ConventionalExpander);
                        list.Add(DeviceIdentifier.NetworkDevice_VegaTranslator);
                        list.Add(DeviceIdentifier.NetworkDevice_ZenneNo);
                        list.Add(DeviceIdentifier.NetworkDevice_BasicCoordinator);
                        list.Add(DeviceIdentifier.NetworkDevice_VegaTranslatorMark2);
                        break;
                    case DeviceSubtype_NetworkDevice.ExpanderMark2:
                        list.Add(DeviceIdentifier.NetworkDevice_BasicCoordinator);
                        list.Add(DeviceIdentifier.NetworkDevice_VegaTranslatorMark2);
                        break;
                    case DeviceSubtype_NetworkDevice.Unknown:
                    case DeviceSubtype_NetworkDevice.ConventionalExpander:
                        break;
                }
            }
            return list;
        }

        public static IEnumerable<DeviceIdentifier> GetCompatibleCoordinatorIdentifiers(IEnumerable<DeviceIdentifier> expanderIdentifiers)
        {
            // Non-expanders are dropped and duplicates removed. The query is deferred, so it is
            // evaluated again by Any and again by the foreach below.
            expanderIdentifiers = expanderIdentifiers.Where((DeviceIdentifier ei) => ei.IsExpander()).Distinct();
            IEnumerable<DeviceIdentifier> enumerable;
            // If no expanders remain, the result is an empty list rather than every coordinator.
            if (expanderIdentifiers.Any())
            {
                // The starting set is the coordinators in the Unrestricted catalogue, narrowed by
                // one Intersect per expander. That catalogue has no BasicCoordinator, so
                // BasicCoordinator never appears here even though the single-expander overload
                // lists it. Example: {Expander, ExpanderMark2} narrows the fixed lists to
                // BasicCoordinator and VegaTranslatorMark2, and only VegaTranslatorMark2 can
                // survive the catalogue filter.
                enumerable = GetAvailableNetworkDeviceIdentifiers(OEMVariant.Unrestricted, internalRelease: true).Where((DeviceIdentifier ndi) => ndi.IsCoordinator());
                foreach (DeviceIdentifier item in expanderIdentifiers)
                {
                    IEnumerable<DeviceIdentifier> source = GetCompatibleCoordinatorIdentifiers(item);
                    // Intersect is deferred and also removes duplicates. Each expander's list is
                    // built during this loop, but the chained intersections run only when the
                    // caller enumerates the result.
                    enumerable = enumerable.Intersect(source);
                }
            }
            else
            {
                enumerable = new List<DeviceIdentifier>();
            }
            return enumerable;
        }

        /// <summary>
        /// Lists the child identifiers one network device can host, starting from the Unrestricted
        /// child catalogue. The older network subtypes lose the remote indicator, door holder, key
        /// switch and hush button. BasicCoordinator, VegaTranslatorMark2 and ExpanderMark2 keep
        /// everything. Any other subtype, such as Unknown, gets an empty list, and so does
        /// non-network input.
        /// </summary>
        private static IEnumerable<DeviceIdentifier> GetCompatibleChildDeviceIdenfitiers(DeviceIdentifier networkDeviceIdentifier)
        {
            List<DeviceIdentifier> list;
            if (networkDeviceIdentifier.IsNetworkDevice())
            {
                // ToList gives this method its own list, so the Remove and Clear calls below do
                // not touch the catalogue sequence.
                list = GetAvailableChildDeviceIdentifiers(OEMVariant.Unrestricted, internalRelease: true).ToList();
                switch ((DeviceSubtype_NetworkDevice)networkDeviceIdentifier.GetDeviceSubtype_Operational())
                {
                    case DeviceSubtype_NetworkDevice.ConventionalExpander:
                    case DeviceSubtype_NetworkDevice.Expander:
                    case DeviceSubtype_NetworkDevice.VegaTranslator:
                    case DeviceSubtype_NetworkDevice.EvmeriaTranslator_Lite:
                    case DeviceSubtype_NetworkDevice.EvmeriaTranslator:
                    case DeviceSubtype_NetworkDevice.EvacuationHub_Vega:
                    case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:
                    case DeviceSubtype_NetworkDevice.EvmeriaExpander:
                    case DeviceSubtype_NetworkDevice.EvacuationExpander_Vega:
                    case DeviceSubtype_NetworkDevice.EvacuationExpander_Evmeria:
                    case DeviceSubtype_NetworkDevice.ZenneNo:
                        list.Remove(DeviceIdentifier.OutputModule_RemoteIndicator);
                        list.Remove(DeviceIdentifier.OutputModule_DoorHolder);
                        list.Remove(DeviceIdentifier.InputModule_KeySwitch);
                        list.Remove(DeviceIdentifier.InputModule_HushButton);
                        break;
                    case DeviceSubtype_NetworkDevice.BasicCoordinator:
                    case DeviceSubtype_NetworkDevice.VegaTranslatorMark2:
                    case DeviceSubtype_NetworkDevice.ExpanderMark2:
                        break;
                    default:
                        // Clear is used rather than leaving the catalogue whole, so an
                        // unrecognised network subtype can host nothing.
                        list.Clear();
                        break;
                }
            }
            else
            {
                list = new List<DeviceIdentifier>();
            }
            return list;
        }

        /// <summary>
        /// Returns the children that every given network device can host. Non-network inputs are
        /// dropped and duplicates removed, and the Unrestricted child catalogue is then intersected
        /// with each device's list. Example: a set containing Expander and ExpanderMark2 lacks the
        /// four entries Expander removes, because the intersection keeps only what both allow. An
        /// input with no network devices gives an empty result.
        /// </summary>
        public static IEnumerable<DeviceIdentifier> GetCompatibleChildDeviceIdentifiers(IEnumerable<DeviceIdentifier> networkDeviceIdentifiers)
        {
            networkDeviceIdentifiers = networkDeviceIdentifiers.Where((DeviceIdentifier ndi) => ndi.IsNetworkDevice()).Distinct();
            IEnumerable<DeviceIdentifier> enumerable;
            if (networkDeviceIdentifiers.Any())
            {
                enumerable = GetAvailableChildDeviceIdentifiers(OEMVariant.Unrestricted, internalRelease: true);
                foreach (DeviceIdentifier networkDeviceIdentifier in networkDeviceIdentifiers)
                {
                    IEnumerable<DeviceIdentifier> compatibleChildDeviceIdenfitiers = GetCompatibleChildDeviceIdenfitiers(networkDeviceIdentifier);
                    enumerable = enumerable.Intersect(compatibleChildDeviceIdenfitiers);
                }
            }
            else
            {
                enumerable = new List<DeviceIdentifier>();
            }
            return enumerable;
        }

        /// <summary>
        /// Reverse of the child rules. It starts from the Unrestricted network catalogue and, for
        /// the four children that only the Mark2 family and BasicCoordinator accept, removes the
        /// older network devices. From that catalogue only VegaTranslatorMark2 and ExpanderMark2
        /// remain for those four. Non-child input gives an empty list.
        /// </summary>
        public static IEnumerable<DeviceIdentifier> GetCompatibleNetworkDeviceIdentifiers(DeviceIdentifier childDeviceIdentifier)
        {
            List<DeviceIdentifier> list;
            if (childDeviceIdentifier.IsChildDevice())
            {
                list = GetAvailableNetworkDeviceIdentifiers(OEMVariant.Unrestricted, internalRelease: true).ToList();
                switch (childDeviceIdentifier.GetDeviceType())
                {
                    case DeviceType.OutputModule:
                        // The cast to DeviceSubtype_OutputModule is valid only because the outer
                        // switch has already fixed the type. Output modules with other subtypes
                        // keep the whole list.
                        switch ((DeviceSubtype_OutputModule)childDeviceIdentifier.GetDeviceSubtype_Operational())
                        {
                            case DeviceSubtype_OutputModule.RemoteIndicator:
                            case DeviceSubtype_OutputModule.DoorHolder:
                                list.Remove(DeviceIdentifier.NetworkDevice_VegaTranslator);
                                list.Remove(DeviceIdentifier.NetworkDevice_ConventionalExpander);
                                list.Remove(DeviceIdentifier.NetworkDevice_Expander);
                                list.Remove(DeviceIdentifier.NetworkDevice_EvmeriaTranslator_Lite);
                                list.Remove(DeviceIdentifier.NetworkDevice_EvmeriaTranslator);
                                list.Remove(DeviceIdentifier.NetworkDevice_EvacuationHub_Vega);
                                list.Remove(DeviceIdentifier.NetworkDevice_EvacuationHub_Evmeria);
                                list.Remove(DeviceIdentifier.NetworkDevice_EvmeriaExpander);
                                list.Remove(DeviceIdentifier.NetworkDevice_EvacuationExpander_Vega);
                                list.Remove(DeviceIdentifier.NetworkDevice_EvacuationExpander_Evmeria);
                                list.Remove(DeviceIdentifier.NetworkDevice_ZenneNo);
                                break;
                        }
                        break;
                    case DeviceType.InputModule:
                        // Same rule for input modules: only the key switch and hush button narrow
                        // the list, and other input subtypes keep it whole.
                        switch ((DeviceSubtype_InputModule)childDeviceIdentifier.GetDeviceSubtype_Operational())
                        {
                            case DeviceSubtype_InputModule.KeySwitch:
                            case DeviceSubtype_InputModule.HushButton:
                                list.Remove(DeviceIdentifier.NetworkDevice_VegaTranslator);
                                list.Remove(DeviceIdentifier.NetworkDevice_ConventionalExpander);
                                list.Remove(DeviceIdentifier.NetworkDevice_Expander);
                                list.Remove(DeviceIdentifier.NetworkDevice_EvmeriaTranslator_Lite);
                                list.Remove(DeviceIdentifier.NetworkDevice_EvmeriaTranslator);
                                list.Remove(DeviceIdentifier.NetworkDevice_EvacuationHub_Vega);
                                list.Remove(DeviceIdentifier.NetworkDevice_EvacuationHub_Evmeria);
                                list.Remove(DeviceIdentifier.NetworkDevice_EvmeriaExpander);
                                list.Remove(DeviceIdentifier.NetworkDevice_EvacuationExpander_Vega);
                                list.Remove(DeviceIdentifier.NetworkDevice_EvacuationExpander_Evmeria);
                                list.Remove(DeviceIdentifier.NetworkDevice_ZenneNo);
                                break;
                        }
                        break;
                    // These child types keep the full catalogue. Any type that passes
                    // IsChildDevice but reaches default gets an empty list.
                    case DeviceType.FireDetector:
                    case DeviceType.CallPoint:
                    case DeviceType.AudioVisual_Synchronized:
                    case DeviceType.AudioVisual_NonSynchronized:
                    case DeviceType.DoorHolder:
                    case DeviceType.FireDetector_AudioVisual:
                    case DeviceType.InputOutputModule:
                    case DeviceType.SmartEvacuationLight_Synchronized:
                    case DeviceType.AncillaryInputDevice:
                    case DeviceType.AncillaryOutputDevice:
                    case DeviceType.AncillaryInputOutputDevice:
                    case DeviceType.ControlPanel:
                        break;
                    default:
                        list.Clear();
                        break;
                }
            }
            else
            {
                list = new List<DeviceIdentifier>();
            }
            return list;
        }

        /// <summary>
        /// Returns the network devices compatible with every child in the input, using the same
        /// filter, distinct and intersect pattern as the child overload. The order of intersection
        /// does not change the result, and an input with no children gives an empty list.
        /// </summary>
        public static IEnumerable<DeviceIdentifier> GetCompatibleNetworkDeviceIdentifiers(IEnumerable<DeviceIdentifier> childDeviceIdentifiers)
        {
            childDeviceIdentifiers = childDeviceIdentifiers.Where((DeviceIdentifier ndi) => ndi.IsChildDevice()).Distinct();
            IEnumerable<DeviceIdentifier> enumerable;
            if (childDeviceIdentifiers.Any())
            {
                enumerable = GetAvailableNetworkDeviceIdentifiers(OEMVariant.Unrestricted, internalRelease: true);
                foreach (DeviceIdentifier childDeviceIdentifier in childDeviceIdentifiers)
                {
                    IEnumerable<DeviceIdentifier> compatibleNetworkDeviceIdentifiers = GetCompatibleNetworkDeviceIdentifiers(childDeviceIdentifier);
                    enumerable = enumerable.Intersect(compatibleNetworkDeviceIdentifiers);
                }
            }
            else
            {
                enumerable = new List<DeviceIdentifier>();
            }
            return enumerable;
        }

        /// <summary>
        /// Builds one edition's network catalogue from independent switches. Each switch adds a
        /// group of identifiers for the editions that include it, and an edition can fall into
        /// several switches. The groups are disjoint, so no identifier is added twice. Unrestricted
        /// collects twelve identifiers, and EvmeriaTranslator_Lite is in none of the groups.
        /// </summary>
        public static IEnumerable<DeviceIdentifier> GetAvailableNetworkDeviceIdentifiers(OEMVariant oemVariant, bool internalRelease)
        {
            List<DeviceIdentifier> list = new List<DeviceIdentifier>();
            switch (oemVariant)
            {
                case OEMVariant.TauREX:
                case OEMVariant.TauREX_Manufacturing:
                case OEMVariant.TauREX_Torlanex:
                case OEMVariant.TauREX_Obvitia:
                case OEMVariant.TauREX_EldaTix:
                case OEMVariant.TauREX_Fusion:
                case OEMVariant.TauREX_PriroDor:
                case OEMVariant.TauREX_Lites:
                case OEMVariant.Unrestricted:
                    list.Add(DeviceIdentifier.NetworkDevice_VegaTranslator);
                    list.Add(DeviceIdentifier.NetworkDevice_VegaTranslatorMark2);
                    list.Add(DeviceIdentifier.NetworkDevice_ExpanderMark2);
                    break;
            }
            // TalmenexEX joins here for the conventional expander and expander but does not get
            // the Vega translators above.
            switch (oemVariant)
            {
                case OEMVariant.TauREX:
                case OEMVariant.TauREX_Manufacturing:
                case OEMVariant.TalmenexEX:
                case OEMVariant.TauREX_Torlanex:
                case OEMVariant.TauREX_Obvitia:
                case OEMVariant.TauREX_EldaTix:
                case OEMVariant.TauREX_Fusion:
                case OEMVariant.TauREX_PriroDor:
                case OEMVariant.TauREX_Lites:
                case OEMVariant.Unrestricted:
                    list.Add(DeviceIdentifier.NetworkDevice_ConventionalExpander);
                    list.Add(DeviceIdentifier.NetworkDevice_Expander);
                    break;
            }
            // Evmeria translator and expander belong to ApollEX, manufacturing and Unrestricted
            // only.
            switch (oemVariant)
            {
                case OEMVariant.ApollEX:
                case OEMVariant.TauREX_Manufacturing:
                case OEMVariant.Unrestricted:
                    list.Add(DeviceIdentifier.NetworkDevice_EvmeriaTranslator);
                    list.Add(DeviceIdentifier.NetworkDevice_EvmeriaExpander);
                    break;
            }
            // The Vega evacuation hub and its expander are added for SafeEscapEX, manufacturing
            // and Unrestricted.
            switch (oemVariant)
            {
                case OEMVariant.SafeEscapEX:
                case OEMVariant.TauREX_Manufacturing:
                case OEMVariant.Unrestricted:
                    list.Add(DeviceIdentifier.NetworkDevice_EvacuationHub_Vega);
                    list.Add(DeviceIdentifier.NetworkDevice_EvacuationExpander_Vega);
                    break;
            }
            // Evmeria evacuation hub and expander appear only in the Unrestricted catalogue. Every
            // compatibility lookup uses Unrestricted, so they still take part there.
            if (oemVariant == OEMVariant.Unrestricted)
            {
                list.Add(DeviceIdentifier.NetworkDevice_EvacuationHub_Evmeria);
                list.Add(DeviceIdentifier.NetworkDevice_EvacuationExpander_Evmeria);
            }
            // ZenneNo goes to TalmenexEX, manufacturing and Unrestricted, which leaves TalmenexEX
            // with the conventional expander, the expander and ZenneNo.
            switch (oemVariant)
            {
                case OEMVariant.TalmenexEX:
                case OEMVariant.TauREX_Manufacturing:
                case OEMVariant.Unrestricted:
                    list.Add(DeviceIdentifier.NetworkDevice_ZenneNo);
                    break;
            }
            // && binds tighter than ||. BasicCoordinator is therefore added for None_0000 whatever
            // internalRelease is, and for TauREX only in an internal release; internalRelease
            // affects nothing else here. None_0000 falls into none of the switches, so its list
            // holds only this entry.
            if (oemVariant == OEMVariant.None_0000 || oemVariant == OEMVariant.TauREX && internalRelease)
            {
                list.Add(DeviceIdentifier.NetworkDevice_BasicCoordinator);
            }
            return list;
        }

        /// <summary>
        /// Builds the child catalogue for one edition by adding groups in a fixed order.
        /// SafeEscapEX gets only the evacuation lights. Unrestricted gets all 48 entries. The key
        /// switch, hush button and water leakage detector are added for Unrestricted only.
        /// </summary>
        public static IEnumerable<DeviceIdentifier> GetAvailableChildDeviceIdentifiers(OEMVariant oemVariant, bool internalRelease)
        {
            List<DeviceIdentifier> list = new List<DeviceIdentifier>();
            if (oemVariant != OEMVariant.SafeEscapEX)
            {
                list.AddRange(new DeviceIdentifier[4]
                {
                    DeviceIdentifier.FireDetector_Optical,
                    DeviceIdentifier.FireDetector_MultiCriteria,
                    DeviceIdentifier.FireDetector_Thermal_RoR,
                    DeviceIdentifier.FireDetector_Thermal_HT
                });
            }
            if (oemVariant != OEMVariant.SafeEscapEX)
            {
                list.AddRange(new DeviceIdentifier[1] { DeviceIdentifier.CallPoint_Default });
            }
            if (oemVariant != OEMVariant.SafeEscapEX)
            {
                list.AddRange(new DeviceIdentifier[1] { DeviceIdentifier.InputModule_Default });
            }
            // The key switch and hush button are added only here.
            // GetCompatibleChildDeviceIdenfitiers then withholds them from the older network
            // subtypes.
            if (oemVariant == OEMVariant.Unrestricted)
            {
                list.AddRange(new DeviceIdentifier[2]
                {
                    DeviceIdentifier.InputModule_KeySwitch,
                    DeviceIdentifier.InputModule_HushButton
                });
            }
            if (oemVariant != OEMVariant.SafeEscapEX)
            {
                list.AddRange(new DeviceIdentifier[7]
                {
                    DeviceIdentifier.AudioVisual_Synchronized_WallSounderModule_Sounder,
                    DeviceIdentifier.AudioVisual_Synchronized_WallSounderModule_SounderBeacon,
                    DeviceIdentifier.AudioVisual_Synchronized_WallSounderModule_Sounder_White,
                    DeviceIdentifier.AudioVisual_Synchronized_WallSounderModule_SounderBeacon_White,
                    DeviceIdentifier.AudioVisual_Synchronized_BaseSounder,
                    DeviceIdentifier.AudioVisual_Synchronized_BaseSounderBeacon_Red,
                    DeviceIdentifier.AudioVisual_Synchronized_BaseSounderBeacon_White
                });
            }
            if (oemVariant != OEMVariant.SafeEscapEX)
            {
                list.AddRange(new DeviceIdentifier[1] { DeviceIdentifier.OutputModule_Out24V });
            }
            // Remote indicator is withheld from the SafeEscapEX, ApollEX and TalmenexEX editions.
            // Every other edition, including None_0000, gets it through the default branch.
            switch (oemVariant)
            {
                case OEMVariant.SafeEscapEX:
                case OEMVariant.ApollEX:
                case OEMVariant.TalmenexEX:
                    break;
                default:
                    list.AddRange(new DeviceIdentifier[1] { DeviceIdentifier.OutputModule_RemoteIndicator });
                    break;
            }
            // Door holder drops out for the same three editions plus PriroDor and EldaTix.
            switch (oemVariant)
            {
                case OEMVariant.SafeEscapEX:
                case OEMVariant.ApollEX:
                case OEMVariant.TalmenexEX:
                case OEMVariant.TauREX_PriroDor:
                case OEMVariant.TauREX_EldaTix:
                    break;
                default:
                    list.AddRange(new DeviceIdentifier[1] { DeviceIdentifier.OutputModule_DoorHolder });
                    break;
            }
            // Evacuation lights appear for SafeEscapEX, manufacturing and Unrestricted only. Every
            // other edition's list contains no SmartEvacuationLight identifiers.
            switch (oemVariant)
            {
                case OEMVariant.SafeEscapEX:
                case OEMVariant.TauREX_Manufacturing:
                case OEMVariant.Unrestricted:
                    list.AddRange(new DeviceIdentifier[29]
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
                        DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_PCSingleDoubleSideLegends
                    });
                    break;
            }
            if (oemVariant == OEMVariant.Unrestricted)
            {
                list.AddRange(new DeviceIdentifier[1] { DeviceIdentifier.AncillaryInputDevice_WaterLeakageDetector });
            }
            return list;
        }

        public static IEnumerable<DeviceIdentifier> GetAvailableIdentifiers(OEMVariant oemVariant, bool internalRelease)
        {
            List<DeviceIdentifier> list = new List<DeviceIdentifier>();
            // Network identifiers come first, then child identifiers, each in its catalogue's
            // order. Both are built with the same edition and release flag.
            IEnumerable<DeviceIdentifier> collection = GetAvailableNetworkDeviceIdentifiers(oemVariant, internalRelease);
            list.AddRange(collection);
            IEnumerable<DeviceIdentifier> collection2 = GetAvailableChildDeviceIdentifiers(oemVariant, internalRelease);
            list.AddRange(collection2);
            return list;
        }

        /// <summary>
        /// Extends the available catalogue with the shared link identifier of every entry that has
        /// behaviors, so a family's link form is allowed alongside its listed members. The link
        /// identifier is looked up with GetIdentifier at variant 0 and falls back to the type's
        /// Unknown when nothing matches. The HashSet removes repeats only among the added
        /// identifiers, so one that is already in the available list can appear twice.
        /// </summary>
        public static IEnumerable<DeviceIdentifier> GetAllowedIdentifiers(OEMVariant oemVariant, bool internalRelease)
        {
            IEnumerable<DeviceIdentifier> availableIdentifiers = GetAvailableIdentifiers(oemVariant, internalRelease);
            // Additions go into this copy while availableIdentifiers is iterated, so the loop
            // never sees the identifiers it adds.
            List<DeviceIdentifier> list = availableIdentifiers.ToList();
            HashSet<DeviceIdentifier> hashSet = new HashSet<DeviceIdentifier>();
            foreach (DeviceIdentifier item in availableIdentifiers)
            {
                byte deviceSubtype_Link = item.GetDeviceSubtype_Link();
                if (deviceSubtype_Link != item.GetDeviceSubtype_Operational())
                {
                    DeviceIdentifier item2 = GetIdentifier(item.GetDeviceType(), deviceSubtype_Link);
                    hashSet.Add(item2);
                }
            }
            list.AddRange(hashSet);
            return list;
        }

        /// <summary>
        /// Lists what an identifier may be swapped for, always including itself. Only four network
        /// subtypes have alternatives: VegaTranslator can always move to Mark2, and Mark2 can move
        /// back only in an internal release. Expander can move to ExpanderMark2 in an internal
        /// release or under a VegaTranslatorMark2 coordinator, and ExpanderMark2 can move back only
        /// internally.
        /// </summary>
        public static IEnumerable<DeviceIdentifier> GetReplaceableIdentifiers(this DeviceIdentifier deviceIdentifier, DeviceIdentifier? coordinatorIdentifier, bool internalRelease)
        {
            List<DeviceIdentifier> list = new List<DeviceIdentifier> { deviceIdentifier };
            if (deviceIdentifier.IsNetworkDevice())
            {
                switch ((DeviceSubtype_NetworkDevice)deviceIdentifier.GetDeviceSubtype_Operational())
                {
                    case DeviceSubtype_NetworkDevice.VegaTranslator:
                        list.Add(DeviceIdentifier.NetworkDevice_VegaTranslatorMark2);
                        break;
                    case DeviceSubtype_NetworkDevice.VegaTranslatorMark2:
                        if (internalRelease)
                        {
                            list.Add(DeviceIdentifier.NetworkDevice_VegaTranslator);
                        }
                        break;
                    case DeviceSubtype_NetworkDevice.Expander:
                        // Example: Expander under coordinator VegaTranslatorMark2 with
                        // internalRelease false gives Expander and ExpanderMark2. With a null
                        // coordinator and internalRelease false it gives Expander alone.
                        if (internalRelease || (coordinatorIdentifier.HasValue && coordinatorIdentifier.GetValueOrDefault() == DeviceIdentifier.NetworkDevice_VegaTranslatorMark2))
                        {
                            list.Add(DeviceIdentifier.NetworkDevice_ExpanderMark2);
                        }
                        break;
                    case DeviceSubtype_NetworkDevice.ExpanderMark2:
                        if (internalRelease)
                        {
                            list.Add(DeviceIdentifier.NetworkDevice_Expander);
                        }
                        break;
                }
            }
            // List.Sort on an enum compares underlying values, so the result is ordered by
            // identifier value, not by the order of insertion.
            list.Sort();
            return list;
        }

        public static bool IsReplaceableWith(this DeviceIdentifier sourceIdentifier, DeviceIdentifier targetIdentifier, DeviceIdentifier? coordinatorIdentifier, bool internalRelease)
        {
            IEnumerable<DeviceIdentifier> replaceableIdentifiers = sourceIdentifier.GetReplaceableIdentifiers(coordinatorIdentifier, internalRelease);
            // Because GetReplaceableIdentifiers always contains the source, every identifier is
            // replaceable with itself.
            return replaceableIdentifiers.Contains(targetIdentifier);
        }

        public static string ToHexString(this DeviceIdentifier id)
        {
            // Writes the type and operational bytes as four upper-case hex digits, dropping the
            // link subtype and variant. Type byte 0x02 with operational 0x04 gives "0204".
            return $"{(byte)id.GetDeviceType():X2}{id.GetDeviceSubtype_Operational():X2}";
        }

        /// <summary>
        /// Parses the four-digit form written by ToHexString and resolves it through the byte-based
        /// TryGetIdentifier. The variant is lost in that form, so a round trip returns the
        /// lowest-valued match for the type and subtype, which can differ from the identifier that
        /// was written.
        /// </summary>
        public static bool TryGetIdentifier(string deviceIdentifierString, out DeviceIdentifier deviceIdentifier)
        {
            // A null string throws on Length. Any length other than four returns false with
            // None_00.
            if (deviceIdentifierString.Length != 4)
            {
                deviceIdentifier = DeviceIdentifier.None_00;
                return false;
            }
            string value = deviceIdentifierString.Substring(0, 2);
            string value2 = deviceIdentifierString.Substring(2, 2);
            // Convert.ToByte with base 16 throws a FormatException on characters that are not hex
            // digits rather than returning false.
            DeviceType type = (DeviceType)Convert.ToByte(value, 16);
            byte subtype = Convert.ToByte(value2, 16);
            // An unrecognised subtype still succeeds when the type has an Unknown identifier to
            // fall back to.
            return TryGetIdentifier(type, subtype, out deviceIdentifier);
        }
    }
}
