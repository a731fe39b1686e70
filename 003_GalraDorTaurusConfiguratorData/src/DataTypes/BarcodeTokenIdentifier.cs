/*
 * Byte codes for barcode token kinds, with 0x00 and 0xFF held as the reserved ends of the byte
 * range.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
    public enum BarcodeTokenIdentifier : byte
    {
        Reserved_00 = 0x00,
        DeviceFamily =  0x01,
        DeviceIdentifier = 0x02,
        UniqueID = 0x03,
        Reserved_FF = 0xFF
    }
}
