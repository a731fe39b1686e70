/*
 * Adds fire-detector register addresses that fill gaps in ChildDeviceDictionaryRegister. Addresses
 * 0x30 to 0x32 sit in its unused ROM range after 0x25, and 0xE0 to 0xE9 lie above its last RAM
 * address, 0xC6, so no byte value is named in both enums.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes.ChildDeviceDictionary
{
    public enum ChildDeviceDictionaryRegister_FireDetector : byte
    {
        ROM_FireDetector_OpticalChannel = 0x30,
        ROM_FireDetector_ThermalChannel = 0x31,
        ROM_FireDetector_COChannel = 0x32,

        RAM_FireDetector_ErrorFlags = 0xE0,
        RAM_FireDetector_OpticalStandardValue = 0xE1,
        RAM_FireDetector_ThermalStandardValue = 0xE2,
        RAM_FireDetector_RORStandardValue = 0xE3,
        RAM_FireDetector_FrontOpticalRAWValue = 0xE4,
        RAM_FireDetector_BackOpticalRAWValue = 0xE5,
        RAM_FireDetector_COValue = 0xE6,
        RAM_FireDetector_ContaminationValue = 0xE7,
        RAM_FireDetector_OpticalFilteredValue = 0xE8,
        RAM_FireDetector_ThermalValue = 0xE9,
    }
}
