// Stand-in for the Windows Runtime API (Windows.winmd, not served here): the Bluetooth adapter and
// the Bluetooth LE device of Windows.Devices.Bluetooth, as the adapters call them. The default
// adapter is present, supports Bluetooth LE and its radio is on; the devices it reaches are those
// of DevicesInRange, whose GATT services relay to the device stand-in.
using System;
using System.Linq;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using Windows.Devices.Radios;
using Windows.Foundation;

namespace Windows.Devices.Bluetooth;

public enum BluetoothCacheMode
{
    Uncached
}

public enum BluetoothConnectionStatus
{
    Disconnected
}

public enum BluetoothError
{
    Success
}

public sealed class BluetoothAdapter
{
    private readonly Radio _radio = new Radio(RadioState.On);

    public bool IsLowEnergySupported => true;

    public static IAsyncOperation<BluetoothAdapter> GetDefaultAsync()
    {
        return AsyncOperation.FromResult(new BluetoothAdapter());
    }

    public IAsyncOperation<Radio> GetRadioAsync()
    {
        return AsyncOperation.FromResult(_radio);
    }
}

public sealed class BluetoothLEDevice : IDisposable
{
    private readonly DeviceStandIn.BluetoothLink _link;

    internal BluetoothLEDevice(string deviceId, string name, ulong bluetoothAddress, DeviceStandIn.BluetoothLink link)
    {
        DeviceId = deviceId;
        Name = name;
        BluetoothAddress = bluetoothAddress;
        _link = link;
    }

    public string DeviceId { get; }

    internal string Name { get; }

    internal ulong BluetoothAddress { get; }

    /// <summary>
    /// No link to the device is made here, so it stays disconnected.
    /// </summary>
    public BluetoothConnectionStatus ConnectionStatus => BluetoothConnectionStatus.Disconnected;

    public event TypedEventHandler<BluetoothLEDevice, object> ConnectionStatusChanged;

    /// <summary>
    /// A device out of range gives null.
    /// </summary>
    public static IAsyncOperation<BluetoothLEDevice> FromIdAsync(string deviceId)
    {
        return AsyncOperation.FromResult(DevicesInRange.All().FirstOrDefault(d => d.DeviceId == deviceId));
    }

    public static IAsyncOperation<BluetoothLEDevice> FromBluetoothAddressAsync(ulong bluetoothAddress)
    {
        return AsyncOperation.FromResult(DevicesInRange.All().FirstOrDefault(d => d.BluetoothAddress == bluetoothAddress));
    }

    public IAsyncOperation<GattDeviceServicesResult> GetGattServicesForUuidAsync(Guid serviceUuid, BluetoothCacheMode cacheMode)
    {
        return AsyncOperation.FromResult(new GattDeviceServicesResult(GattCommunicationStatus.Success, new[] { new GattDeviceService(serviceUuid, _link) }));
    }

    public void Dispose()
    {
    }
}
