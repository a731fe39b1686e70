/*
 * Classifies DeviceType values into child devices, their input and output roles, and the two empty
 * markers; anything not listed returns false.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes.Devices
{
    public static class DeviceTypeHelper
    {
        /// <summary>
        /// This child set is exactly the union of the input and output lists below, so every child
        /// device is at least one of the two.
        /// </summary>
        public static bool IsChildDevice(this DeviceType type)
        {
            switch (type)
            {
                case DeviceType.FireDetector:
                case DeviceType.CallPoint:

                case DeviceType.InputModule:
                case DeviceType.AudioVisual_NonSynchronized:

                case DeviceType.OutputModule:
                case DeviceType.DoorHolder:

                case DeviceType.FireDetector_AudioVisual:
                case DeviceType.InputOutputModule:

                case DeviceType.SmartEvacuationLight_Synchronized:
                case DeviceType.AudioVisual_Synchronized:

                case DeviceType.AncillaryInputDevice:
                case DeviceType.AncillaryOutputDevice:
                case DeviceType.AncillaryInputOutputDevice:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// FireDetector_AudioVisual, InputOutputModule and AncillaryInputOutputDevice are in both
        /// this list and the output list, so the input and output checks are not mutually
        /// exclusive.
        /// </summary>
        public static bool IsChildDevice_Input(this DeviceType type)
        {
            switch (type)
            {
                case DeviceType.FireDetector:
                case DeviceType.CallPoint:
                case DeviceType.InputModule:
                case DeviceType.FireDetector_AudioVisual:
                case DeviceType.InputOutputModule:  
                case DeviceType.AncillaryInputDevice:
                case DeviceType.AncillaryInputOutputDevice:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Smart evacuation lights count only as outputs, never as inputs.
        /// </summary>
        public static bool IsChildDevice_Output(this DeviceType type)
        {
            switch (type)
            {
                case DeviceType.AudioVisual_Synchronized:
                case DeviceType.AudioVisual_NonSynchronized:
                case DeviceType.OutputModule:
                case DeviceType.DoorHolder:
                case DeviceType.FireDetector_AudioVisual:
                case DeviceType.InputOutputModule:
                case DeviceType.SmartEvacuationLight_Synchronized:
                case DeviceType.AncillaryOutputDevice:
                case DeviceType.AncillaryInputOutputDevice:
                    return true;

                default:
                    return false;
            }
        }



        /// <summary>
        /// Both None_00 and None_FF mark an empty entry, so an emptiness test has to use this
        /// method rather than compare against just one of them.
        /// </summary>
        public static bool IsEmpty(this DeviceType type)
        {
            switch (type)
            {
                case DeviceType.None_00:
                case DeviceType.None_FF:
                    return true;

                default:
                    return false;
            }
        }
    }
}
