/*
 * Maps device type values to display names taken from the GetText catalog. Each name is looked up
 * once into a static field when the class is initialized, and GetString picks the field matching
 * the given type, falling back to the unknown-device text for anything unlisted.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Resources
{
    public static class DeviceTypeStrings
    {
        /// <summary>
        /// A plain value-to-field lookup with no validation: DeviceType.DoorHolder returns
        /// DOOR_HOLDER, and None_00, None_FF or a number cast to DeviceType that no member names
        /// all return UNKNOWN. Fields are read at call time, so a reassigned field shows up here.
        /// </summary>
        public static string GetString(DeviceType deviceType) => deviceType switch {
            DeviceType.NetworkDevice             => NETWORK_DEVICE,
            DeviceType.SystemDevice              => SYSTEM_DEVICE,
            DeviceType.FireDetector              => FIRE_DETECTOR,
            DeviceType.CallPoint                 => CALL_POINT,
            DeviceType.InputModule               => INPUT_MODULE,
            DeviceType.AudioVisual_Synchronized  => AUDIO_VISUAL_SYNCHRONIZED,
            DeviceType.AudioVisual_NonSynchronized => AUDIO_VISUAL_NON_SYNCHRONIZED,
            DeviceType.OutputModule              => OUTPUT_MODULE,
            DeviceType.DoorHolder                => DOOR_HOLDER,
            DeviceType.FireDetector_AudioVisual  => FIRE_DETECTOR_AUDIO_VISUAL,
            DeviceType.InputOutputModule         => INPUT_OUTPUT_MODULE,
            DeviceType.SmartEvacuationLight_Synchronized => SMART_EVACUATION_LIGHT,
            DeviceType.AncillaryInputDevice            => ANCILLARY_INPUT_DEVICE,
            DeviceType.AncillaryOutputDevice           => ANCILLARY_OUTPUT_DEVICE,
            DeviceType.AncillaryInputOutputDevice      => ANCILLARY_INPUT_OUTPUT_DEVICE,

            DeviceType.None_00           => UNKNOWN,
            DeviceType.None_FF           => UNKNOWN,
            _                            => UNKNOWN,
        };

        /// <summary>
        /// Set once when the type is initialized, no later than the first read of a field, so each
        /// string holds whatever translation the catalog gave at that moment; the English text is
        /// the gettext key and is also what comes back when no translation is found.
        /// </summary>
        public static string
            NETWORK_DEVICE = GettextHelper.Catalog.GetString("Network device"),
            SYSTEM_DEVICE = GettextHelper.Catalog.GetString("System device"),
            FIRE_DETECTOR = GettextHelper.Catalog.GetString("Fire detector"),
            CALL_POINT = GettextHelper.Catalog.GetString("Call point"),
            INPUT_MODULE = GettextHelper.Catalog.GetString("Input module"),
            AUDIO_VISUAL_SYNCHRONIZED = GettextHelper.Catalog.GetString("Audio-visual (Synchronized)"),
            AUDIO_VISUAL_NON_SYNCHRONIZED = GettextHelper.Catalog.GetString("Audio-visual"),
            OUTPUT_MODULE = GettextHelper.Catalog.GetString("Output module"),
            DOOR_HOLDER = GettextHelper.Catalog.GetString("Door holder"),
            FIRE_DETECTOR_AUDIO_VISUAL = GettextHelper.Catalog.GetString("Fire detector audio-visual"),
            INPUT_OUTPUT_MODULE = GettextHelper.Catalog.GetString("Input/output module"),
            SMART_EVACUATION_LIGHT = GettextHelper.Catalog.GetString("Smart evacuation light"),
            ANCILLARY_INPUT_DEVICE = GettextHelper.Catalog.GetString("Ancillary input device"),
            ANCILLARY_OUTPUT_DEVICE = GettextHelper.Catalog.GetString("Ancillary output device"),
            ANCILLARY_INPUT_OUTPUT_DEVICE = GettextHelper.Catalog.GetString("Ancillary input/output device"),
            UNKNOWN = GettextHelper.Catalog.GetString("Unknown device");
    }
}
