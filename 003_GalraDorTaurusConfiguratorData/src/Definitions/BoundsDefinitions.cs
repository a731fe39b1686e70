/*
 * Collects the numeric limits as compile-time constants: expander and per-expander device counts,
 * hop depth, system code, password, tone sync period, radio channel and discovery channel bounds.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;

namespace GalraDor.TaurusConfigurator.Data.Definitions
{
    public static class BoundsDefinitions
    {
        // Source: TelvanorLinkageServices\Xpander_Core_Sys\XPANDER_Core_Sys_Defines.h

        public const byte MAX_EXPANDER_NUMBER = 16;    // Taurus: NetworkDevice max 16 (coordinator)
        /// <summary>
        /// The product of this limit and MAX_EXPANDER_NUMBER is 16 × 32 = 512 child device numbers.
        /// </summary>
        public const byte MAX_DEVICE_NUMBER_IN_EXPANDER = 32; // Vega: Extension 32, All IM, OM, etc. 16 (what we consider) -- Evmeria: 64
        public const byte MAX_HOPS = 8; // Taurus: max 8, Vega: max 2, tbv with Evmeria

        public const byte MIN_SYSCODE = 1;
        /// <summary>
        /// System codes span 1 to 254, leaving out both end byte values, 0 and 255.
        /// </summary>
        public const byte MAX_SYSCODE = 254;

        public const ushort MIN_PASSWORD = 0;
        /// <summary>
        /// 9999 is the largest four-digit decimal number and fits easily in a ushort.
        /// </summary>
        public const ushort MAX_PASSWORD = 9999;

        // Source: TelvanorLinkageServices\Xpander_Core_Sys\include\XPANDER_Core_Sys_Setters.h
        // Taurus: TonesPeriod related
        public const byte MIN_TONE_SYNC_PERIOD = 1;
        public const byte MAX_TONE_SYNC_PERIOD = 8;

        // Source: Taurus: FireDetector_ChannelManager\MacLayerDefinition.h
        public const RadioChannel MIN_RADIO_CHANNEL = RadioChannel.Channel_1;
        public const RadioChannel MAX_RADIO_CHANNEL = RadioChannel.Channel_66;

        // Source: Taurus: Ravirnel_ChannelDiscoveryManager\ChannelDiscoveryManager.h
        public const byte MIN_DISCOVERY_CHANNEL_INDEX = 0;
        public const byte MAX_DISCOVERY_CHANNEL_NUMBER = 3;
    }

}
