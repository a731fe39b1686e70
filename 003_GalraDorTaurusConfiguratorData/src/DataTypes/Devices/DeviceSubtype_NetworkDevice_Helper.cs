/*
 * Answers questions about network device subtypes through extension methods: which subtypes are
 * expanders, which are coordinators, which family a coordinator belongs to, and what address
 * range, default address and child and expander capacities each coordinator has. The predicates
 * return false for anything they don't list. The per-coordinator limit methods instead throw an
 * ArgumentException with a translated "Invalid coordinator" message for any subtype outside the
 * coordinator list, so IsCoordinator is the check that keeps them from throwing. Every limit
 * switch repeats the same seven coordinator subtypes; a coordinator added to IsCoordinator but not
 * to a limit switch would make that call throw.
 */
using GetText;
using System;
using System.Text;

namespace GalraDor.TaurusConfigurator.Data.DataTypes.Devices
{
    public static class DeviceSubtype_NetworkDevice_Helper
    {
        /// <summary>
        /// ConventionalExpander is not in this list. IsCoordinator treats it as a coordinator, and
        /// it gets coordinator limits rather than expander status.
        /// </summary>
        public static bool IsExpander(this DeviceSubtype_NetworkDevice subtype)
        {
            switch (subtype)
            {
                case DeviceSubtype_NetworkDevice.Expander:
                case DeviceSubtype_NetworkDevice.EvmeriaExpander:
                case DeviceSubtype_NetworkDevice.EvacuationExpander_Vega:
                case DeviceSubtype_NetworkDevice.EvacuationExpander_Evmeria:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// The seven subtypes here are exactly the ones the limit methods below accept; all
        /// expander subtypes return false.
        /// </summary>
        public static bool IsCoordinator(this DeviceSubtype_NetworkDevice subtype)
        {
            switch (subtype)
            {
                case DeviceSubtype_NetworkDevice.ConventionalExpander:
                case DeviceSubtype_NetworkDevice.VegaTranslator:
                case DeviceSubtype_NetworkDevice.EvmeriaTranslator_Lite:
                case DeviceSubtype_NetworkDevice.EvmeriaTranslator:
                case DeviceSubtype_NetworkDevice.EvacuationHub_Vega:
                case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:
                case DeviceSubtype_NetworkDevice.ZenneNo:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// The two family checks are disjoint subsets of IsCoordinator. ConventionalExpander and
        /// one further translator belong to neither.
        /// </summary>
        public static bool IsCoordinator_Vega(this DeviceSubtype_NetworkDevice subtype)
        {
            switch (subtype)
            {
                case DeviceSubtype_NetworkDevice.VegaTranslator:
                case DeviceSubtype_NetworkDevice.EvacuationHub_Vega:
                    return true;

                default:
                    return false;
            }
        }

        public static bool IsCoordinator_Evmeria(this DeviceSubtype_NetworkDevice subtype)
        {
            switch (subtype)
            {
                case DeviceSubtype_NetworkDevice.EvmeriaTranslator_Lite:
                case DeviceSubtype_NetworkDevice.EvmeriaTranslator:
                case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Covers every subtype of the preceding family check, plus the one translator that falls
        /// outside both family checks, so it matches neither family test exactly.
        /// </summary>
        public static bool IsCoordinator_BridgeMCU(this DeviceSubtype_NetworkDevice subtype)
        {
            switch (subtype)
            {
                case DeviceSubtype_NetworkDevice.EvmeriaTranslator_Lite:
                case DeviceSubtype_NetworkDevice.EvmeriaTranslator:
                case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:
                case DeviceSubtype_NetworkDevice.ZenneNo:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Matches only the two hub coordinators. IsNetworkDevice_SafeEscape below adds the two
        /// evacuation expanders, so it also returns true for non-coordinators.
        /// </summary>
        public static bool IsCoordinator_SafeEscapeHUB(this DeviceSubtype_NetworkDevice subtype)
        {
            switch (subtype)
            {
                case DeviceSubtype_NetworkDevice.EvacuationHub_Vega:
                case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:
                    return true;

                default:
                    return false;
            }
        }

        public static bool IsNetworkDevice_SafeEscape(this DeviceSubtype_NetworkDevice subtype)
        {
            switch (subtype)
            {
                case DeviceSubtype_NetworkDevice.EvacuationHub_Vega:
                case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:
                case DeviceSubtype_NetworkDevice.EvacuationExpander_Vega:
                case DeviceSubtype_NetworkDevice.EvacuationExpander_Evmeria:
                    return true;

                default:
                    return false;
            }
        }



        /// <summary>
        /// Every coordinator's lowest usable address is 1. Together with the maximum below this
        /// gives an inclusive range; for example, 1 to 126 is 126 addresses.
        /// </summary>
        public static ushort GetMinVirtualAddress(this DeviceSubtype_NetworkDevice subtype)
        {
            switch (subtype)
            {
                case DeviceSubtype_NetworkDevice.ConventionalExpander:
                case DeviceSubtype_NetworkDevice.VegaTranslator:
                case DeviceSubtype_NetworkDevice.EvmeriaTranslator_Lite:
                case DeviceSubtype_NetworkDevice.EvmeriaTranslator:
                case DeviceSubtype_NetworkDevice.EvacuationHub_Vega:
                case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:
                case DeviceSubtype_NetworkDevice.ZenneNo:
                    return 1;

                default:
                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid coordinator"));
            }
        }

        /// <summary>
        /// Upper bound of the inclusive address range for each coordinator: 255, 240, 126 or 128.
        /// These differ from GetMaxChildDevices (for example, 240 addresses against 128 children),
        /// so a free address does not mean there is room for another child.
        /// </summary>
        public static ushort GetMaxVirtualAddress(this DeviceSubtype_NetworkDevice subtype)
        {
            switch (subtype)
            {
                case DeviceSubtype_NetworkDevice.ConventionalExpander:
                    return 255;

                case DeviceSubtype_NetworkDevice.VegaTranslator:
                case DeviceSubtype_NetworkDevice.EvacuationHub_Vega:
                    return 240;

                case DeviceSubtype_NetworkDevice.EvmeriaTranslator_Lite:
                case DeviceSubtype_NetworkDevice.EvmeriaTranslator:
                case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:
                    return 126;

                case DeviceSubtype_NetworkDevice.ZenneNo:
                    return 128;

                default:
                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid coordinator"));
            }
        }

        /// <summary>
        /// 0xFFFF, the largest ushort value, lies above every maximum returned by
        /// GetMaxVirtualAddress, so it never collides with a usable address.
        /// </summary>
        public static ushort GetInvalidVirtualAddress(this DeviceSubtype_NetworkDevice subtype)
        {
            switch (subtype)
            {
                case DeviceSubtype_NetworkDevice.ConventionalExpander:
                case DeviceSubtype_NetworkDevice.VegaTranslator:
                case DeviceSubtype_NetworkDevice.EvmeriaTranslator_Lite:
                case DeviceSubtype_NetworkDevice.EvmeriaTranslator:
                case DeviceSubtype_NetworkDevice.EvacuationHub_Vega:
                case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:
                case DeviceSubtype_NetworkDevice.ZenneNo:
                    return 0xFFFF;

                default:
                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid coordinator"));
            }
        }

        /// <summary>
        /// Returns the same 0xFFFF as GetInvalidVirtualAddress for every coordinator, so a
        /// coordinator left at its default has no usable address until one from the min–max range
        /// is assigned. ConventionalExpander has its own case but the same value.
        /// </summary>
        public static ushort GetDefaultVirtualAddress(this DeviceSubtype_NetworkDevice subtype)
        {
            switch (subtype)
            {
                case DeviceSubtype_NetworkDevice.VegaTranslator:
                case DeviceSubtype_NetworkDevice.EvmeriaTranslator_Lite:
                case DeviceSubtype_NetworkDevice.EvmeriaTranslator:
                case DeviceSubtype_NetworkDevice.EvacuationHub_Vega:
                case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:
                case DeviceSubtype_NetworkDevice.ZenneNo:
                    return 0xFFFF;

                case DeviceSubtype_NetworkDevice.ConventionalExpander:
                    return 0xFFFF;

                default:
                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid coordinator"));
            }
        }

        /// <summary>
        /// Maximum child devices per coordinator: 32, 128, 125 or 127. ConventionalExpander shares
        /// the smallest limit with the _Lite translator.
        /// </summary>
        public static int GetMaxChildDevices(this DeviceSubtype_NetworkDevice subtype)
        {
            switch (subtype)
            {
                case DeviceSubtype_NetworkDevice.ConventionalExpander:
                case DeviceSubtype_NetworkDevice.EvmeriaTranslator_Lite:
                    return 32;

                case DeviceSubtype_NetworkDevice.VegaTranslator:
                case DeviceSubtype_NetworkDevice.EvacuationHub_Vega:
                    return 128;

                case DeviceSubtype_NetworkDevice.EvmeriaTranslator:
                case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:
                    return 125;

                case DeviceSubtype_NetworkDevice.ZenneNo:
                    return 127;

                default:
                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid coordinator"));
            }
        }

        /// <summary>
        /// Fifteen expanders for every coordinator except the _Lite translator, which allows none,
        /// so a loop bounded by this count does nothing for it.
        /// </summary>
        public static int GetMaxExpanders(this DeviceSubtype_NetworkDevice subtype)
        {
            switch (subtype)
            {
                case DeviceSubtype_NetworkDevice.ConventionalExpander:
                case DeviceSubtype_NetworkDevice.VegaTranslator:
                case DeviceSubtype_NetworkDevice.EvmeriaTranslator:
                case DeviceSubtype_NetworkDevice.EvacuationHub_Vega:
                case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:
                case DeviceSubtype_NetworkDevice.ZenneNo:
                    return 15;

                case DeviceSubtype_NetworkDevice.EvmeriaTranslator_Lite:
                    return 0;

                default:
                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid coordinator"));
            }
        }

    }
}
