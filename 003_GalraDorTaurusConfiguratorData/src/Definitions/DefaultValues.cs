/*
 * Default values for new device records, grouped in nested classes that follow the device
 * hierarchy: shared device fields, then network devices with their coordinator and expander kinds,
 * then child devices and their module kinds. Every field is a constant or a static field, so
 * callers read each one by its full path, such as
 * DefaultValues.Devices.ChildDevices.DEFAULT_LINK_FAULT_TIMEOUT. A name reused at a deeper level,
 * like DEFAULT_PSU_CONFIGURATION, is a separate value, and the path chosen decides which default
 * applies.
 */
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.Definitions
{
    public static class DefaultValues
    {
        public static class Devices
        {
            /// <summary>
            /// Nullable types cannot be const, so the null defaults here and below are static
            /// fields rather than constants.
            /// </summary>
            public static readonly int? DEFAULT_FLOOR_ID = null;
            public const ulong DEFAULT_UNIQUE_ID = 0x00_00_00_00_00_00_00_00;
            public const string DEFAULT_PRODUCTION_LOT_STRING = "W0/0";
            /// <summary>
            /// 0xFFFF is 65535, the largest ushort value.
            /// </summary>
            public const ushort DEFAULT_VIRTUAL_ADDRESS = 0xFFFF;
            /// <summary>
            /// A const string may be null; this default is no text at all, not an empty string.
            /// </summary>
            public const string DEFAULT_COMMENT = null;
            public const double DEFAULT_OFFSET_X = 0;
            public const double DEFAULT_OFFSET_Y = 0;
            public static ushort? DEFAULT_FCP_ZONE_NUMBER = null;

            public const byte CUSTOMER_CODE = 0xFF;
            public const string CUSTOMER_NAME = "BLUEHILL SYSTEMS";
            /// <summary>
            /// 0x01 is the same number as DeviceFamily.Taurus, and the name below matches it, but
            /// both are plain byte and string constants, so changing the enum does not change them.
            /// </summary>
            public const byte CUSTOMER_CODE_FAMILY = 0x01;
            public const string CUSTOMER_FAMILY_NAME = "Taurus";

            /// <summary>
            /// Defaults shared by the network device kinds; the nested classes below add values, or
            /// replace them for specific kinds.
            /// </summary>
            public static class NetworkDevices
            {
                public static ushort? DEFAULT_FCP_NUMBER = null;
                public static ushort? DEFAULT_FCP_LOOP_NUMBER = null;

                /// <summary>
                /// 0xFF is 255, the highest byte value.
                /// </summary>
                public const byte DEFAULT_EXPANDER_NUMBER = 0xFF;

                public const string DEFAULT_APPMCU_FIRMWARE_VERSION_STRING = "0.0.0";
                public const string DEFAULT_DEV_FIRMWARE_VERSION_STRING = "0.0.0";

                /// <summary>
                /// Enum-typed fields can be const because enum values are compile-time constants.
                /// The general PSU default is Disabled. Expanders and ConventionalExpander declare
                /// their own DEFAULT_PSU_CONFIGURATION of MainFault_Open, and code inside those
                /// classes sees that value in place of this one.
                /// </summary>
                public const PSUSettingsFlags DEFAULT_PSU_CONFIGURATION = PSUSettingsFlags.Disabled;
                public const TamperSettingsFlags DEFAULT_TAMPER_CONFIGURATION = TamperSettingsFlags.WallTamperEnabled;

                /// <summary>
                /// There are ten network device parameter defaults, 01 to 10, all 0xFF; child
                /// devices below have fifteen.
                /// </summary>
                public const byte DEFAULT_PARAMETER_01 = 0xFF;
                public const byte DEFAULT_PARAMETER_02 = 0xFF;
                public const byte DEFAULT_PARAMETER_03 = 0xFF;
                public const byte DEFAULT_PARAMETER_04 = 0xFF;
                public const byte DEFAULT_PARAMETER_05 = 0xFF;
                public const byte DEFAULT_PARAMETER_06 = 0xFF;
                public const byte DEFAULT_PARAMETER_07 = 0xFF;
                public const byte DEFAULT_PARAMETER_08 = 0xFF;
                public const byte DEFAULT_PARAMETER_09 = 0xFF;
                public const byte DEFAULT_PARAMETER_10 = 0xFF;

                /// <summary>
                /// A new network device starts flagged NeedProgramming.
                /// </summary>
                public const NetworkDeviceConsistencyFlags DEFAULT_CONSISTENCY_FLAGS = NetworkDeviceConsistencyFlags.NeedProgramming;

                public const DiagnosysSettings DEFAULT_DIAGNOSYS_SETTINGS = DiagnosysSettings.Disabled;
                public const bool DEFAULT_CONNECT_WITH_PASSPARTOUT = false;

                public static class Coordinators
                {
                    public const byte DEFAULT_TONES_PERIOD = 0x02;

                    /// <summary>
                    /// ConventionalExpander holds only constants, and its PSU default repeats the
                    /// MainFault_Open value of Expanders.
                    /// </summary>
                    public class ConventionalExpander
                    {
                        public const PSUSettingsFlags DEFAULT_PSU_CONFIGURATION = PSUSettingsFlags.MainFault_Open;

                        public const byte DEFAULT_DEFAULT_TONE = 1;
                    }

                    public class VegaTranslator
                    {
                        public const VegaCoordinatorCompatibilityMode DEFAULT_COMPATIBILITY_MODE = VegaCoordinatorCompatibilityMode.Disabled;
                    }

                    /// <summary>
                    /// The Mark 2 Vega translator keeps the compatibility default and adds PSU
                    /// signal, redundancy and feature defaults, each Disabled, None_00 or zero.
                    /// </summary>
                    public class VegaTranslatorMark2
                    {
                        public const VegaCoordinatorCompatibilityMode DEFAULT_COMPATIBILITY_MODE = VegaCoordinatorCompatibilityMode.Disabled;
                        public const PSUSignalMode DEFAULT_MAINS_FAULT = PSUSignalMode.Disabled;
                        public const PSUSignalMode DEFAULT_BATTERY_FAULT = PSUSignalMode.Disabled;
                        public const PSUSignalMode DEFAULT_BATTERY_HIGH_IMPEDANCE = PSUSignalMode.Disabled;
                        public const PSUSignalMode DEFAULT_BATTERY_CHARGER_FAULT = PSUSignalMode.Disabled;
                        public const RedundancyMode DEFAULT_REDUNDANCY_MODE = RedundancyMode.Disabled;
                        public const VegaCoordinatorFeatureFlags DEFAULT_FEATURE_FLAGS = VegaCoordinatorFeatureFlags.None_00;
                        public const byte DEFAULT_REDUNDANCY_CONFIGURATION = 0x00;
                    }

                    public class EvmeriaTranslator
                    {
                        public const byte DEFAULT_CONFIGURATION_LOCK = 0x01;
                    }

                    public class EvacuationHub
                    {
                        /// <summary>
                        /// The duration test defaults to the Duration_3h member.
                        /// </summary>
                        public const EvacuationHubDurationTest DEFAULT_DURATION_TEST_DURATION = EvacuationHubDurationTest.Duration_3h;
                    }
                }

                public static class Expanders
                {
                    /// <summary>
                    /// Expanders default to a supervision period of 0x1F (31), while child devices
                    /// use 120. The link fault timeout of 0xFE (254) is the same for both.
                    /// </summary>
                    public const byte DEFAULT_SUPERVISION_PERIOD = 0x1F;
                    public const byte DEFAULT_LINK_FAULT_TIMEOUT = 0xFE;
                    public const PSUSettingsFlags DEFAULT_PSU_CONFIGURATION = PSUSettingsFlags.MainFault_Open;

                    /// <summary>
                    /// Unlike VegaTranslatorMark2, an ExpanderMark2 starts with mains and battery
                    /// fault signals set to Open, while high impedance and charger fault stay
                    /// Disabled.
                    /// </summary>
                    public static class ExpanderMark2
                    {
                        public const PSUSignalMode DEFAULT_MAINS_FAULT = PSUSignalMode.Open;
                        public const PSUSignalMode DEFAULT_BATTERY_FAULT = PSUSignalMode.Open;
                        public const PSUSignalMode DEFAULT_BATTERY_HIGH_IMPEDANCE = PSUSignalMode.Disabled;
                        public const PSUSignalMode DEFAULT_BATTERY_CHARGER_FAULT = PSUSignalMode.Disabled;
                    }
                }
            }

            /// <summary>
            /// Child device defaults. The three nullable fields start with no value, and a new
            /// device starts with NEED_LINK true and NEED_UPDATE false.
            /// </summary>
            public static class ChildDevices
            {
                public static readonly int? DEFAULT_NETWORK_DEVICE_ID = null;
                public static readonly byte? DEFAULT_EXPANDER_NUMBER = null;
                public static readonly byte? DEFAULT_DEVICE_NUMBER = null;
                public const byte DEFAULT_LINK_INDEX = 0x00;
                public const bool DEFAULT_NEED_LINK = true;
                public const bool DEFAULT_NEED_UPDATE = false;
                public const string DEFAULT_FIRMWARE_VERSION_STRING = "0.0.0";
                public const byte DEFAULT_SUPERVISION_PERIOD = 120;
                public const byte DEFAULT_LINK_FAULT_TIMEOUT = 0xFE;
                /// <summary>
                /// There are fifteen child device parameter defaults, 01 to 15, all 0xFF.
                /// </summary>
                public const byte DEFAULT_PARAMETER_01 = 0xFF;
                public const byte DEFAULT_PARAMETER_02 = 0xFF;
                public const byte DEFAULT_PARAMETER_03 = 0xFF;
                public const byte DEFAULT_PARAMETER_04 = 0xFF;
                public const byte DEFAULT_PARAMETER_05 = 0xFF;
                public const byte DEFAULT_PARAMETER_06 = 0xFF;
                public const byte DEFAULT_PARAMETER_07 = 0xFF;
                public const byte DEFAULT_PARAMETER_08 = 0xFF;
                public const byte DEFAULT_PARAMETER_09 = 0xFF;
                public const byte DEFAULT_PARAMETER_10 = 0xFF;
                public const byte DEFAULT_PARAMETER_11 = 0xFF;
                public const byte DEFAULT_PARAMETER_12 = 0xFF;
                public const byte DEFAULT_PARAMETER_13 = 0xFF;
                public const byte DEFAULT_PARAMETER_14 = 0xFF;
                public const byte DEFAULT_PARAMETER_15 = 0xFF;

                public static class InputModules
                {
                    /// <summary>
                    /// Decimal 10 here and 0x0A in the two module classes below are the same value.
                    /// </summary>
                    public const byte DEFAULT_MODULE_SUPERVISION_PERIOD = 10;
                    /// <summary>
                    /// The hold period is a ushort, so it can exceed 255, while the buzzer on-time
                    /// below is a byte capped at 255.
                    /// </summary>
                    public const ushort DEFAULT_HUSH_BUTTON_HOLD_PERIOD_S = 120;
                    /// <summary>
                    /// The partly qualified Models path resolves from the enclosing
                    /// GalraDor.TaurusConfigurator.Data namespace, since only the NetworkDevices
                    /// namespace is imported.
                    /// </summary>
                    public const Models.DataTypes.ChildDevices.InputModules.HushButtonBuzzerOption DEFAULT_HUSH_BUTTON_BUZZER_OPTION = Models.DataTypes.ChildDevices.InputModules.HushButtonBuzzerOption.PeriodEnd;
                    public const byte DEFAULT_HUSH_BUTTON_BUZZER_ON_TIME_S = 15;
                }

                public static class InputOutputModules
                {
                    public const byte DEFAULT_MODULE_SUPERVISION_PERIOD = 0x0A;
                }

                public static class OutputModules
                {
                    public const byte DEFAULT_OUTPUT_SIGNAL_PERIOD = 1;
                    public const byte DEFAULT_RELAY_SIGNAL_PERIOD = 1;
                    public const byte DEFAULT_MODULE_SUPERVISION_PERIOD = 0x0A;
                    /// <summary>
                    /// The ViewModels path resolves the same way, through the enclosing
                    /// GalraDor.TaurusConfigurator.Data namespace.
                    /// </summary>
                    public const ViewModels.DataTypes.ChildDevices.OutputModules.DoorHolderCatBConfigFlags DEFAULT_DOOR_HOLDER_CATB_CONFIG_FLAGS = ViewModels.DataTypes.ChildDevices.OutputModules.DoorHolderCatBConfigFlags.None;
                }

                public static class SmartEvacuationLight_Synchronized
                {
                    /// <summary>
                    /// 0x64 is 100, the value used for both normal and emergency dimming.
                    /// </summary>
                    public const byte DEFAULT_DIMMING_PERCENTAGE_NORMAL = 0x64;
                    public const byte DEFAULT_DIMMING_PERCENTAGE_EMERGENCY = 0x64;
                }
            }
        }
    }
}
