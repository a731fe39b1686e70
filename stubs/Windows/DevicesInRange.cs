// Stand-in for the Windows Runtime API (Windows.winmd, from Microsoft.Windows.SDK.Contracts, not
// served here): the radio's side. The Bluetooth LE devices that this stand-in's radio reaches are
// listed here, and there are none, as with no device switched on nearby. The device watcher, the
// advertisement watcher and BluetoothLEDevice.FromIdAsync/FromBluetoothAddressAsync all look here.
using Windows.Devices.Bluetooth;

namespace Windows;

internal static class DevicesInRange
{
    internal static BluetoothLEDevice[] All()
    {
        return new BluetoothLEDevice[0];
    }
}
