namespace GalraDor.TaurusConfigurator.Services.Communication.Channels
{
    /// <summary>
    /// Byte-sized. The comments name which channels this layer does not support.
    /// </summary>
    public enum ChannelType : byte
    {
        // Channel not defined
        None = 0,

        // Telvanor SRD-USB (not supported here)
        NetworkDeviceUSB = 0x01,

        // Dongle based on Telvanor Dongle-USB (Direct USB communication)
        DongleUSB = 0x02,

        // Dongle based on Telvanor Dongle-BLE, WiFi Dongle (USB CDC communication)
        DongleBLE = 0x03,

        // Dongle based on Telvanor Dongle-BLE + Network device based on Telvanor SRD-BLE (Bluetooth LE communication:
        // Channel not supported here)
        NetworkDeviceBLE = 0x04,

        // Auxiliary USB port of the dongle, suggested for Mark2 network devices (no channel service opens it here)
        DongleUSB_Aux = 0x05
    }
}
