namespace GalraDor.TaurusConfigurator.Services.Communication.Adapters
{
    /// <summary>
    /// Byte-sized so the value fits in one byte. Zero means no adapter is chosen.
    /// </summary>
    public enum AdapterType : byte
    {
        // Adapter not defined
        None = 0,

        // USB Adapter based on FTD, FT2232
        Usb_FTDI = 0x01,
        
        // Bluetooth LE adapter based on TI module MTCBLE-B7
        BluetoothLE_TI = 0x02,

        // Bluetooth LE adapter for .NET MAUI new platform
        BluetoothLE_ST = 0x03
    }
}
