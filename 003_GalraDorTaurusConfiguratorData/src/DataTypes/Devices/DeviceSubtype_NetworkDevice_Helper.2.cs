/*
 * Answers capability and addressing questions about network device subtypes. The Is… predicates
 * sort subtypes into overlapping sets: expanders, coordinators, and coordinator subsets by family,
 * bridge MCU, hub and redundancy, plus the SafeEscape and Mark2 sets. The Get… methods give
 * per-coordinator limits: an address range starting at 1, a marker address, a default address, and
 * caps on child devices and expanders. Each Get… method accepts exactly the nine subtypes that
 * IsCoordinator lists and throws ArgumentException for every other subtype, so IsCoordinator must
 * hold before calling them with an arbitrary subtype.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

public static class DeviceSubtype_NetworkDevice_Helper
{
    /// <summary>
    /// Five subtypes, two of them the SafeEscape evacuation expanders and one the Mark2 expander;
    /// ConventionalExpander is not among them and is treated as a coordinator instead.
    /// </summary>
    public static bool IsExpander(this DeviceSubtype_NetworkDevice subtype)
    {
        switch (subtype)
        {
            case DeviceSubtype_NetworkDevice.Expander:
            case DeviceSubtype_NetworkDevice.EvmeriaExpander:
            case DeviceSubtype_NetworkDevice.EvacuationExpander_Vega:
            case DeviceSubtype_NetworkDevice.EvacuationExpander_Evmeria:
            case DeviceSubtype_NetworkDevice.ExpanderMark2:
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// These nine subtypes are exactly the ones every Get… method below accepts; IsExpander and
    /// IsCoordinator never both return true for the same subtype.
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
            case DeviceSubtype_NetworkDevice.BasicCoordinator:
            case DeviceSubtype_NetworkDevice.VegaTranslatorMark2:
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Only VegaTranslatorMark2 returns true; the explicit false cases cover the other eight
    /// coordinators, and every non-coordinator falls through to the same false after the switch.
    /// </summary>
    public static bool IsRedundant(this DeviceSubtype_NetworkDevice subtype)
    {
        switch (subtype)
        {
            case DeviceSubtype_NetworkDevice.VegaTranslatorMark2:
            {
                return true;
            }
            case DeviceSubtype_NetworkDevice.ConventionalExpander:
            case DeviceSubtype_NetworkDevice.VegaTranslator:
            case DeviceSubtype_NetworkDevice.EvmeriaTranslator_Lite:
            case DeviceSubtype_NetworkDevice.EvmeriaTranslator:
            case DeviceSubtype_NetworkDevice.EvacuationHub_Vega:
            case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:
            case DeviceSubtype_NetworkDevice.ZenneNo:
            case DeviceSubtype_NetworkDevice.BasicCoordinator:
            {
                return false;
            }


        }
        return false;
    }

    /// <summary>
    /// The three Vega-family coordinators, including the Mark2 translator and the Vega hub;
    /// ZenneNo, ConventionalExpander and BasicCoordinator belong to neither this family nor the
    /// Evmeria one.
    /// </summary>
    public static bool IsCoordinator_Vega(this DeviceSubtype_NetworkDevice subtype)
    {
        switch (subtype)
        {
            case DeviceSubtype_NetworkDevice.VegaTranslator:
            case DeviceSubtype_NetworkDevice.VegaTranslatorMark2:
            case DeviceSubtype_NetworkDevice.EvacuationHub_Vega:
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Each of these three also returns true from IsCoordinator_BridgeMCU.
    /// </summary>
    public static bool IsCoordinator_Evmeria(this DeviceSubtype_NetworkDevice subtype)
    {
        switch (subtype)
        {
            case DeviceSubtype_NetworkDevice.EvmeriaTranslator_Lite:
            case DeviceSubtype_NetworkDevice.EvmeriaTranslator:
            case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The Evmeria coordinators and ZenneNo return true here; the Vega ones,
    /// ConventionalExpander and BasicCoordinator do not.
    /// </summary>
    public static bool IsCoordinator_BridgeMCU(this DeviceSubtype_NetworkDevice subtype)
    {
        switch (subtype)
        {
            case DeviceSubtype_NetworkDevice.EvmeriaTranslator_Lite:
            case DeviceSubtype_NetworkDevice.EvmeriaTranslator:
            case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:
            case DeviceSubtype_NetworkDevice.ZenneNo:
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The two hubs, one per family, each of which also returns true from
    /// IsNetworkDevice_SafeEscape.
    /// </summary>
    public static bool IsCoordinator_SafeEscapeHUB(this DeviceSubtype_NetworkDevice subtype)
    {
        switch (subtype)
        {
            case DeviceSubtype_NetworkDevice.EvacuationHub_Vega:
            case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Spans both roles: the two evacuation expanders are expanders and the two hubs are
    /// coordinators.
    /// </summary>
    public static bool IsNetworkDevice_SafeEscape(this DeviceSubtype_NetworkDevice subtype)
    {
        switch (subtype)
        {
            case DeviceSubtype_NetworkDevice.EvacuationExpander_Vega:
            case DeviceSubtype_NetworkDevice.EvacuationExpander_Evmeria:
            case DeviceSubtype_NetworkDevice.EvacuationHub_Vega:
            case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Likewise one expander and one coordinator; VegaTranslatorMark2 is also the only redundant
    /// subtype.
    /// </summary>
    public static bool IsNetworkDevice_Mark2(this DeviceSubtype_NetworkDevice subtype)
    {
        switch (subtype)
        {
            case DeviceSubtype_NetworkDevice.ExpanderMark2:
            case DeviceSubtype_NetworkDevice.VegaTranslatorMark2:
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Every coordinator starts at 1, so address 0 is never inside a valid range.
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
            case DeviceSubtype_NetworkDevice.BasicCoordinator:
            case DeviceSubtype_NetworkDevice.VegaTranslatorMark2:
            {
                return 1;
            }
            // The thrown message has no placeholders, so it does not name the rejected subtype.
            default:
            {
                throw new ArgumentException(GettextHelper.Catalog.GetString($"Invalid coordinator"));
            }
        }
    }

    /// <summary>
    /// Together with the minimum of 1, this gives the inclusive address range. For example, an
    /// Evmeria translator uses 1..126, which is 126 addresses, one more than its 125 child devices.
    /// </summary>
    public static ushort GetMaxVirtualAddress(this DeviceSubtype_NetworkDevice subtype)
    {
        switch (subtype)
        {
            case DeviceSubtype_NetworkDevice.ConventionalExpander:
            case DeviceSubtype_NetworkDevice.BasicCoordinator:
            {
                // 1..255 gives 255 addresses, against 32 child devices for ConventionalExpander
                // and 128 for BasicCoordinator.
                return 255;
            }
            case DeviceSubtype_NetworkDevice.VegaTranslator:
            case DeviceSubtype_NetworkDevice.EvacuationHub_Vega:
            case DeviceSubtype_NetworkDevice.VegaTranslatorMark2:
            {
                // For example, a Vega translator spans 1..240, which is 240 addresses, while
                // GetMaxChildDevices allows it 128 children.
                return 240;
            }
            case DeviceSubtype_NetworkDevice.EvmeriaTranslator_Lite:
            case DeviceSubtype_NetworkDevice.EvmeriaTranslator:
            case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:
            {
                return 126;
            }
            case DeviceSubtype_NetworkDevice.ZenneNo:
            {
                // ZenneNo spans 1..128, one address more than its 127 child devices, the same
                // margin as the Evmeria coordinators.
                return 128;
            }
            default:
            {
                throw new ArgumentException(GettextHelper.Catalog.GetString($"Invalid coordinator"));
            }
        }
    }

    /// <summary>
    /// 0xFFFF is 65535, ushort.MaxValue, well above the largest maximum of 255, so this marker
    /// never equals an address inside any coordinator's range.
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
            case DeviceSubtype_NetworkDevice.BasicCoordinator:
            case DeviceSubtype_NetworkDevice.VegaTranslatorMark2:
            {
                return 0xFFFF;
            }
            default:
            {
                throw new ArgumentException(GettextHelper.Catalog.GetString($"Invalid coordinator"));
            }
        }
    }

    /// <summary>
    /// Both branches return 0xFFFF, the value GetInvalidVirtualAddress returns, so for every
    /// coordinator the default address compares equal to the invalid marker.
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
            case DeviceSubtype_NetworkDevice.VegaTranslatorMark2:
            {
                return 0xFFFF;
            }
            case DeviceSubtype_NetworkDevice.ConventionalExpander:
            case DeviceSubtype_NetworkDevice.BasicCoordinator:
            {
                return 0xFFFF;
            }
            default:
            {
                throw new ArgumentException(GettextHelper.Catalog.GetString($"Invalid coordinator"));
            }
        }
    }

    /// <summary>
    /// The cap is separate from the address range size; an EvmeriaTranslator_Lite, for example, has
    /// 126 addresses but only 32 child devices.
    /// </summary>
    public static int GetMaxChildDevices(this DeviceSubtype_NetworkDevice subtype)
    {
        switch (subtype)
        {
            case DeviceSubtype_NetworkDevice.ConventionalExpander:
            // EvmeriaTranslator_Lite shares the 32-device cap with ConventionalExpander yet keeps
            // the Evmeria address range of 1..126.
            case DeviceSubtype_NetworkDevice.EvmeriaTranslator_Lite:
            {
                return 32;
            }
            case DeviceSubtype_NetworkDevice.VegaTranslator:
            case DeviceSubtype_NetworkDevice.EvacuationHub_Vega:
            case DeviceSubtype_NetworkDevice.BasicCoordinator:
            case DeviceSubtype_NetworkDevice.VegaTranslatorMark2:
            {
                return 128;
            }
            // 125 children for the full Evmeria translator and hub, against 32 for the Lite
            // variant above.
            case DeviceSubtype_NetworkDevice.EvmeriaTranslator:
            case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:
            {
                return 125;
            }
            case DeviceSubtype_NetworkDevice.ZenneNo:
            {
                return 127;
            }
            default:
            {
                throw new ArgumentException(GettextHelper.Catalog.GetString($"Invalid coordinator"));
            }
        }
    }

    /// <summary>
    /// EvmeriaTranslator_Lite cannot hold expanders; every other coordinator holds up to 15.
    /// </summary>
    public static int GetMaxExpanders(this DeviceSubtype_NetworkDevice subtype)
    {
        switch (subtype)
        {
            case DeviceSubtype_NetworkDevice.EvmeriaTranslator_Lite:
            {
                return 0;
            }
            case DeviceSubtype_NetworkDevice.ConventionalExpander:
            case DeviceSubtype_NetworkDevice.VegaTranslator:
            case DeviceSubtype_NetworkDevice.EvmeriaTranslator:
            case DeviceSubtype_NetworkDevice.EvacuationHub_Vega:
            case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:
            case DeviceSubtype_NetworkDevice.ZenneNo:
            case DeviceSubtype_NetworkDevice.BasicCoordinator:
            case DeviceSubtype_NetworkDevice.VegaTranslatorMark2:
            {
                // ConventionalExpander is handled as a coordinator here and so may itself hold 15
                // expanders.
                return 15;
            }
            // An expander subtype such as ExpanderMark2 throws here rather than returning 0.
            default:
            {
                throw new ArgumentException(GettextHelper.Catalog.GetString($"Invalid coordinator"));
            }
        }
    }
}
