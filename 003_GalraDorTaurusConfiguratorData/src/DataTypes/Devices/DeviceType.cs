/*
 * Gives names to the device type byte, with the matching constant name beside each member. Defined
 * types run without gaps from 0x01 to 0x0F. The values 0x00 and 0xFF are the two sentinels, so a
 * byte outside 0x01–0x0F carries no usable type.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes.Devices
{
    // Source: FireDetector_Services\FireDetector_Definitions\DeviceType.h
    // Taurus: DeviceType byte → Table 10.3.1 – Device Type
    public enum DeviceType : byte
    {
        None_00 = 0x00,                 // XPANDER_Invalid
        NetworkDevice = 0x01,           // XPANDER_Master
        SystemDevice = 0x02,            // XPANDER_Id0
        FireDetector = 0x03,            // XPANDER_FD
        CallPoint = 0x04,               // XPANDER_MCP
        InputModule = 0x05,             // XPANDER_Inp
        AudioVisual_Synchronized = 0x06,// XPANDER_AV
        AudioVisual_NonSynchronized = 0x07, // XPANDER_AV_NS
        OutputModule = 0x08,            // XPANDER_OutManager_Peripheral_Device
        DoorHolder = 0x09,              // XPANDER_SDH
        FireDetector_AudioVisual = 0x0A,// XPANDER_FD_AV
        InputOutputModule = 0x0B,       // XPANDER_Input_Output_Module
        SmartEvacuationLight_Synchronized = 0x0C,   // XPANDER_SMART_EVAC_LIGHT_SYNCHRONIZED
        AncillaryInputDevice = 0x0D,    // XPANDER_ANCILLARY_INPUT_DEVICE
        AncillaryOutputDevice = 0x0E,   // XPANDER_ANCILLARY_OUTPUT_DEVICE
        AncillaryInputOutputDevice = 0x0F,// XPANDER_ANCILLARY_INPUT_OUTPUT_DEVICE
        /// <summary>
        /// Casting an undefined byte such as 0x10 to this enum does not throw; it yields an unnamed
        /// value, so incoming bytes need Enum.IsDefined or a range check.
        /// </summary>
        None_FF = 0xFF,                 // XPANDER_Unknown
    }
}
