/*
 * Turns a logged Event into one line of display text, using translated wording. The outer
 * GetString switches on the event's type and passes the event to the nested class for that type.
 * That class switches on the subtype and returns one of its prebuilt strings, or, for analog-value
 * alarms and link-quality changes, formats numbers unpacked from OptionalData. Each text is looked
 * up through Events.GetString once, when its class is first initialized, and kept in a public
 * static field. After the nested class returns, the outer method appends the translated
 * "(Restored)" marker when the event is flagged as restored.
 */
using System;
using System.Text;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.DataTypes.Events;
using static GalraDor.TaurusConfigurator.Data.GettextHelper;

namespace GalraDor.TaurusConfigurator.Data.Resources
{
    /// <summary>
    /// Groups one nested class per event type. Each nested class has its own string fields and its
    /// own GetString, and all of them are reached through the dispatcher below.
    /// </summary>
    public static class EventStrings
    {
        /// <summary>
        /// Fallback text for event types or subtypes that no case recognizes. Every nested class
        /// copies this reference into its own UNKNOWN field when that class is initialized, so all
        /// fallbacks show the same translated text.
        /// </summary>
        public static string UNKNOWN = Events.GetString($"(Unknown)");
        /// <summary>
        /// Appended after a space to any event whose Restored flag is set, whatever its type or
        /// subtype, including the unknown fallback.
        /// </summary>
        public static string RESTORED = Events.GetString($"(Restored)");

        /// <summary>
        /// Only public entry point that accepts an event of any type. It picks the matching nested
        /// GetString, so the type check inside that method always passes when called from here.
        /// Null input throws before any lookup.
        /// </summary>
        public static string GetString(Event eventData)
        {
            if (eventData == null)
                throw new ArgumentNullException(nameof(eventData));

            #region Get string

            // Each case of the switch assigns this, so the Restored step below always appends to a
            // real text and never to the empty start value.
            var s = "";
            // Each case passes the whole event, not just the subtype, because some handlers also
            // read DeviceIdentifier, OptionalData or Restored.
            switch (eventData.EventType)
            {
                case EventType.ChildDeviceAlarm:
                    s = ChildDeviceAlarm.GetString(eventData);
                    break;

                case EventType.ChildDeviceFault:
                    s = ChildDeviceFault.GetString(eventData);
                    break;

                case EventType.ExpanderFault:
                    s = ExpanderFault.GetString(eventData);
                    break;

                case EventType.Tamper:
                    s = Tamper.GetString(eventData);
                    break;

                case EventType.Commissioning:
                    s = Commissioning.GetString(eventData);
                    break;

                case EventType.Lifecycle:
                    s = LifeCycle.GetString(eventData);
                    break;

                case EventType.Output:
                    s = Output.GetString(eventData);
                    break;

                case EventType.Debug:
                    s = Debug.GetString(eventData);
                    break;

                case EventType.SmartEvacuationLight_Cloud:
                    s = SmartEvacuationLight_Cloud.GetString(eventData);
                    break;

                // The two reserved types are listed next to default on purpose: they, and any
                // numeric type value that no case names, produce the unknown text rather than an
                // exception.
                case EventType._Reserved1:
                case EventType._Reserved2:
                default:
                    s = UNKNOWN;
                    break;
            }

            #endregion

            #region Restored

            // Runs after the type-specific text is built, so a Lifecycle TestMode event that is
            // restored reads "Test Mode (Deactivated) (Restored)": the restored state shows up
            // twice, once inside the text and once as this suffix.
            if (eventData.Restored)
            {
                s += $" {RESTORED}";
            }

            #endregion

            return s;
        }

        /// <summary>
        /// Texts for child-device alarms. The analog-value subtype is the one case whose text
        /// depends on the kind of detector named in DeviceIdentifier.
        /// </summary>
        public static class ChildDeviceAlarm
        {
            /// <summary>
            /// Reference copied from EventStrings.UNKNOWN when this class is initialized. A later
            /// assignment to the outer field does not change this one.
            /// </summary>
            public static string UNKNOWN = EventStrings.UNKNOWN;
            public static string NONE = Events.GetString($"Alarm");
            public static string FIRE_ALARM_WITHOUT_ANALOG_VALUE = Events.GetString($"Fire alarm");
            /// <summary>
            /// These templates are plain literals and not $-strings, because inside an interpolated
            /// string {0} would be read as an expression instead of being left as a string.Format
            /// placeholder.
            /// </summary>
            public static string FIRE_ALARM_WITH_ANALOG_VALUE_OPTICAL = Events.GetString("Fire alarm (Optical={0}, Contamination={1})");
            public static string FIRE_ALARM_WITH_ANALOG_VALUE_MULTICRITERIA = Events.GetString("Fire alarm (Optical={0}, Contamination={1}, RoR={2}, Thermal={3})");
            public static string FIRE_ALARM_WITH_ANALOG_VALUE_THERMAL = Events.GetString("Fire alarm (RoR={0}, Thermal={1})");
            /// <summary>
            /// Used when the alarm carries an analog value but the device is none of the three
            /// detector kinds tested below.
            /// </summary>
            public static string FIRE_ALARM_WITH_ANALOG_VALUE_UNKNOWN = EventStrings.UNKNOWN;
            public static string FIRE_ALARM_TEST = Events.GetString($"Fire alarm test");

            /// <summary>
            /// Throws ArgumentException when called directly with an event of another type. Casting
            /// EventSubtype to the enum never throws, so a subtype value with no case falls through
            /// to UNKNOWN.
            /// </summary>
            public static string GetString(Event eventData)
            {
                if (eventData == null)
                    throw new ArgumentNullException(nameof(eventData));
                if (eventData.EventType != EventType.ChildDeviceAlarm)
                    throw new ArgumentException("Invalid event");

                switch ((EventSubtype_ChildDeviceAlarm)eventData.EventSubtype)
                {
                    case EventSubtype_ChildDeviceAlarm.None:
                        return NONE;

                    case EventSubtype_ChildDeviceAlarm.FireAlarmWithoutAnalogValue:
                        return FIRE_ALARM_WITHOUT_ANALOG_VALUE;

                    // The detector checks run in order optical, multi-criteria, thermal, and the
                    // first match wins. An identifier that passed more than one check would always
                    // get the optical layout.
                    case EventSubtype_ChildDeviceAlarm.FireAlarmWithAnalogValue:
                        string s;
                        if (eventData.DeviceIdentifier.IsFireDetector_Optical())
                        {
                            // Worked example with OptionalData 0x1234: optical is (0x12340 & 0xF0)
                            // = 0x40 = 64, and contamination is 0x1234 & 0xF0 = 0x30 = 48. Each
                            // value produced this way is a multiple of 16 between 0 and 240.
                            int optical = (eventData.OptionalData << 4) & 0xF0;
                            int contamination = eventData.OptionalData & 0xF0;
                            s = string.Format(FIRE_ALARM_WITH_ANALOG_VALUE_OPTICAL, optical, contamination);
                        }
                        else if (eventData.DeviceIdentifier.IsFireDetector_MultiCriteria())
                        {
                            int optical = (eventData.OptionalData << 4) & 0xF0;
                            int contamination = eventData.OptionalData & 0xF0;
                            // Continuing the 0x1234 example, ror is (0x123 & 0xF0) = 0x20 = 32 and
                            // thermal is (0x12 & 0xF0) = 0x10 = 16. The formatted text is
                            // therefore "Fire alarm (Optical=64, Contamination=48, RoR=32,
                            // Thermal=16)", before translation.
                            int ror = (eventData.OptionalData >> 4) & 0xF0;
                            int thermal = (eventData.OptionalData >> 8) & 0xF0;
                            s = string.Format(FIRE_ALARM_WITH_ANALOG_VALUE_MULTICRITERIA, optical, contamination, ror, thermal);
                        }
                        else if (eventData.DeviceIdentifier.IsFireDetector_Thermal())
                        {
                            // Same extraction as in the multi-criteria case, so a thermal detector
                            // with the same OptionalData shows the same RoR and Thermal numbers.
                            int ror = (eventData.OptionalData >> 4) & 0xF0;
                            int thermal = (eventData.OptionalData >> 8) & 0xF0;
                            s = string.Format(FIRE_ALARM_WITH_ANALOG_VALUE_THERMAL, ror, thermal);
                        }
                        else
                        {
                            s = FIRE_ALARM_WITH_ANALOG_VALUE_UNKNOWN;
                        }
                        return s;

                    case EventSubtype_ChildDeviceAlarm.FireAlarmTest:
                        return FIRE_ALARM_TEST;
                }
                // Reached for any subtype value that no case names. The cast above does not check
                // that the value is defined in the enum.
                return UNKNOWN;
            }
        }

        /// <summary>
        /// Texts for child-device faults. These include the smart evacuation light faults, which
        /// are kept in their own nested group but come from the same subtype enum.
        /// </summary>
        public static class ChildDeviceFault
        {
            public static string UNKNOWN = EventStrings.UNKNOWN;
            public static string NONE = Events.GetString($"None");
            public static string FAULT = Events.GetString($"Fault");
            public static string GENERAL_FAULT = Events.GetString($"General fault");
            public static string BATTERY_FAULT = Events.GetString($"Battery fault");
            public static string BATTERY_A_LOW = Events.GetString($"Battery A low");
            public static string BATTERY_A_FAULT = Events.GetString($"Battery A fault");
            public static string BATTERY_B_LOW = Events.GetString($"Battery B low");
            public static string BATTERY_B_FAULT = Events.GetString($"Battery B fault");
            public static string EXTERNAL_POWER_SUPPLY_FAULT = Events.GetString($"External power supply fault");
            public static string LINK_FAULT = Events.GetString($"Link fault");
            public static string CONTAMINATION = Events.GetString($"Contamination");
            public static string INPUT_SHORT_CIRCUIT = Events.GetString($"Input short-circuit");
            public static string INPUT_OPEN_CIRCUIT = Events.GetString($"Input open-circuit");
            public static string OUTPUT_SHORT_CIRCUIT = Events.GetString($"Output short-circuit");
            public static string OUTPUT_OPEN_CIRCUIT = Events.GetString($"Output open-circuit");
            public static string RELAY_SHORT_CIRCUIT = Events.GetString($"Relay short-circuit");
            public static string RELAY_OPEN_CIRCUIT = Events.GetString($"Relay open-circuit");
            public static string OUTPUT_ACTIVATION_COMMAND_FAULT = Events.GetString($"Output activation command fault");
            public static string OUTPUT_ACTIVATION_FEEDBACK_FAULT = Events.GetString($"Output activation feedback fault");
            public static string WARNING_LINK_QUALITY_POOR_CHANNEL_A = Events.GetString($"Warning: link quality poor on field channel A");
            public static string WARNING_LINK_QUALITY_POOR_CHANNEL_B = Events.GetString($"Warning: link quality poor on field channel B");
            public static string WARNING_LINK_QUALITY_POOR_CHANNEL_C = Events.GetString($"Warning: link quality poor on field channel C");
            public static string WARNING_LINK_QUALITY_POOR_CHANNEL_D = Events.GetString($"Warning: link quality poor on field channel D");
            public static string WARNING_LINK_QUALITY_POOR_CHANNEL_E = Events.GetString($"Warning: link quality poor on field channel E");
            public static string SUBSTITUTION_ATTEMPT = Events.GetString($"Substitution attempt");
            public static string MAGNET_FAULT = Events.GetString($"Magnet fault");
            public static string REMOTE_SWITCH_FAULT = Events.GetString($"Remote switch fault");

            /// <summary>
            /// Evacuation-light texts. They are kept apart only by name; the switch below returns
            /// them like the others, and this group has no UNKNOWN field of its own.
            /// </summary>
            public static class SmartEvacuationLight
            {
                public static string EMERGENCY_MODE = Events.GetString($"Emergency mode");
                public static string CONTROL_GEAR_FAULT = Events.GetString($"Control gear fault");
                public static string FUNCTION_TEST_BATTERY_FAULT = Events.GetString($"Battery fault on function test");
                public static string DURATION_TEST_BATTERY_FAULT = Events.GetString($"Battery fault on duration test");
                public static string TEST_LED_FAULT = Events.GetString($"Led fault while testing");
                public static string TEST_FUNCTION = Events.GetString($"Function test");
                public static string TEST_DURATION = Events.GetString($"Duration test");
                public static string CHARGING_ACTIVE = Events.GetString($"Charging active");
                public static string CHARGING_FAULT = Events.GetString($"Charging fault");
            }

            /// <summary>
            /// A direct one-to-one lookup from subtype to field, with no use of OptionalData or
            /// DeviceIdentifier. Passing an event of another type throws ArgumentException.
            /// </summary>
            public static string GetString(Event eventData)
            {
                if (eventData == null)
                    throw new ArgumentNullException(nameof(eventData));
                if (eventData.EventType != EventType.ChildDeviceFault)
                    throw new ArgumentException("Invalid event");

                switch ((EventSubtype_ChildDeviceFault)eventData.EventSubtype)
                {
                    case EventSubtype_ChildDeviceFault.None:
                        return NONE;

                    case EventSubtype_ChildDeviceFault.Fault:
                        return FAULT;

                    case EventSubtype_ChildDeviceFault.GeneralFault:
                        return GENERAL_FAULT;

                    case EventSubtype_ChildDeviceFault.BatteryFault:
                        return BATTERY_FAULT;

                    case EventSubtype_ChildDeviceFault.BatteryALow:
                        return BATTERY_A_LOW;

                    case EventSubtype_ChildDeviceFault.BatteryAFault:
                        return BATTERY_A_FAULT;

                    case EventSubtype_ChildDeviceFault.BatteryBLow:
                        return BATTERY_B_LOW;

                    case EventSubtype_ChildDeviceFault.BatteryBFault:
                        return BATTERY_B_FAULT;

                    case EventSubtype_ChildDeviceFault.ExternalPowerSupplyFault:
                        return EXTERNAL_POWER_SUPPLY_FAULT;

                    case EventSubtype_ChildDeviceFault.LinkFault:
                        return LINK_FAULT;

                    case EventSubtype_ChildDeviceFault.Contamination:
                        return CONTAMINATION;

                    case EventSubtype_ChildDeviceFault.InputShortCircuit:
                        return INPUT_SHORT_CIRCUIT;

                    case EventSubtype_ChildDeviceFault.InputOpenCircuit:
                        return INPUT_OPEN_CIRCUIT;

                    case EventSubtype_ChildDeviceFault.OutputShortCircuit:
                        return OUTPUT_SHORT_CIRCUIT;

                    case EventSubtype_ChildDeviceFault.OutputOpenCircuit:
                        return OUTPUT_OPEN_CIRCUIT;

                    case EventSubtype_ChildDeviceFault.RelayShortCircuit:
                        return RELAY_SHORT_CIRCUIT;

                    case EventSubtype_ChildDeviceFault.RelayOpenCircuit:
                        return RELAY_OPEN_CIRCUIT;

                    case EventSubtype_ChildDeviceFault.OutputActivationCommandFault:
                        return OUTPUT_ACTIVATION_COMMAND_FAULT;

                    case EventSubtype_ChildDeviceFault.OutputActivationFeedbackFault:
                        return OUTPUT_ACTIVATION_FEEDBACK_FAULT;

                    case EventSubtype_ChildDeviceFault.Warning_LinkQualityPoor_ChannelA:
                        return WARNING_LINK_QUALITY_POOR_CHANNEL_A;

                    case EventSubtype_ChildDeviceFault.Warning_LinkQualityPoor_ChannelB:
                        return WARNING_LINK_QUALITY_POOR_CHANNEL_B;

                    case EventSubtype_ChildDeviceFault.Warning_LinkQualityPoor_ChannelC:
                        return WARNING_LINK_QUALITY_POOR_CHANNEL_C;

                    case EventSubtype_ChildDeviceFault.Warning_LinkQualityPoor_ChannelD:
                        return WARNING_LINK_QUALITY_POOR_CHANNEL_D;

                    case EventSubtype_ChildDeviceFault.Warning_LinkQualityPoor_ChannelE:
                        return WARNING_LINK_QUALITY_POOR_CHANNEL_E;

                    // The evacuation-light subtypes sit in the middle of the case list. The order
                    // of cases has no effect, because each case returns at once.
                    case EventSubtype_ChildDeviceFault.SmartEvacuationLight_EmergencyMode:
                        return SmartEvacuationLight.EMERGENCY_MODE;

                    case EventSubtype_ChildDeviceFault.SmartEvacuationLight_ControlGearFault:
                        return SmartEvacuationLight.CONTROL_GEAR_FAULT;

                    case EventSubtype_ChildDeviceFault.SmartEvacuationLight_FuntionTest_BatteryFault:
                        return SmartEvacuationLight.FUNCTION_TEST_BATTERY_FAULT;

                    case EventSubtype_ChildDeviceFault.SmartEvacuationLight_DurationTest_BatteryFault:
                        return SmartEvacuationLight.DURATION_TEST_BATTERY_FAULT;

                    case EventSubtype_ChildDeviceFault.SmartEvacuationLight_Test_LedFault:
                        return SmartEvacuationLight.TEST_LED_FAULT;

                    case EventSubtype_ChildDeviceFault.SmartEvacuationLight_TestFunction:
                        return SmartEvacuationLight.TEST_FUNCTION;

                    case EventSubtype_ChildDeviceFault.SmartEvacuationLight_TestDuration:
                        return SmartEvacuationLight.TEST_DURATION;

                    case EventSubtype_ChildDeviceFault.SmartEvacuationLight_ChargingActive:
                        return SmartEvacuationLight.CHARGING_ACTIVE;

                    case EventSubtype_ChildDeviceFault.SmartEvacuationLight_ChargingFault:
                        return SmartEvacuationLight.CHARGING_FAULT;

                    case EventSubtype_ChildDeviceFault.SubstitutionAttempt:
                        return SUBSTITUTION_ATTEMPT;

                    case EventSubtype_ChildDeviceFault.MagnetFault:
                        return MAGNET_FAULT;

                    case EventSubtype_ChildDeviceFault.RemoteSwitchFault:
                        return REMOTE_SWITCH_FAULT;
                }
                // Reached for any subtype value with no case, including numeric values not defined
                // in the enum.
                return UNKNOWN;
            }
        }

        /// <summary>
        /// Texts for expander faults. The channel letters A to E appear twice, once for network
        /// channels and once for field channels, and each letter maps to a field of its own.
        /// </summary>
        public static class ExpanderFault
        {
            public static string UNKNOWN = EventStrings.UNKNOWN;
            public static string NONE = Events.GetString($"None");
            public static string HARDWARE_DISCONNECTED = Events.GetString($"Hardware disconnected");
            public static string MAIN_POWER_FAILURE = Events.GetString($"PSU mains failure");
            public static string BATTERY_DISCONNECTED = Events.GetString($"PSU battery disconnected");
            /// <summary>
            /// The field is named for high battery impedance, but the text is the general "PSU
            /// battery fault" wording. Look for the subtype name, not the displayed text, when
            /// tracing this event.
            /// </summary>
            public static string BATTERY_HIGH_IMPEDANCE = Events.GetString($"PSU battery fault");
            public static string BATTERY_CHARGER_FAULT = Events.GetString($"PSU battery charger fault");
            public static string EARTH_FAULT = Events.GetString($"Earth fault");
            public static string JAMMING_NETWORK_CHANNEL_A = Events.GetString($"Jamming on network channel A");
            public static string JAMMING_NETWORK_CHANNEL_B = Events.GetString($"Jamming on network channel B");
            public static string JAMMING_NETWORK_CHANNEL_C = Events.GetString($"Jamming on network channel C");
            public static string JAMMING_NETWORK_CHANNEL_D = Events.GetString($"Jamming on network channel D");
            public static string JAMMING_NETWORK_CHANNEL_E = Events.GetString($"Jamming on network channel E");
            public static string JAMMING_FIELD_CHANNEL_A = Events.GetString($"Jamming on field channel A");
            public static string JAMMING_FIELD_CHANNEL_B = Events.GetString($"Jamming on field channel B");
            public static string JAMMING_FIELD_CHANNEL_C = Events.GetString($"Jamming on field channel C");
            public static string JAMMING_FIELD_CHANNEL_D = Events.GetString($"Jamming on field channel D");
            public static string JAMMING_FIELD_CHANNEL_E = Events.GetString($"Jamming on field channel E");
            public static string LINK_FAULT = Events.GetString($"Link fault");
            /// <summary>
            /// The expander's link-quality warnings name network channels. The same-named fields in
            /// ChildDeviceFault name field channels instead, so the two sets are not
            /// interchangeable.
            /// </summary>
            public static string WARNING_LINK_QUALITY_POOR_CHANNEL_A = Events.GetString($"Warning: link quality poor on network channel A");
            public static string WARNING_LINK_QUALITY_POOR_CHANNEL_B = Events.GetString($"Warning: link quality poor on network channel B");
            public static string WARNING_LINK_QUALITY_POOR_CHANNEL_C = Events.GetString($"Warning: link quality poor on network channel C");
            public static string WARNING_LINK_QUALITY_POOR_CHANNEL_D = Events.GetString($"Warning: link quality poor on network channel D");
            public static string WARNING_LINK_QUALITY_POOR_CHANNEL_E = Events.GetString($"Warning: link quality poor on network channel E");
            public static string EVMERIA_FAULT = Events.GetString($"Evmeria fault");
            public static string BRIDGE_FAULT = Events.GetString($"Bridge fault");
            public static string SUBSTITUTION_ATTEMPT = Events.GetString($"Substitution attempt");
            public static string FIELD_TRANSCEIVER_ERROR = Events.GetString($"Field transceiver error");
            public static string NETWORK_TRANSCEIVER_ERROR = Events.GetString($"Network transceiver error");
            public static string FATAL_FAULT = Events.GetString($"Fatal fault");
            public static string SERIAL_COMMUNICATION_FAULT = Events.GetString($"Serial communication fault");

            /// <summary>
            /// Same pattern as the other handlers: a null check, a check that the event type is
            /// ExpanderFault, then a fixed mapping from subtype to string.
            /// </summary>
            public static string GetString(Event eventData)
            {
                if (eventData == null)
                    throw new ArgumentNullException(nameof(eventData));
                if (eventData.EventType != EventType.ExpanderFault)
                    throw new ArgumentException("Invalid event");

                switch ((EventSubtype_ExpanderFault)eventData.EventSubtype)
                {
                    case EventSubtype_ExpanderFault.None:
                        return NONE;

                    case EventSubtype_ExpanderFault.HardwareDisconnected:
                        return HARDWARE_DISCONNECTED;

                    case EventSubtype_ExpanderFault.MainPowerFailure:
                        return MAIN_POWER_FAILURE;

                    case EventSubtype_ExpanderFault.BatteryDisconnected:
                        return BATTERY_DISCONNECTED;

                    case EventSubtype_ExpanderFault.BatteryHighImpedance:
                        return BATTERY_HIGH_IMPEDANCE;

                    case EventSubtype_ExpanderFault.BatteryChargerFault:
                        return BATTERY_CHARGER_FAULT;

                    case EventSubtype_ExpanderFault.EarthFault:
                        return EARTH_FAULT;

                    case EventSubtype_ExpanderFault.Jamming_NetworkChannelA:
                        return JAMMING_NETWORK_CHANNEL_A;

                    case EventSubtype_ExpanderFault.Jamming_NetworkChannelB:
                        return JAMMING_NETWORK_CHANNEL_B;

                    case EventSubtype_ExpanderFault.Jamming_NetworkChannelC:
                        return JAMMING_NETWORK_CHANNEL_C;

                    case EventSubtype_ExpanderFault.Jamming_NetworkChannelD:
                        return JAMMING_NETWORK_CHANNEL_D;

                    case EventSubtype_ExpanderFault.Jamming_NetworkChannelE:
                        return JAMMING_NETWORK_CHANNEL_E;

                    case EventSubtype_ExpanderFault.Jamming_FieldChannelA:
                        return JAMMING_FIELD_CHANNEL_A;

                    case EventSubtype_ExpanderFault.Jamming_FieldChannelB:
                        return JAMMING_FIELD_CHANNEL_B;

                    case EventSubtype_ExpanderFault.Jamming_FieldChannelC:
                        return JAMMING_FIELD_CHANNEL_C;

                    case EventSubtype_ExpanderFault.Jamming_FieldChannelD:
                        return JAMMING_FIELD_CHANNEL_D;

                    case EventSubtype_ExpanderFault.Jamming_FieldChannelE:
                        return JAMMING_FIELD_CHANNEL_E;

                    case EventSubtype_ExpanderFault.LinkFault:
                        return LINK_FAULT;

                    case EventSubtype_ExpanderFault.Warning_LinkQualityPoor_ChannelA:
                        return WARNING_LINK_QUALITY_POOR_CHANNEL_A;

                    case EventSubtype_ExpanderFault.Warning_LinkQualityPoor_ChannelB:
                        return WARNING_LINK_QUALITY_POOR_CHANNEL_B;

                    case EventSubtype_ExpanderFault.Warning_LinkQualityPoor_ChannelC:
                        return WARNING_LINK_QUALITY_POOR_CHANNEL_C;

                    case EventSubtype_ExpanderFault.Warning_LinkQualityPoor_ChannelD:
                        return WARNING_LINK_QUALITY_POOR_CHANNEL_D;

                    case EventSubtype_ExpanderFault.Warning_LinkQualityPoor_ChannelE:
                        return WARNING_LINK_QUALITY_POOR_CHANNEL_E;

                    case EventSubtype_ExpanderFault.EvmeriaFault:
                        return EVMERIA_FAULT;

                    case EventSubtype_ExpanderFault.BridgeFault:
                        return BRIDGE_FAULT;

                    case EventSubtype_ExpanderFault.SubstitutionAttempt:
                        return SUBSTITUTION_ATTEMPT;

                    case EventSubtype_ExpanderFault.FieldTransceiverError:
                        return FIELD_TRANSCEIVER_ERROR;

                    case EventSubtype_ExpanderFault.NetworkTransceiverError:
                        return NETWORK_TRANSCEIVER_ERROR;

                    case EventSubtype_ExpanderFault.FatalFault:
                        return FATAL_FAULT;

                    case EventSubtype_ExpanderFault.SerialCommunicationFault:
                        return SERIAL_COMMUNICATION_FAULT;
                }
                // Fallback for subtype values that have no case in the switch.
                return UNKNOWN;
            }
        }

        /// <summary>
        /// Texts for tamper events. Each kind of tamper is split into a child-device variant and an
        /// expander variant, with no use of the device identifier.
        /// </summary>
        public static class Tamper
        {
            public static string UNKNOWN = EventStrings.UNKNOWN;
            public static string NONE = Events.GetString($"None");
            public static string CHILD_DEVICE_WALL_TAMPER = Events.GetString($"Child device wall tamper");
            public static string CHILD_DEVICE_INTRUSION_TAMPER = Events.GetString($"Child device intrusion tamper");
            public static string EXPANDER_WALL_TAMPER = Events.GetString($"Expander wall tamper");
            public static string EXPANDER_INTRUSION_TAMPER = Events.GetString($"Expander intrusion tamper");
            public static string CHILD_DEVICE_SUBSTITUTED = Events.GetString($"Child device substituted");
            public static string EXPANDER_SUBSTITUTED = Events.GetString($"Expander substituted");
            public static string CHILD_DEVICE_NOT_AUTHORIZED = Events.GetString($"Child device not authorized");
            public static string EXPANDER_NOT_AUTHORIZED = Events.GetString($"Expander not authorized");

            /// <summary>
            /// Pure lookup on the subtype. Restored state is added only by the outer dispatcher,
            /// never here.
            /// </summary>
            public static string GetString(Event eventData)
            {
                if (eventData == null)
                    throw new ArgumentNullException(nameof(eventData));
                if (eventData.EventType != EventType.Tamper)
                    throw new ArgumentException("Invalid event");

                switch ((EventSubtype_Tamper)eventData.EventSubtype)
                {
                    case EventSubtype_Tamper.None:
                        return NONE;

                    case EventSubtype_Tamper.ChildDeviceWallTamper:
                        return CHILD_DEVICE_WALL_TAMPER;

                    case EventSubtype_Tamper.ChildDeviceIntrusionTamper:
                        return CHILD_DEVICE_INTRUSION_TAMPER;

                    case EventSubtype_Tamper.ExpanderWallTamper:
                        return EXPANDER_WALL_TAMPER;

                    case EventSubtype_Tamper.ExpanderIntrusionTamper:
                        return EXPANDER_INTRUSION_TAMPER;

                    case EventSubtype_Tamper.ChildDeviceSubstituted:
                        return CHILD_DEVICE_SUBSTITUTED;

                    case EventSubtype_Tamper.ExpanderSubstituted:
                        return EXPANDER_SUBSTITUTED;

                    case EventSubtype_Tamper.ChildDeviceNotAuthorized:
                        return CHILD_DEVICE_NOT_AUTHORIZED;

                    case EventSubtype_Tamper.ExpanderNotAuthorized:
                        return EXPANDER_NOT_AUTHORIZED;
                }
                // Fallback for subtype values that have no case in the switch.
                return UNKNOWN;
            }
        }

        /// <summary>
        /// Texts for commissioning and maintenance actions, such as adding, changing or removing
        /// devices, changing the clock and clearing the log.
        /// </summary>
        public static class Commissioning
        {
            public static string UNKNOWN = EventStrings.UNKNOWN;
            public static string NONE = Events.GetString($"None");
            public static string COMMISSIONING_MODE_ENTERED = Events.GetString($"Commissioning mode entered");
            public static string EXPANDER_ADDED_OR_PROGRAMMED = Events.GetString($"Expander added or programmed");
            public static string CHILD_DEVICE_ADDED_OR_PROGRAMMED = Events.GetString($"Child device added or programmed");
            public static string EXPANDER_SETTINGS_MODIFIED = Events.GetString($"Expander settings modified");
            public static string CHILD_DEVICE_SETTINGS_MODIFIED = Events.GetString($"Child device settings modified");
            public static string EXPANDER_REMOVED = Events.GetString($"Expander removed");
            public static string CHILD_DEVICE_REMOVED = Events.GetString($"Child device removed");
            public static string DATE_TIME_MODIFIED = Events.GetString($"Date/Time modified");
            public static string ADVANCED_ANALYSIS_MODE_ENTERED = Events.GetString($"Advanced analysis mode entered");
            public static string EVENT_LOG_CLEARED = Events.GetString($"Event log cleared");

            /// <summary>
            /// Throws ArgumentException for an event of any other type. Otherwise it maps the
            /// subtype straight to a field, returning UNKNOWN for a value with no case.
            /// </summary>
            public static string GetString(Event eventData)
            {
                if (eventData == null)
                    throw new ArgumentNullException(nameof(eventData));
                if (eventData.EventType != EventType.Commissioning)
                    throw new ArgumentException("Invalid event");

                switch ((EventSubtype_Commissioning)eventData.EventSubtype)
                {
                    case EventSubtype_Commissioning.None:
                        return NONE;

                    case EventSubtype_Commissioning.CommissioningModeEntered:
                        return COMMISSIONING_MODE_ENTERED;

                    case EventSubtype_Commissioning.ExpanderAddedOrProgrammed:
                        return EXPANDER_ADDED_OR_PROGRAMMED;

                    case EventSubtype_Commissioning.ChildDeviceAddedOrProgrammed:
                        return CHILD_DEVICE_ADDED_OR_PROGRAMMED;

                    case EventSubtype_Commissioning.ExpanderSettingsModified:
                        return EXPANDER_SETTINGS_MODIFIED;

                    case EventSubtype_Commissioning.ChildDeviceSettingsModified:
                        return CHILD_DEVICE_SETTINGS_MODIFIED;

                    case EventSubtype_Commissioning.ExpanderRemoved:
                        return EXPANDER_REMOVED;

                    case EventSubtype_Commissioning.ChildDeviceRemoved:
                        return CHILD_DEVICE_REMOVED;

                    case EventSubtype_Commissioning.DateTimeModified:
                        return DATE_TIME_MODIFIED;

                    case EventSubtype_Commissioning.AdvancedAnalysisModeEntered:
                        return ADVANCED_ANALYSIS_MODE_ENTERED;

                    case EventSubtype_Commissioning.EventLogCleared:
                        return EVENT_LOG_CLEARED;
                }
                return UNKNOWN;
            }
        }

        /// <summary>
        /// Texts for lifecycle events. Two subtypes build their text at call time:
        /// LinkQualityChanged decodes OptionalData, and TestMode reads the Restored flag.
        /// </summary>
        public static class LifeCycle
        {
            public static string UNKNOWN = EventStrings.UNKNOWN;

            public static string NONE = Events.GetString($"None");
            public static string EXPANDER_POWER_ON = Events.GetString($"Expander power-on");
            public static string EXPANDER_ONLINE = Events.GetString($"Expander online");
            public static string EXPANDER_ONLINE_PARTIALLY = Events.GetString($"Expander online (partially)");
            public static string EXPANDER_OFFLINE = Events.GetString($"Expander offline");
            public static string EXPANDER_RESET = Events.GetString($"Expander reset");
            public static string CHILD_DEVICE_POWER_ON = Events.GetString($"Child device power-on");
            public static string CHILD_DEVICE_RESET = Events.GetString($"Child device reset");
            public static string PRIMARY_NETWORK_CHANNEL_MODIFIED = Events.GetString($"Primary network channel modified");
            public static string SECONDARY_NETWORK_CHANNEL_MODIFIED = Events.GetString($"Secondary network channel modified");
            public static string PRIMARY_FIELD_CHANNEL_MODIFIED = Events.GetString($"Primary field channel modified");
            public static string SECONDARY_FIELD_CHANNEL_MODIFIED = Events.GetString($"Secondary field channel modified");
            public static string DAYLIGHT_SAVING_MODE_ENTERED = Events.GetString($"Daylight-saving mode entered");
            /// <summary>
            /// Placeholders are filled in the order first-path previous, first-path current,
            /// second-path previous, second-path current, with each filled by one of the four
            /// quality words below.
            /// </summary>
            public static string LINK_QUALITY_CHANGED_NETWORK_DEVICE = Events.GetString("Link quality changed (1st path: {0} → {1}, 2nd path: {2} → {3})");
            public static string LINK_QUALITY_CHANGED_CHILD_DEVICE = Events.GetString("Link quality changed ({0} → {1})");
            /// <summary>
            /// These four words are placed in an array in GetString in this order, so the 2-bit
            /// code 0 means Worst and 3 means Excellent. Reordering them changes how every
            /// link-quality event is decoded.
            /// </summary>
            public static string LINK_QUALITY_CHANGED_WORST = Events.GetString($"Worst");
            public static string LINK_QUALITY_CHANGED_LOW = Events.GetString($"Low");
            public static string LINK_QUALITY_CHANGED_GOOD = Events.GetString($"Good");
            public static string LINK_QUALITY_CHANGED_EXCELLENT = Events.GetString($"Excellent");
            /// <summary>
            /// Shown when a link-quality event comes from a device that is neither a network device
            /// nor a child device.
            /// </summary>
            public static string LINK_QUALITY_CHANGED_UNKNOWN = EventStrings.UNKNOWN;
            public static string LED_RED_ON = Events.GetString($"Led Red On");
            public static string LED_AMBER_ON = Events.GetString($"Led Amber On");
            public static string LED_GREEN_ON = Events.GetString($"Led Green On");
            public static string LED_OFF = Events.GetString($"Led Off");
            /// <summary>
            /// The {0} placeholder takes either TEST_MODE_ACTIVE or TEST_MODE_INACTIVE, chosen by
            /// the Restored flag.
            /// </summary>
            public static string TEST_MODE = Events.GetString("Test Mode ({0})");
            public static string TEST_MODE_ACTIVE = Events.GetString($"Activated");
            public static string TEST_MODE_INACTIVE = Events.GetString($"Deactivated");
            public static string TEST_RUNNING = Events.GetString($"Test running");
            public static string TEST_NOT_EXECUTED = Events.GetString($"Test not executed");
            public static string TEST_RESCHEDULED = Events.GetString($"Test rescheduled");
            public static string GENERAL_EVENTS_HANDLER = Events.GetString($"General events handler");
            public static string EXPANDER_POWER_ON_CAUSED_BY_WATCHDOG = Events.GetString($"Expander power-on cod. 23");
            public static string REDUNDANCY_INACTIVE_MASTER_CONTROLLING_UNIT = Events.GetString($"Redundancy inactive (Master controlling unit)");
            public static string REDUNDANCY_INACTIVE_MASTER_INOFFENSIVE = Events.GetString($"Redundancy inactive (Master inoffensive)");
            public static string REDUNDANCY_INACTIVE_SLAVE_CONTROLLING_UNIT = Events.GetString($"Redundancy inactive (Slave controlling unit)");
            public static string REDUNDANCY_INACTIVE_SLAVE_INOFFENSIVE = Events.GetString($"Redundancy inactive (Slave inoffensive)");
            public static string REDUNDANCY_ALIGNMENT_REQUIRED = Events.GetString($"Redundancy alignment required");
            public static string REDUNDANCY_ALIGNED = Events.GetString($"Redundancy aligned");

            /// <summary>
            /// The array of quality words is built on every call, before the switch, even for
            /// subtypes that do not use it.
            /// </summary>
            public static string GetString(Event eventData)
            {
                if (eventData == null)
                    throw new ArgumentNullException(nameof(eventData));
                if (eventData.EventType != EventType.Lifecycle)
                    throw new ArgumentException("Invalid event");

                // Holds exactly four entries, so any 2-bit code from 0 to 3 extracted below is a
                // valid index.
                var s = new string[] {
                    LINK_QUALITY_CHANGED_WORST,
                    LINK_QUALITY_CHANGED_LOW,
                    LINK_QUALITY_CHANGED_GOOD,
                    LINK_QUALITY_CHANGED_EXCELLENT
                    };

                switch ((EventSubtype_Lifecycle)eventData.EventSubtype)
                {
                    case EventSubtype_Lifecycle.None:
                        return NONE;

                    case EventSubtype_Lifecycle.ExpanderPowerOn:
                        return EXPANDER_POWER_ON;

                    case EventSubtype_Lifecycle.ExpanderOnline:
                        return EXPANDER_ONLINE;

                    case EventSubtype_Lifecycle.ExpanderPartiallyOnline:
                        return EXPANDER_ONLINE_PARTIALLY;

                    case EventSubtype_Lifecycle.ExpanderOffline:
                        return EXPANDER_OFFLINE;

                    case EventSubtype_Lifecycle.ExpanderReset:
                        return EXPANDER_RESET;

                    case EventSubtype_Lifecycle.ChildDevicePowerOn:
                        return CHILD_DEVICE_POWER_ON;

                    case EventSubtype_Lifecycle.ChildDeviceReset:
                        return CHILD_DEVICE_RESET;

                    case EventSubtype_Lifecycle.PrimaryNetworkChannelModified:
                        return PRIMARY_NETWORK_CHANNEL_MODIFIED;

                    case EventSubtype_Lifecycle.SecondaryNetworkChannelModified:
                        return SECONDARY_NETWORK_CHANNEL_MODIFIED;

                    case EventSubtype_Lifecycle.PrimaryFieldChannelModified:
                        return PRIMARY_FIELD_CHANNEL_MODIFIED;

                    case EventSubtype_Lifecycle.SecondaryFieldChannelModified:
                        return SECONDARY_FIELD_CHANNEL_MODIFIED;

                    case EventSubtype_Lifecycle.DaylightSavingModeEntered:
                        return DAYLIGHT_SAVING_MODE_ENTERED;

                    // The network-device check comes first, so an identifier that is both a
                    // network device and a child device gets the two-path layout.
                    case EventSubtype_Lifecycle.LinkQualityChanged:
                        string txt;
                        if (eventData.DeviceIdentifier.IsNetworkDevice())
                        {
                            // Each path uses two bits: the previous states sit in bits 0-1 (path
                            // A) and 2-3 (path B), and the current states in bits 4-5 (A) and 6-7
                            // (B). Example with 0xB4: A goes from 0 to 3 and B from 1 to 2.
                            int pathA_prev = (eventData.OptionalData & 0x000003);
                            int pathB_prev = (eventData.OptionalData & 0x00000C) >> 2;
                            int pathA_curr = (eventData.OptionalData & 0x000030) >> 4;
                            int pathB_curr = (eventData.OptionalData & 0x0000C0) >> 6;
                            string t = LINK_QUALITY_CHANGED_NETWORK_DEVICE;
                            // With 0xB4 this yields "Link quality changed (1st path: Worst →
                            // Excellent, 2nd path: Low → Good)", before translation. Note that the
                            // current-state values are read from bits 4-7 but are passed in the
                            // interleaved order the template expects.
                            txt = string.Format(t, s[pathA_prev], s[pathA_curr], s[pathB_prev], s[pathB_curr]);
                        }
                        else if (eventData.DeviceIdentifier.IsChildDevice())
                        {
                            // A child device has one path: previous state in bits 0-1, current
                            // state in bits 2-3. Example with 0x0E: prev is 2 (Good) and curr is 3
                            // (Excellent), giving "Link quality changed (Good → Excellent)".
                            int prev = (eventData.OptionalData & 0x000003);
                            int curr = (eventData.OptionalData & 0x00000C) >> 2;
                            string t = LINK_QUALITY_CHANGED_CHILD_DEVICE;
                            txt = string.Format(t, s[prev], s[curr]);
                        }
                        else
                            txt = LINK_QUALITY_CHANGED_UNKNOWN;
                        return txt;

                    case EventSubtype_Lifecycle.LedRedOn:
                        return LED_RED_ON;

                    case EventSubtype_Lifecycle.LedAmberOn:
                        return LED_AMBER_ON;

                    case EventSubtype_Lifecycle.LedGreenOn:
                        return LED_GREEN_ON;

                    case EventSubtype_Lifecycle.LedOff:
                        return LED_OFF;

                    case EventSubtype_Lifecycle.TestMode:
                        // A restored TestMode event means the test mode was switched off, so it is
                        // shown as Deactivated. The outer dispatcher still appends the Restored
                        // suffix as well.
                        if (eventData.Restored)
                            return string.Format(TEST_MODE, TEST_MODE_INACTIVE);
                        else
                            return string.Format(TEST_MODE, TEST_MODE_ACTIVE);

                    case EventSubtype_Lifecycle.GeneralEventsHandler:
                        return GENERAL_EVENTS_HANDLER;

                    case EventSubtype_Lifecycle.TestRunning:
                        return TEST_RUNNING;

                    case EventSubtype_Lifecycle.TestNotExecuted:
                        return TEST_NOT_EXECUTED;

                    case EventSubtype_Lifecycle.TestRescheduled:
                        return TEST_RESCHEDULED;

                    case EventSubtype_Lifecycle.ExpanderPowerOnCausedByWatchdog:
                        return EXPANDER_POWER_ON_CAUSED_BY_WATCHDOG;

                    case EventSubtype_Lifecycle.RedundancyInactive_MasterControllingUnit:
                        return REDUNDANCY_INACTIVE_MASTER_CONTROLLING_UNIT;

                    case EventSubtype_Lifecycle.RedundancyInactive_MasterInoffensive:
                        return REDUNDANCY_INACTIVE_MASTER_INOFFENSIVE;

                    case EventSubtype_Lifecycle.RedundancyInactive_SlaveControllingUnit:
                        return REDUNDANCY_INACTIVE_SLAVE_CONTROLLING_UNIT;

                    case EventSubtype_Lifecycle.RedundancyInactive_SlaveInoffensive:
                        return REDUNDANCY_INACTIVE_SLAVE_INOFFENSIVE;

                    case EventSubtype_Lifecycle.RedundancyAlignmentRequired:
                        return REDUNDANCY_ALIGNMENT_REQUIRED;

                    case EventSubtype_Lifecycle.RedundancyAligned:
                        return REDUNDANCY_ALIGNED;
                }
                return UNKNOWN;
            }
        }

        /// <summary>
        /// Texts for output events: group activation, single-device activation and door release.
        /// </summary>
        public static class Output
        {
            public static string UNKNOWN = EventStrings.UNKNOWN;
            public static string NONE = Events.GetString($"None");
            public static string OUTPUT_GROUP_ACTIVATION = Events.GetString($"Output group activation");
            public static string CHILD_DEVICE_ACTIVATION = Events.GetString($"Child device activation");
            public static string DOOR_RELEASED = Events.GetString($"Door released");

            /// <summary>
            /// Pure lookup with the same null and type checks as the other handlers. A subtype
            /// value with no case returns UNKNOWN.
            /// </summary>
            public static string GetString(Event eventData)
            {
                if (eventData == null)
                    throw new ArgumentNullException(nameof(eventData));
                if (eventData.EventType != EventType.Output)
                    throw new ArgumentException("Invalid event");

                switch ((EventSubtype_Output)eventData.EventSubtype)
                {
                    case EventSubtype_Output.None:
                        return NONE;

                    case EventSubtype_Output.OutputGroupActivation:
                        return OUTPUT_GROUP_ACTIVATION;

                    case EventSubtype_Output.ChildDeviceActivation:
                        return CHILD_DEVICE_ACTIVATION;

                    case EventSubtype_Output.DoorReleased:
                        return DOOR_RELEASED;
                }
                return UNKNOWN;
            }
        }

        /// <summary>
        /// Texts for diagnostic events such as watchdog resets, clock-compensation resets and
        /// loop-interface communication errors.
        /// </summary>
        public static class Debug
        {
            public static string UNKNOWN = EventStrings.UNKNOWN;
            public static string NONE = Events.GetString($"None");
            public static string EXPANDER_WATCHDOG_RESET = Events.GetString($"Expander watchdog reset");
            public static string CHILD_DEVICE_WATCHDOG_RESET = Events.GetString($"Child device watchdog reset");
            public static string CHILD_DEVICE_CLOCK_COMPENSATION_RESET = Events.GetString($"Child device clock-compensation reset");
            public static string CHILD_DEVICE_OUTPUT_SYNCHRONIZATION = Events.GetString($"Child device output synchronization");
            public static string OUTPUT_ACTIVATED_WITH_DELAY = Events.GetString($"Output activated with delay");
            public static string LOOP_INTERFACE_COMMUNICATION_ERROR = Events.GetString($"Loop interface communication error");
            /// <summary>
            /// Maps each named Debug subtype to its text. A value with no case returns UNKNOWN, and
            /// an event of another type throws ArgumentException.
            /// </summary>
            public static string GetString(Event eventData)
            {
                if (eventData == null)
                    throw new ArgumentNullException(nameof(eventData));
                if (eventData.EventType != EventType.Debug)
                    throw new ArgumentException("Invalid event");

                switch ((EventSubtype_Debug)eventData.EventSubtype)
                {
                    case EventSubtype_Debug.None:
                        return NONE;

                    case EventSubtype_Debug.ExpanderWatchdogReset:
                        return EXPANDER_WATCHDOG_RESET;

                    case EventSubtype_Debug.ChildDeviceWatchdogReset:
                        return CHILD_DEVICE_WATCHDOG_RESET;

                    case EventSubtype_Debug.ChildDeviceClockCompensationReset:
                        return CHILD_DEVICE_CLOCK_COMPENSATION_RESET;

                    case EventSubtype_Debug.ChildDeviceOutputSynchronization:
                        return CHILD_DEVICE_OUTPUT_SYNCHRONIZATION;

                    case EventSubtype_Debug.OutputActivatedWithDelay:
                        return OUTPUT_ACTIVATED_WITH_DELAY;

                    case EventSubtype_Debug.LoopInterfaceCommunicationError:
                        return LOOP_INTERFACE_COMMUNICATION_ERROR;

                }
                return UNKNOWN;
            }
        }

        /// <summary>
        /// Texts for evacuation-light cloud events. There are only three subtypes: none, connection
        /// lost and configuration fault.
        /// </summary>
        public static class SmartEvacuationLight_Cloud
        {
            public static string UNKNOWN = EventStrings.UNKNOWN;
            public static string NONE = Events.GetString($"None");
            public static string CONNECTION_LOST = Events.GetString($"Connection Lost");
            public static string CONFIGURATION_FAULT = Events.GetString($"Configuration Fault");

            /// <summary>
            /// Follows the same check-then-switch pattern as the other handlers. The outer
            /// dispatcher reaches it only for the SmartEvacuationLight_Cloud event type.
            /// </summary>
            public static string GetString(Event eventData)
            {
                if (eventData == null)
                    throw new ArgumentNullException(nameof(eventData));
                if (eventData.EventType != EventType.SmartEvacuationLight_Cloud)
                    throw new ArgumentException("Invalid event");

                switch ((EventSubtype_SmartEvacuationLight_Cloud)eventData.EventSubtype)
                {
                    case EventSubtype_SmartEvacuationLight_Cloud.None:
                        return NONE;

                    case EventSubtype_SmartEvacuationLight_Cloud.ConnectionLost:
                        return CONNECTION_LOST;

                    case EventSubtype_SmartEvacuationLight_Cloud.ConfigurationFault:
                        return CONFIGURATION_FAULT;
                }
                return UNKNOWN;
            }
        }
    }
}
