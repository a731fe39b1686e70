/*
 * Turns a DeviceType value into display text. Each label is looked up once through
 * GettextHelper.Devices, keyed by its English wording, when the class's static fields are
 * initialized on first use. GetString only picks the field that matches the value, so the text it
 * returns is whatever that lookup produced at initialization or whatever the field has since been
 * set to.
 */
namespace GalraDor.TaurusConfigurator.Data.Resources
{
    using DataTypes.Devices;

    public static class DeviceTypeStrings
    {
        #region Device types

        /// <summary>
        /// These fields are public and not readonly, so other code can replace a label, and
        /// GetString returns the field's value at the time of the call.
        /// </summary>
        public static string NETWORK_DEVICE = GettextHelper.Devices.GetString("Network device");

        public static string SYSTEM_DEVICE = GettextHelper.Devices.GetString("System device");

        public static string FIRE_DETECTOR = GettextHelper.Devices.GetString("Fire detector");

        public static string CALL_POINT = GettextHelper.Devices.GetString("Call point");

        public static string INPUT_MODULE = GettextHelper.Devices.GetString("Input module");

        /// <summary>
        /// The synchronized and non-synchronized audio-visual types use different lookup keys; the
        /// non-synchronized one uses the plain "Audio-visual" wording.
        /// </summary>
        public static string AUDIO_VISUAL_SYNCHRONIZED = GettextHelper.Devices.GetString("Audio-visual (Synchronized)");

        public static string AUDIO_VISUAL_NON_SYNCHRONIZED = GettextHelper.Devices.GetString("Audio-visual");

        public static string OUTPUT_MODULE = GettextHelper.Devices.GetString("Output module");

        public static string DOOR_HOLDER = GettextHelper.Devices.GetString("Door holder");

        public static string FIRE_DETECTOR_AUDIO_VISUAL = GettextHelper.Devices.GetString("Fire detector audio-visual");

        public static string INPUT_OUTPUT_MODULE = GettextHelper.Devices.GetString("Input/output module");

        public static string SMART_EVACUATION_LIGHT = GettextHelper.Devices.GetString("Smart evacuation light");

        public static string ANCILLARY_INPUT_DEVICE = GettextHelper.Devices.GetString("Ancillary input device");

        public static string ANCILLARY_OUTPUT_DEVICE = GettextHelper.Devices.GetString("Ancillary output device");

        public static string ANCILLARY_INPUT_OUTPUT_DEVICE = GettextHelper.Devices.GetString("Ancillary input/output device");

        /// <summary>
        /// Fallback label, returned by GetString for any DeviceType value that has no case below.
        /// </summary>
        public static string UNKNOWN = GettextHelper.Devices.GetString("Unknown device");

        #endregion

        public static string GetString(DeviceType deviceType)
        {
            // There is no default branch: a value with no case leaves the switch and reaches the
            // final return.
            switch (deviceType)
            {
                case DeviceType.NetworkDevice:
                    return NETWORK_DEVICE;
                case DeviceType.SystemDevice:
                    return SYSTEM_DEVICE;
                case DeviceType.FireDetector:
                    return FIRE_DETECTOR;
                case DeviceType.CallPoint:
                    return CALL_POINT;
                case DeviceType.InputModule:
                    return INPUT_MODULE;
                case DeviceType.AudioVisual_Synchronized:
                    return AUDIO_VISUAL_SYNCHRONIZED;
                case DeviceType.AudioVisual_NonSynchronized:
                    return AUDIO_VISUAL_NON_SYNCHRONIZED;
                case DeviceType.OutputModule:
                    return OUTPUT_MODULE;
                case DeviceType.DoorHolder:
                    return DOOR_HOLDER;
                case DeviceType.FireDetector_AudioVisual:
                    return FIRE_DETECTOR_AUDIO_VISUAL;
                case DeviceType.InputOutputModule:
                    return INPUT_OUTPUT_MODULE;
                // The synchronized smart evacuation light maps to a label with no synchronized
                // wording.
                case DeviceType.SmartEvacuationLight_Synchronized:
                    return SMART_EVACUATION_LIGHT;
                case DeviceType.AncillaryInputDevice:
                    return ANCILLARY_INPUT_DEVICE;
                case DeviceType.AncillaryOutputDevice:
                    return ANCILLARY_OUTPUT_DEVICE;
                case DeviceType.AncillaryInputOutputDevice:
                    return ANCILLARY_INPUT_OUTPUT_DEVICE;
            }

            // Reached for every enum value not listed above, including values cast from integers
            // outside the named members.
            return UNKNOWN;
        }
    }
}
