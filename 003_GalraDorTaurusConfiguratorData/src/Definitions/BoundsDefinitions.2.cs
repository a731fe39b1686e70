using GalraDor.TaurusConfigurator.Data.DataTypes;

namespace GalraDor.TaurusConfigurator.Data.Definitions
{
    /// <summary>
    /// Provides static definitions of global boundary values.
    /// </summary>
    public static class BoundsDefinitions
    {
        /// <summary>
        /// Maximum number of Expander devices in the system.
        /// </summary>
        public const byte MAX_EXPANDER_NUMBER = 16;

        /// <summary>
        /// Maximum number of Device per Expander device in the system.
        /// </summary>
        public const byte MAX_DEVICE_NUMBER_IN_EXPANDER = 32;

        /// <summary>
        /// Maximum number of hops.
        /// </summary>
        public const byte MAX_HOPS = 8;

        /// <summary>
        /// Minimum value Taurus System Code numeric representation.
        /// </summary>
        public const byte MIN_SYSCODE = 0x01;

        /// <summary>
        /// Maximum value Taurus System Code numeric representation.
        /// </summary>
        public const byte MAX_SYSCODE = 0xFE;

        /// <summary>
        /// Minimum panel password.
        /// </summary>
        public const ushort MIN_PASSWORD = 0x00_00;

        /// <summary>
        /// Maximum panel password.
        /// </summary>
        public const ushort MAX_PASSWORD = 9999;

        /// <summary>
        /// Minimum tone sync period value.
        /// </summary>
        public const byte MIN_TONE_SYNC_PERIOD = 0x01;

        /// <summary>
        /// Maximum tone sync period value.
        /// </summary>
        public const byte MAX_TONE_SYNC_PERIOD = 0x08;

        /// <summary>
        /// The minimum ISM radio channel for the defined bands.
        /// </summary>
        public const RadioChannel MIN_RADIO_CHANNEL = RadioChannel.CI1;

        /// <summary>
        /// The maximum ISM radio channel for the defined bands.
        /// </summary>
        public const RadioChannel MAX_RADIO_CHANNEL = RadioChannel.FI22;

        /// <summary>
        /// Minimum Network Discovery Channel Number.
        /// No differences between Evmeria and Vega.
        /// </summary>
        public const byte MIN_DISCOVERY_CHANNEL_INDEX = 0x00;

        /// <summary>
        /// Maximum Network Discovery Channel Number.
        /// No differences between Evmeria and Vega.
        /// </summary>
        public const byte MAX_DISCOVERY_CHANNEL_NUMBER = 0x03;
    }
}
