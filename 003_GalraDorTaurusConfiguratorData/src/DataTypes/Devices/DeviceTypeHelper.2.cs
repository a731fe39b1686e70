/*
 * Classifies device types: thirteen count as child devices, each of which is an input, an output
 * or both, and two None values count as empty.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

public static class DeviceTypeHelper
{
    /// <summary>
    /// No type outside this list returns true from IsChildDevice_Input or IsChildDevice_Output, so
    /// either of those implies this one.
    /// </summary>
    public static bool IsChildDevice(this DeviceType type)
    {
        switch (type)
        {
            case DeviceType.FireDetector:
            case DeviceType.CallPoint:
            case DeviceType.InputModule:
            case DeviceType.AudioVisual_Synchronized:
            case DeviceType.AudioVisual_NonSynchronized:
            case DeviceType.OutputModule:
            case DeviceType.DoorHolder:
            case DeviceType.FireDetector_AudioVisual:
            case DeviceType.InputOutputModule:
            case DeviceType.SmartEvacuationLight_Synchronized:
            case DeviceType.AncillaryInputDevice:
            case DeviceType.AncillaryOutputDevice:
            case DeviceType.AncillaryInputOutputDevice:
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Seven types; FireDetector_AudioVisual, InputOutputModule and AncillaryInputOutputDevice also
    /// appear in the output list.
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
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Nine types; SmartEvacuationLight_Synchronized is output only, like the audio-visual types
    /// and DoorHolder.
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
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// None_00 and None_FF both mean empty; neither is a child device, so IsChildDevice is false
    /// for them too.
    /// </summary>
    public static bool IsEmpty(this DeviceType type)
    {
        switch (type)
        {
            case DeviceType.None_00:
            case DeviceType.None_FF:
            {
                return true;
            }
        }

        return false;
    }
}
