// Stand-in for the Windows Runtime API (Windows.winmd, from Microsoft.Windows.SDK.Contracts, not
// served here): the radio's side. The Bluetooth LE devices that this stand-in's radio reaches are
// listed here: the dongles that the device stand-in puts in Bluetooth range (none unless its
// setting names some). The device watcher, the advertisement watcher and
// BluetoothLEDevice.FromIdAsync/FromBluetoothAddressAsync all look here.
using System.Linq;
using Windows.Devices.Bluetooth;

namespace Windows;

internal static class DevicesInRange
{
    internal static BluetoothLEDevice[] All()
    {
        return DeviceStandIn.AttachedDevices.BluetoothDevices().Where(d => d.IsDongle)
            .Select((d, i) => new BluetoothLEDevice(d.Name, d.Name, (ulong)i + 1, d)).ToArray();
    }
}
