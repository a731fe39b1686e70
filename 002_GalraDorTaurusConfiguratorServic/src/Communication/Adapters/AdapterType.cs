/*
 * Byte codes for the adapter kind: none, USB or Bluetooth LE.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.Adapters
{
    public enum AdapterType : byte
    {
        None = 0x00,
        UsbInterface = 0x01,
        BluetoothLEInterface = 0x02,
    }
}
