/*
 * Builds a translated, human-readable description for one logged event record. The outer GetString
 * switches on the event's type and hands the record to one nested static class per type. Each
 * nested class casts the raw subtype to its own enum and switches to a catalog string, falling
 * back to the shared unknown text. Alarm and link-quality events also decode bit fields from the
 * record's optional data into format arguments. After the nested call returns, the outer method
 * appends the restored marker to the text whenever the record is flagged as restored. All strings
 * are looked up through the gettext catalog once, in static field initializers, and then reused.
 */
using System;

using GetText;

using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.DataTypes.Events;
using Event = GalraDor.TaurusConfigurator.Data.DataTypes.Events.Event;

namespace GalraDor.TaurusConfigurator.Data.Resources;

/// <summary>
/// Provides string values associated to a specific event type.
/// </summary>
public static class EventStrings
{
    /// <summary>
    /// Single entry point for callers. It picks the nested formatter for the event type, so each
    /// nested GetString only ever sees records whose type matches its own guard. Any text produced,
    /// including the unknown fallback, passes through the restored check before it is returned.
    /// </summary>
    public static string GetString(Event eventData)
    {
        // The check runs before EventType is read. Without it, a null record would fail with a
        // NullReferenceException instead of a named argument error.
        if(eventData == null)
            throw new ArgumentNullException(nameof(eventData));

        string result;
        // Each case must call the formatter whose guard tests the same EventType value. A
        // mismatched pairing here would make that formatter throw ArgumentException for every
        // event of the type.
        switch(eventData.EventType)
        {
            case EventType.ChildDeviceAlarm:
	            result = ChildDeviceAlarm.GetString(eventData);
                break;

			case EventType.ChildDeviceFault:
				result = ChildDeviceFault.GetString(eventData);
				break;

			case EventType.ExpanderFault:
				result = ExpanderFault.GetString(eventData);
				break;

			case EventType.Tamper:
				result = Tamper.GetString(eventData);
				break;

			case EventType.Commissioning:
				result = Commissioning.GetString(eventData);
				break;

			case EventType.Lifecycle:
				result = LifeCycle.GetString(eventData);
				break;

			case EventType.Output:
				result = Output.GetString(eventData);
				break;

			case EventType.Debug:
				result = Debug.GetString(eventData);
				break;

			case EventType.SmartEvacuationLight_Cloud:
				result = SmartEvacuationLight_Cloud.GetString(eventData);
				break;

            // Event types with no formatter are not an error here; they produce the shared
            // "(Unknown)" text and can still pick up the restored suffix below.
            default:
	            result = UNKNOWN;
                break;
        }

        // The suffix is appended with a leading space to whatever text was chosen. For example, an
        // expander earth fault flagged as restored reads "Earth fault (Restored)", and an
        // unmatched type reads "(Unknown) (Restored)". A restored test-mode lifecycle event gets
        // "Test Mode (Deactivated) (Restored)", because LifeCycle also checks the same flag.
        if(eventData.Restored)
		{
            result += $" {RESTORED}";
        }

        return result;
    }

    /// <summary>
    /// Static initializers run once, when the type is first used, so the translation is fixed from
    /// the catalog in effect at that moment. The nested classes copy this value into their own
    /// UNKNOWN fields when they initialize.
    /// </summary>
    public static string UNKNOWN  = GettextHelper.Catalog.GetString("(Unknown)");
    /// <summary>
    /// This text is appended only by the outer GetString. Calling a nested formatter directly never
    /// adds it.
    /// </summary>
    public static string RESTORED = GettextHelper.Catalog.GetString("(Restored)");

#region Child Device Alarm

    /// <summary>
    /// Describes child-device alarm events. Only the analog-value fire alarm reads the optional
    /// data; every other subtype maps straight to a fixed string.
    /// </summary>
    public static class ChildDeviceAlarm
    {
        /// <summary>
        /// Both guards run before any decoding, so the switch below can assume a non-null record of
        /// the alarm type.
        /// </summary>
        public static string GetString(Event eventData)
        {
            if(eventData == null)
                throw new ArgumentNullException(nameof(eventData));

            // The guard makes this method reject records meant for another formatter instead of
            // misreading their subtype number as an alarm subtype.
            if(eventData.EventType != EventType.ChildDeviceAlarm)
                throw new ArgumentException("Invalid event");

            // Casting an integer to an enum never throws in C#. A subtype value with no matching
            // member simply reaches the default case and yields UNKNOWN.
            EventSubtype_ChildDeviceAlarm subtype = (EventSubtype_ChildDeviceAlarm)eventData.EventSubtype;
            
            switch(subtype)
            {
                case EventSubtype_ChildDeviceAlarm.None:
                    return NONE;

                case EventSubtype_ChildDeviceAlarm.FireAlarmWithoutAnalogValue:
                    return FIRE_ALARM_WITHOUT_ANALOG_VALUE;

                // Which readings are decoded depends on the detector family reported by
                // DeviceIdentifierHelper for the record's device identifier. The branches are
                // tested in order and the first match wins. Every extracted value is masked with
                // 0xF0, so it is always a multiple of 16 between 0 and 240.
                case EventSubtype_ChildDeviceAlarm.FireAlarmWithAnalogValue:

					string eventString;

                    if(DeviceIdentifierHelper.IsFireDetector_Optical(eventData.DeviceIdentifier))
                    {
                        // Worked example with OptionalData 0x1234: shifting left by 4 gives
                        // 0x12340, and masking with 0xF0 keeps 0x40, so optical is 64. The lowest
                        // four bits of the data therefore end up in the upper nibble of the
                        // result.
                        int optical = ((eventData.OptionalData << 4) & 0xF0);
						// With the same 0x1234, masking keeps 0x30, so contamination is 48. The
						// value is taken from bits 4 to 7 in place, without any shift.
						int contam  =   eventData.OptionalData       & 0xF0;

						eventString = string.Format(FIRE_ALARM_WITH_ANALOG_VALUE_OPTICAL, optical, contam);
                    }
                    else if(DeviceIdentifierHelper.IsFireDetector_MultiCriteria(eventData.DeviceIdentifier))
                    {
                        // The multi-criteria branch decodes the same optical and contamination
                        // values as the optical branch, then adds two more readings, four values
                        // in total in the order the format string expects.
                        int optical = ((eventData.OptionalData << 4) & 0xF0);
                        int contam  =   eventData.OptionalData       & 0xF0;
                        // With 0x1234, shifting right by 4 gives 0x123, and masking keeps 0x20, so
                        // RoR is 32. This reads bits 8 to 11 and places them in the upper nibble.
                        int ror     =  ((eventData.OptionalData >> 4) & 0xF0);
                        // With 0x1234, shifting right by 8 gives 0x12, and masking keeps 0x10, so
                        // thermal is 16. This reads bits 12 to 15 and places them in the upper
                        // nibble.
                        int thermal =  ((eventData.OptionalData >> 8) & 0xF0);

						eventString = string.Format(FIRE_ALARM_WITH_ANALOG_VALUE_MULTICRITERIA, optical, contam, ror, thermal);
                    }
                    else if(DeviceIdentifierHelper.IsFireDetector_Thermal(eventData.DeviceIdentifier))
                    {
                        // The thermal branch uses the same shifts as the multi-criteria branch, so
                        // one data value yields the same RoR and thermal numbers on both detector
                        // kinds.
                        int ror     =  ((eventData.OptionalData >> 4) & 0xF0);
                        int thermal =  ((eventData.OptionalData >> 8) & 0xF0);

						eventString = string.Format(FIRE_ALARM_WITH_ANALOG_VALUE_THERMAL, ror, thermal);
                    }
                    else
                    {
						// A device that matches none of the three detector families still produces
						// text rather than an exception. The text is the shared unknown string,
						// because the field below is copied from EventStrings.UNKNOWN.
						eventString = FIRE_ALARM_WITH_ANALOG_VALUE_UNKNOWN;
                    }

					return eventString;

                case EventSubtype_ChildDeviceAlarm.FireAlarmTest:
                    return FIRE_ALARM_TEST;

                // Reached for subtype numbers that name no member of the alarm enum, as well as
                // for enum members that have no case of their own.
                default:
	                return UNKNOWN;
            }
        }
		
        /// <summary>
        /// Copied from the outer class when this nested type initializes, so replacing
        /// EventStrings.UNKNOWN afterwards does not change this field.
        /// </summary>
        public static string UNKNOWN = EventStrings.UNKNOWN;

        /// <summary>
        /// The None subtype is shown as the generic "Alarm" text here, while every other formatter
        /// shows "None" for its None subtype.
        /// </summary>
        public static string NONE                                  = GettextHelper.Catalog.GetString("Alarm");
        public static string FIRE_ALARM_WITHOUT_ANALOG_VALUE       = GettextHelper.Catalog.GetString("Fire alarm");
        /// <summary>
        /// Placeholder order must match the argument order in the string.Format calls above: {0}
        /// optical, {1} contamination, then {2} RoR and {3} thermal for the multi-criteria text.
        /// Translations have to keep the same numbered placeholders, or formatting throws
        /// FormatException.
        /// </summary>
        public static string FIRE_ALARM_WITH_ANALOG_VALUE_OPTICAL  = GettextHelper.Catalog.GetString("Fire alarm (Optical={0}, Contamination={1})");
        public static string FIRE_ALARM_WITH_ANALOG_VALUE_MULTICRITERIA = GettextHelper.Catalog.GetString("Fire alarm (Optical={0}, Contamination={1}, RoR={2}, Thermal={3})");
        public static string FIRE_ALARM_WITH_ANALOG_VALUE_THERMAL  = GettextHelper.Catalog.GetString("Fire alarm (RoR={0}, Thermal={1})");
        public static string FIRE_ALARM_WITH_ANALOG_VALUE_UNKNOWN  = EventStrings.UNKNOWN;
        public static string FIRE_ALARM_TEST                       = GettextHelper.Catalog.GetString("Fire alarm test");
    }

#endregion

#region Child Device Fault

    /// <summary>
    /// Describes child-device fault events. Every subtype maps to a fixed string and no optional
    /// data is read; this includes the evacuation-light conditions, whose strings live in the
    /// nested SmartEvacuationLight class.
    /// </summary>
    public static class ChildDeviceFault
    {
        /// <summary>
        /// Applies the same null and type guards as the other formatters before it switches on the
        /// subtype.
        /// </summary>
        public static string GetString(Event eventData)
        {
            if(eventData == null)
                throw new ArgumentNullException(nameof(eventData));

            if(eventData.EventType != EventType.ChildDeviceFault)
                throw new ArgumentException("Invalid event");
	
			// Subtype numbers outside the fault enum fall through to the default case instead of
			// throwing.
			EventSubtype_ChildDeviceFault subtype = (EventSubtype_ChildDeviceFault)eventData.EventSubtype;

            switch(subtype)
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

                // These warnings name field channels A to E. ExpanderFault maps its own
                // link-quality subtypes to network-channel texts, so the same channel letter reads
                // differently depending on the event type.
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

                // The evacuation-light subtypes share this fault event type, but their texts are
                // grouped in the nested class so they stay apart from the generic fault strings.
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

                // Both undefined subtype numbers and enum members that have no case here land on
                // the shared unknown text.
                default:
					return UNKNOWN;
	        }
        }

        public static string UNKNOWN   = EventStrings.UNKNOWN;

        /// <summary>
        /// The None subtype renders literally as "None", unlike the alarm formatter, which says
        /// "Alarm".
        /// </summary>
        public static string NONE      = GettextHelper.Catalog.GetString("None");
        public static string FAULT     = GettextHelper.Catalog.GetString("Fault");
        public static string GENERAL_FAULT = GettextHelper.Catalog.GetString("General fault");

        public static string BATTERY_FAULT = GettextHelper.Catalog.GetString("Battery fault");
        public static string BATTERY_A_LOW = GettextHelper.Catalog.GetString("Battery A low");
        public static string BATTERY_A_FAULT = GettextHelper.Catalog.GetString("Battery A fault");
        public static string BATTERY_B_LOW = GettextHelper.Catalog.GetString("Battery B low");
        public static string BATTERY_B_FAULT = GettextHelper.Catalog.GetString("Battery B fault");

        public static string EXTERNAL_POWER_SUPPLY_FAULT = GettextHelper.Catalog.GetString("External power supply fault");
        
		public static string LINK_FAULT = GettextHelper.Catalog.GetString("Link fault");
        public static string CONTAMINATION      = GettextHelper.Catalog.GetString("Contamination");

        public static string INPUT_SHORT_CIRCUIT = GettextHelper.Catalog.GetString("Input short-circuit");
        public static string INPUT_OPEN_CIRCUIT = GettextHelper.Catalog.GetString("Input open-circuit");

        public static string OUTPUT_SHORT_CIRCUIT = GettextHelper.Catalog.GetString("Output short-circuit");
        public static string OUTPUT_OPEN_CIRCUIT = GettextHelper.Catalog.GetString("Output open-circuit");
        public static string RELAY_SHORT_CIRCUIT = GettextHelper.Catalog.GetString("Relay short-circuit");
        public static string RELAY_OPEN_CIRCUIT = GettextHelper.Catalog.GetString("Relay open-circuit");

        public static string OUTPUT_ACTIVATION_COMMAND_FAULT  = GettextHelper.Catalog.GetString("Output activation command fault");
        public static string OUTPUT_ACTIVATION_FEEDBACK_FAULT = GettextHelper.Catalog.GetString("Output activation feedback fault");
        
        /// <summary>
        /// Five separate catalog entries, one per channel letter, so each full sentence can be
        /// translated as a whole.
        /// </summary>
        public static string WARNING_LINK_QUALITY_POOR_CHANNEL_A = GettextHelper.Catalog.GetString("Warning: link quality poor on field channel A");
        public static string WARNING_LINK_QUALITY_POOR_CHANNEL_B = GettextHelper.Catalog.GetString("Warning: link quality poor on field channel B");
        public static string WARNING_LINK_QUALITY_POOR_CHANNEL_C = GettextHelper.Catalog.GetString("Warning: link quality poor on field channel C");
        public static string WARNING_LINK_QUALITY_POOR_CHANNEL_D = GettextHelper.Catalog.GetString("Warning: link quality poor on field channel D");
        public static string WARNING_LINK_QUALITY_POOR_CHANNEL_E = GettextHelper.Catalog.GetString("Warning: link quality poor on field channel E");

        public static string SUBSTITUTION_ATTEMPT = GettextHelper.Catalog.GetString("Substitution attempt");


        /// <summary>
        /// Holds only strings. It is reached solely through ChildDeviceFault.GetString and has no
        /// formatter or type guard of its own.
        /// </summary>
        public static class SmartEvacuationLight
		{
			public static string EMERGENCY_MODE = GettextHelper.Catalog.GetString("Emergency mode");
			public static string CONTROL_GEAR_FAULT = GettextHelper.Catalog.GetString("Control gear fault");
			public static string FUNCTION_TEST_BATTERY_FAULT = GettextHelper.Catalog.GetString("Battery fault on function test");
			public static string DURATION_TEST_BATTERY_FAULT = GettextHelper.Catalog.GetString("Battery fault on duration test");
			public static string TEST_LED_FAULT = GettextHelper.Catalog.GetString("Led fault while testing");
			public static string TEST_FUNCTION = GettextHelper.Catalog.GetString("Function test");
			public static string TEST_DURATION = GettextHelper.Catalog.GetString("Duration test");
			public static string CHARGING_ACTIVE = GettextHelper.Catalog.GetString("Charging active");
			public static string CHARGING_FAULT = GettextHelper.Catalog.GetString("Charging fault");
		}
	}

#endregion

#region Expander Fault

    /// <summary>
    /// Describes expander fault events, such as power supply problems, jamming, link quality,
    /// transceiver errors and substitution. It is a plain one-to-one mapping from subtype to
    /// catalog string, with no data decoding.
    /// </summary>
    public static class ExpanderFault
    {
        public static string GetString(Event eventData)
        {
            if(eventData == null)
                throw new ArgumentNullException(nameof(eventData));

            if(eventData.EventType != EventType.ExpanderFault)
                throw new ArgumentException("Invalid event");
	
			// The raw subtype is reinterpreted as the expander fault enum. Numbers without a
			// matching member reach the default case and return UNKNOWN.
			EventSubtype_ExpanderFault subtype = (EventSubtype_ExpanderFault)eventData.EventSubtype;

            switch(subtype)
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

                // Jamming is reported separately for each network and field channel, A to E, and
                // each subtype maps to its own complete sentence.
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

                // Unlike ChildDeviceFault, these link-quality subtypes map to texts that name
                // network channels rather than field channels.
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

                default:
					return UNKNOWN;
	        }
        }
		
        /// <summary>
        /// Copied from EventStrings.UNKNOWN when this class initializes, like the UNKNOWN field of
        /// every other nested formatter.
        /// </summary>
        public static string UNKNOWN                 = EventStrings.UNKNOWN;

        public static string NONE                    = GettextHelper.Catalog.GetString("None");
        public static string HARDWARE_DISCONNECTED   = GettextHelper.Catalog.GetString("Hardware disconnected");
		/// <summary>
		/// The power-supply subtypes are reported under the "PSU" prefix, and the text does not
		/// always repeat the enum member name, so change the enum and the strings together with
		/// care.
		/// </summary>
		public static string MAIN_POWER_FAILURE	     = GettextHelper.Catalog.GetString("PSU mains failure");
		public static string BATTERY_DISCONNECTED    = GettextHelper.Catalog.GetString("PSU battery disconnected");
		public static string BATTERY_HIGH_IMPEDANCE  = GettextHelper.Catalog.GetString("PSU battery fault");
		public static string BATTERY_CHARGER_FAULT   = GettextHelper.Catalog.GetString("PSU battery charger fault");
		public static string EARTH_FAULT			 = GettextHelper.Catalog.GetString("Earth fault");
		public static string JAMMING_NETWORK_CHANNEL_A = GettextHelper.Catalog.GetString("Jamming on network channel A");
		public static string JAMMING_NETWORK_CHANNEL_B = GettextHelper.Catalog.GetString("Jamming on network channel B");
		public static string JAMMING_NETWORK_CHANNEL_C = GettextHelper.Catalog.GetString("Jamming on network channel C");
		public static string JAMMING_NETWORK_CHANNEL_D = GettextHelper.Catalog.GetString("Jamming on network channel D");
		public static string JAMMING_NETWORK_CHANNEL_E = GettextHelper.Catalog.GetString("Jamming on network channel E");
		public static string JAMMING_FIELD_CHANNEL_A = GettextHelper.Catalog.GetString("Jamming on field channel A");
		public static string JAMMING_FIELD_CHANNEL_B = GettextHelper.Catalog.GetString("Jamming on field channel B");
		public static string JAMMING_FIELD_CHANNEL_C = GettextHelper.Catalog.GetString("Jamming on field channel C");
		public static string JAMMING_FIELD_CHANNEL_D = GettextHelper.Catalog.GetString("Jamming on field channel D");
		public static string JAMMING_FIELD_CHANNEL_E = GettextHelper.Catalog.GetString("Jamming on field channel E");
		public static string LINK_FAULT              = GettextHelper.Catalog.GetString("Link fault");
		public static string WARNING_LINK_QUALITY_POOR_CHANNEL_A = GettextHelper.Catalog.GetString("Warning: link quality poor on network channel A");
		public static string WARNING_LINK_QUALITY_POOR_CHANNEL_B = GettextHelper.Catalog.GetString("Warning: link quality poor on network channel B");
		public static string WARNING_LINK_QUALITY_POOR_CHANNEL_C = GettextHelper.Catalog.GetString("Warning: link quality poor on network channel C");
		public static string WARNING_LINK_QUALITY_POOR_CHANNEL_D = GettextHelper.Catalog.GetString("Warning: link quality poor on network channel D");
		public static string WARNING_LINK_QUALITY_POOR_CHANNEL_E = GettextHelper.Catalog.GetString("Warning: link quality poor on network channel E");
		public static string EVMERIA_FAULT            = GettextHelper.Catalog.GetString("Evmeria fault");
		public static string BRIDGE_FAULT            = GettextHelper.Catalog.GetString("Bridge fault");
		public static string SUBSTITUTION_ATTEMPT    = GettextHelper.Catalog.GetString("Substitution attempt");
		public static string FIELD_TRANSCEIVER_ERROR = GettextHelper.Catalog.GetString("Field transceiver error");
		public static string NETWORK_TRANSCEIVER_ERROR = GettextHelper.Catalog.GetString("Network transceiver error");
}

#endregion

#region Tamper

    /// <summary>
    /// Describes tamper events for both child devices and expanders, including wall and intrusion
    /// tamper, substitution and authorization failures. It maps each subtype to a fixed string.
    /// </summary>
    public static class Tamper
    { 
        public static string GetString(Event eventData)
        {
            if(eventData == null)
                throw new ArgumentNullException(nameof(eventData));

            if(eventData.EventType != EventType.Tamper)
                throw new ArgumentException("Invalid event");
	
			// The same cast-then-switch pattern as the other formatters, so any unmatched subtype
			// number yields UNKNOWN instead of an exception.
			EventSubtype_Tamper subtype = (EventSubtype_Tamper)eventData.EventSubtype;

            switch(subtype)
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

                // Any subtype number outside the listed cases, defined or not, produces the shared
                // unknown text.
                default:
					return UNKNOWN;
	        }
        }
        
        public static string UNKNOWN = EventStrings.UNKNOWN;

        public static string NONE            = GettextHelper.Catalog.GetString("None");
        public static string CHILD_DEVICE_WALL_TAMPER     = GettextHelper.Catalog.GetString("Child device wall tamper");
        public static string CHILD_DEVICE_INTRUSION_TAMPER= GettextHelper.Catalog.GetString("Child device intrusion tamper");
        public static string EXPANDER_WALL_TAMPER         = GettextHelper.Catalog.GetString("Expander wall tamper");
        public static string EXPANDER_INTRUSION_TAMPER    = GettextHelper.Catalog.GetString("Expander intrusion tamper");
        public static string CHILD_DEVICE_SUBSTITUTED     = GettextHelper.Catalog.GetString("Child device substituted");
        public static string EXPANDER_SUBSTITUTED         = GettextHelper.Catalog.GetString("Expander substituted");
        public static string CHILD_DEVICE_NOT_AUTHORIZED  = GettextHelper.Catalog.GetString("Child device not authorized");
        public static string EXPANDER_NOT_AUTHORIZED      = GettextHelper.Catalog.GetString("Expander not authorized");
    }

#endregion

#region Commissioning

    /// <summary>
    /// Describes commissioning events: mode changes, devices being added, modified or removed,
    /// clock changes and log clearing. The mapping is one-to-one, with no optional data.
    /// </summary>
    public static class Commissioning
    { 
        public static string GetString(Event eventData)
        {
            if(eventData == null)
                throw new ArgumentNullException(nameof(eventData));

            if(eventData.EventType != EventType.Commissioning)
                throw new ArgumentException("Invalid event");

			// After the guards pass, the subtype is read only through the commissioning enum, so
			// numbers from other event types cannot reach this switch.
			EventSubtype_Commissioning subtype = (EventSubtype_Commissioning)eventData.EventSubtype;

			switch(subtype)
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

                default:
					return UNKNOWN;
	        }
        }
        
        public static string UNKNOWN = EventStrings.UNKNOWN;

        public static string NONE                    = GettextHelper.Catalog.GetString("None");
        public static string COMMISSIONING_MODE_ENTERED  = GettextHelper.Catalog.GetString("Commissioning mode entered");
        public static string EXPANDER_ADDED_OR_PROGRAMMED = GettextHelper.Catalog.GetString("Expander added or programmed");
        public static string CHILD_DEVICE_ADDED_OR_PROGRAMMED  = GettextHelper.Catalog.GetString("Child device added or programmed");
        public static string EXPANDER_SETTINGS_MODIFIED   = GettextHelper.Catalog.GetString("Expander settings modified");
        public static string CHILD_DEVICE_SETTINGS_MODIFIED    = GettextHelper.Catalog.GetString("Child device settings modified");
        public static string EXPANDER_REMOVED        = GettextHelper.Catalog.GetString("Expander removed");
        public static string CHILD_DEVICE_REMOVED    = GettextHelper.Catalog.GetString("Child device removed");
        public static string DATE_TIME_MODIFIED      = GettextHelper.Catalog.GetString("Date/Time modified");
        public static string ADVANCED_ANALYSIS_MODE_ENTERED = GettextHelper.Catalog.GetString("Advanced analysis mode entered");
        public static string EVENT_LOG_CLEARED       = GettextHelper.Catalog.GetString("Event log cleared");
    }

#endregion

#region Lifecycle

    /// <summary>
    /// Describes lifecycle events. Most subtypes map to fixed strings; link-quality changes decode
    /// two-bit quality levels from the optional data, and test mode reads the restored flag to
    /// choose between its activated and deactivated texts.
    /// </summary>
    public static class LifeCycle
    { 
        public static string GetString(Event eventData)
        {
            if(eventData == null)
                throw new ArgumentNullException(nameof(eventData));

            if(eventData.EventType != EventType.Lifecycle)
                throw new ArgumentException("Invalid event");
	
			// Undefined subtype numbers reach the default case. The cast itself cannot fail.
			EventSubtype_Lifecycle subtype = (EventSubtype_Lifecycle)eventData.EventSubtype;

            switch(subtype)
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

				case EventSubtype_Lifecycle.ExpanderPowerOnCausedByWatchdog:
					return EXPANDER_POWER_ON_CAUSED_BY_WATCHDOG;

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

                // The braces give this case its own scope, so its local names cannot clash with
                // other cases. Which decoding applies depends on whether the device identifier is
                // a network device or a child device, and the network check runs first.
                case EventSubtype_Lifecycle.LinkQualityChanged:
				{
					// Array position is the decoded quality level: 0 Worst, 1 Low, 2 Good, 3
					// Excellent. Every index below is masked with 0x03, so it always lies between
					// 0 and 3 and cannot run past this four-entry array.
					string[] qualityImages =
					{
						LINK_QUALITY_CHANGED_WORST,
						LINK_QUALITY_CHANGED_LOW,
						LINK_QUALITY_CHANGED_GOOD,
						LINK_QUALITY_CHANGED_EXCELLENT
					};

                    string eventString;

                    // For network devices the lowest eight bits hold four two-bit levels. Each
                    // path is described by a pair of levels, and each pair is shown as "first →
                    // second" in the format text.
                    if(DeviceIdentifierHelper.IsNetworkDevice(eventData.DeviceIdentifier))
                    {
                        // Worked example with OptionalData 0xB4 (binary 1011 0100): 0xB4 & 3 is 0,
                        // (0xB4>>2)&3 is 1, (0xB4>>4)&3 is 3, and (0xB4>>6)&3 is 2. The result is
                        // "Link quality changed (1st path: Worst → Excellent, 2nd path: Low →
                        // Good)".
                        int FR1Q  =  (eventData.OptionalData       & 0x03);
                        int FR2Q  =  (eventData.OptionalData >> 2) & 0x03;
                        int SR1Q  =  (eventData.OptionalData >> 4) & 0x03;
                        int SR2Q  =  (eventData.OptionalData >> 6) & 0x03;

						string eventFormatString = LINK_QUALITY_CHANGED_NETWORK_DEVICE;
						eventString = string.Format(eventFormatString, qualityImages[FR1Q],
						                                               qualityImages[SR1Q],
						                                               qualityImages[FR2Q],
						                                               qualityImages[SR2Q]);
					}
                    else if(DeviceIdentifierHelper.IsChildDevice(eventData.DeviceIdentifier))
                    {
                        // For child devices only the lowest four bits are used. For example, 0x0E
                        // gives FQ = 2 and SQ = 3, which renders as "Link quality changed (Good →
                        // Excellent)".
                        int FQ    =  (eventData.OptionalData       & 0x03);
                        int SQ    =  (eventData.OptionalData >> 2) & 0x03;

						string eventFormatString = LINK_QUALITY_CHANGED_CHILD_DEVICE;
						eventString = string.Format(eventFormatString, qualityImages[FQ],
						                                               qualityImages[SQ]);
                    }
                    else
                    {
						// A device that is neither a network device nor a child device gets the
						// shared unknown text, and its optional data is not decoded.
						eventString = LINK_QUALITY_CHANGED_UNKNOWN;
                    }
					
					return eventString;
                }
                    
                case EventSubtype_Lifecycle.LedRedOn:
	                return LED_RED_ON;

                case EventSubtype_Lifecycle.LedAmberOn:
	                return LED_AMBER_ON;

                case EventSubtype_Lifecycle.LedGreenOn:
	                return LED_GREEN_ON;

                case EventSubtype_Lifecycle.LedOff:
	                return LED_OFF;

                // This case reads Restored itself to choose the wording. The outer GetString still
                // appends the restored suffix afterwards, so a restored record produces both
                // texts.
                case EventSubtype_Lifecycle.TestMode:

					// Restored picks "Deactivated"; a record without the flag falls through to the
					// "Activated" text below.
					if (eventData.Restored)
						return string.Format(TEST_MODE, TEST_MODE_INACTIVE);
			
					return string.Format(TEST_MODE, TEST_MODE_ACTIVE);
                    
				case EventSubtype_Lifecycle.GeneralEventsHandler:
	                return GENERAL_EVENTS_HANDLER;

				case EventSubtype_Lifecycle.TestRunning:
	                return TEST_RUNNING;

				case EventSubtype_Lifecycle.TestNotExecuted:
	                return TEST_NOT_EXECUTED;

				case EventSubtype_Lifecycle.TestRescheduled:
	                return TEST_RESCHEDULED;

				default:
					return UNKNOWN;
                }
        }
        
        /// <summary>
        /// Copied from the outer UNKNOWN when this class initializes, so it has the same translated
        /// text.
        /// </summary>
        public static string UNKNOWN = EventStrings.UNKNOWN;

        public static string NONE                    = GettextHelper.Catalog.GetString("None");
        public static string EXPANDER_POWER_ON       = GettextHelper.Catalog.GetString("Expander power-on");
        public static string EXPANDER_ONLINE         = GettextHelper.Catalog.GetString("Expander online");
        public static string EXPANDER_ONLINE_PARTIALLY = GettextHelper.Catalog.GetString("Expander online (partially)");
        public static string EXPANDER_OFFLINE        = GettextHelper.Catalog.GetString("Expander offline");
        public static string EXPANDER_RESET          = GettextHelper.Catalog.GetString("Expander reset");
        public static string CHILD_DEVICE_POWER_ON         = GettextHelper.Catalog.GetString("Child device power-on");
        public static string CHILD_DEVICE_RESET            = GettextHelper.Catalog.GetString("Child device reset");
        public static string PRIMARY_NETWORK_CHANNEL_MODIFIED = GettextHelper.Catalog.GetString("Primary network channel modified");
        public static string SECONDARY_NETWORK_CHANNEL_MODIFIED = GettextHelper.Catalog.GetString("Secondary network channel modified");
        public static string PRIMARY_FIELD_CHANNEL_MODIFIED = GettextHelper.Catalog.GetString("Primary field channel modified");
        public static string SECONDARY_FIELD_CHANNEL_MODIFIED = GettextHelper.Catalog.GetString("Secondary field channel modified");
        public static string DAYLIGHT_SAVING_MODE_ENTERED  = GettextHelper.Catalog.GetString("Daylight-saving mode entered");
        
		
		/// <summary>
		/// Placeholders {0} to {3} receive the four quality names in the order they are passed
		/// above: first path old and new, then second path old and new. Translations must keep all
		/// four numbered placeholders.
		/// </summary>
		public static string LINK_QUALITY_CHANGED_NETWORK_DEVICE = GettextHelper.Catalog.GetString("Link quality changed (1st path: {0} → {1}, 2nd path: {2} → {3})");
		public static string LINK_QUALITY_CHANGED_CHILD_DEVICE = GettextHelper.Catalog.GetString("Link quality changed ({0} → {1})");
		
		/// <summary>
		/// These four names back the qualityImages array. Reordering this group does not change
		/// that mapping, because the array lists the fields explicitly.
		/// </summary>
		public static string LINK_QUALITY_CHANGED_WORST = GettextHelper.Catalog.GetString("Worst");
		public static string LINK_QUALITY_CHANGED_LOW = GettextHelper.Catalog.GetString("Low");
		public static string LINK_QUALITY_CHANGED_GOOD = GettextHelper.Catalog.GetString("Good");
		public static string LINK_QUALITY_CHANGED_EXCELLENT = GettextHelper.Catalog.GetString("Excellent");
		public static string LINK_QUALITY_CHANGED_UNKNOWN = EventStrings.UNKNOWN;

        public static string LED_RED_ON           = GettextHelper.Catalog.GetString("Led Red On");
        public static string LED_AMBER_ON    = GettextHelper.Catalog.GetString("Led Amber On");
        public static string LED_GREEN_ON    = GettextHelper.Catalog.GetString("Led Green On");
        public static string LED_OFF         = GettextHelper.Catalog.GetString("Led Off");
        /// <summary>
        /// {0} takes one of the two activation texts below, so translators see the state word as a
        /// separate catalog entry.
        /// </summary>
        public static string TEST_MODE              = GettextHelper.Catalog.GetString("Test Mode ({0})");
        public static string TEST_MODE_ACTIVE = GettextHelper.Catalog.GetString("Activated");
        public static string TEST_MODE_INACTIVE = GettextHelper.Catalog.GetString("Deactivated");
		public static string TEST_RUNNING              = GettextHelper.Catalog.GetString("Test running");
		public static string TEST_NOT_EXECUTED         = GettextHelper.Catalog.GetString("Test not executed");
		public static string TEST_RESCHEDULED          = GettextHelper.Catalog.GetString("Test rescheduled");
        public static string GENERAL_EVENTS_HANDLER = GettextHelper.Catalog.GetString("General events handler");
		public static string EXPANDER_POWER_ON_CAUSED_BY_WATCHDOG = GettextHelper.Catalog.GetString("Expander power-on caused by watchdog");
	}

#endregion

#region Output

    /// <summary>
    /// Describes output activation events, covering output group and child device activation.
    /// Unlisted subtypes yield the shared unknown text.
    /// </summary>
    public static class Output
    { 
        public static string GetString(Event eventData)
        {
            if(eventData == null)
                throw new ArgumentNullException(nameof(eventData));

            if(eventData.EventType != EventType.Output)
                throw new ArgumentException("Invalid event");

			EventSubtype_Output subtype = (EventSubtype_Output)eventData.EventSubtype;

            switch(subtype)
	        {
                case EventSubtype_Output.None:
	                return NONE;

                case EventSubtype_Output.OutputGroupActivation:
                    return OUTPUT_GROUP_ACTIVATION;

                case EventSubtype_Output.ChildDeviceActivation:
	                return CHILD_DEVICE_ACTIVATION;

                default:
					return UNKNOWN;
	        }
        }

        public static string UNKNOWN = EventStrings.UNKNOWN;

        public static string NONE                   = GettextHelper.Catalog.GetString("None");
        public static string OUTPUT_GROUP_ACTIVATION = GettextHelper.Catalog.GetString("Output group activation");
        public static string CHILD_DEVICE_ACTIVATION   = GettextHelper.Catalog.GetString("Child device activation");
    }

#endregion

#region Debug
	/// <summary>
	/// Describes diagnostic events, such as watchdog and clock-compensation resets, output timing,
	/// and loop-interface communication errors. Each subtype maps directly to one string.
	/// </summary>
	public static class Debug
	{
		public static string GetString(Event eventData)
		{
			if(eventData == null)
				throw new ArgumentNullException(nameof(eventData));

			if(eventData.EventType != EventType.Debug)
				throw new ArgumentException("Invalid event");

			// The same guard-cast-switch sequence as the other formatters, so undefined subtype
			// numbers end at UNKNOWN.
			EventSubtype_Debug subtype = (EventSubtype_Debug)eventData.EventSubtype;

			switch(subtype)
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

				default:
					return UNKNOWN;
			}
		}

		public static string UNKNOWN = EventStrings.UNKNOWN;

		public static string NONE      = GettextHelper.Catalog.GetString("None");
		public static string EXPANDER_WATCHDOG_RESET = GettextHelper.Catalog.GetString("Expander watchdog reset");
		public static string CHILD_DEVICE_WATCHDOG_RESET   = GettextHelper.Catalog.GetString("Child device watchdog reset");
		public static string CHILD_DEVICE_CLOCK_COMPENSATION_RESET = GettextHelper.Catalog.GetString("Child device clock-compensation reset");
		public static string CHILD_DEVICE_OUTPUT_SYNCHRONIZATION = GettextHelper.Catalog.GetString("Child device output synchronization");
		public static string OUTPUT_ACTIVATED_WITH_DELAY = GettextHelper.Catalog.GetString("Output activated with delay");
		public static string LOOP_INTERFACE_COMMUNICATION_ERROR = GettextHelper.Catalog.GetString("Loop interface communication error");
	}
#endregion

#region Smart Evacuation Light - Cloud
	/// <summary>
	/// Describes events from cloud-linked emergency lights: connection loss and configuration
	/// faults.
	/// </summary>
	public static class SmartEvacuationLight_Cloud
	{
		public static string GetString(Event eventData)
		{
			if(eventData == null)
				throw new ArgumentNullException(nameof(eventData));

			if(eventData.EventType != EventType.SmartEvacuationLight_Cloud)
				throw new ArgumentException("Invalid event");

			EventSubtype_SmartEvacuationLight_Cloud subtype = (EventSubtype_SmartEvacuationLight_Cloud)eventData.EventSubtype;

			// This switch has no default case. Subtypes it does not list leave the switch and
			// reach the return that follows, which has the same effect as a default case.
			switch(subtype)
			{
				case EventSubtype_SmartEvacuationLight_Cloud.None:
					return NONE;

				case EventSubtype_SmartEvacuationLight_Cloud.ConnectionLost:
					return CONNECTION_LOST;

				case EventSubtype_SmartEvacuationLight_Cloud.ConfigurationFault:
					return CONFIGURATION_FAULT;
			}

			// Reached for every subtype number without a case above, whether or not the enum
			// defines it.
			return UNKNOWN;
		}

		public static string UNKNOWN = EventStrings.UNKNOWN;

		public static string NONE = GettextHelper.Catalog.GetString("None");
		public static string CONNECTION_LOST   = GettextHelper.Catalog.GetString("Connection Lost");
		public static string CONFIGURATION_FAULT = GettextHelper.Catalog.GetString("Configuration Fault");
	}
#endregion
}
