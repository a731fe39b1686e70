// Stand-in for InTheHand.Bluetooth (package InTheHand.BluetoothLE, not served here): the scan, the
// device and its GATT server, services and characteristics, as the network-device Bluetooth
// adapter calls them. The devices that the scan can find are those of DevicesInRange: the network
// devices that the device stand-in puts in Bluetooth range (none unless its setting names some).
// Their GATT server relays to the device stand-in; any other device is not found by id.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace InTheHand.Bluetooth;

/// <summary>
/// The devices that this stand-in's radio reaches.
/// </summary>
internal static class DevicesInRange
{
    internal static BluetoothDevice[] All()
    {
        return DeviceStandIn.AttachedDevices.BluetoothDevices().Where(d => !d.IsDongle).Select(d => new BluetoothDevice(d.Name, d.Name, d)).ToArray();
    }
}

public static class Bluetooth
{
    /// <summary>
    /// Raised when the radio is switched on or off; the stand-in's radio stays on.
    /// </summary>
    public static event EventHandler AvailabilityChanged;

    /// <summary>
    /// A device is found when one filter matches it: its name starts with the filter's prefix.
    /// </summary>
    public static Task<IReadOnlyCollection<BluetoothDevice>> ScanForDevicesAsync(RequestDeviceOptions options)
    {
        IReadOnlyCollection<BluetoothDevice> found = DevicesInRange.All()
            .Where(d => options.Filters.Any(f => f.NamePrefix == null || d.Name.StartsWith(f.NamePrefix, StringComparison.Ordinal)))
            .ToList();
        return Task.FromResult(found);
    }
}

public readonly struct BluetoothUuid : IEquatable<BluetoothUuid>
{
    private readonly Guid _uuid;

    private BluetoothUuid(Guid uuid)
    {
        _uuid = uuid;
    }

    public static BluetoothUuid FromGuid(Guid uuid) => new BluetoothUuid(uuid);

    public bool Equals(BluetoothUuid other) => _uuid == other._uuid;

    public override bool Equals(object obj) => obj is BluetoothUuid other && Equals(other);

    public override int GetHashCode() => _uuid.GetHashCode();

    public override string ToString() => _uuid.ToString();
}

public sealed class BluetoothLEScanFilter
{
    public string NamePrefix { get; set; }

    public IList<BluetoothUuid> Services { get; } = new List<BluetoothUuid>();
}

public sealed class RequestDeviceOptions
{
    public IList<BluetoothLEScanFilter> Filters { get; } = new List<BluetoothLEScanFilter>();
}

public sealed class BluetoothDevice
{
    internal BluetoothDevice(string id, string name, DeviceStandIn.BluetoothLink link)
    {
        Id = id;
        Name = name;
        Link = link;
        Gatt = new RemoteGattServer(this);
    }

    internal DeviceStandIn.BluetoothLink Link { get; }

    public string Id { get; }

    public string Name { get; }

    public RemoteGattServer Gatt { get; }

    public event EventHandler GattServerDisconnected;

    /// <summary>
    /// A device out of range gives null.
    /// </summary>
    public static Task<BluetoothDevice> FromIdAsync(string bluetoothDeviceId)
    {
        return Task.FromResult(DevicesInRange.All().FirstOrDefault(d => d.Id == bluetoothDeviceId));
    }
}

public sealed class RemoteGattServer
{
    private readonly BluetoothDevice _device;

    internal RemoteGattServer(BluetoothDevice device)
    {
        _device = device;
    }

    public bool IsConnected { get; private set; }

    public Task ConnectAsync()
    {
        IsConnected = true;
        return Task.CompletedTask;
    }

    public Task<GattService> GetPrimaryServiceAsync(BluetoothUuid service)
    {
        return Task.FromResult(IsConnected ? new GattService(_device.Link) : null);
    }

    public void Disconnect()
    {
        IsConnected = false;
    }
}

public sealed class GattService
{
    private readonly DeviceStandIn.BluetoothLink _link;

    internal GattService(DeviceStandIn.BluetoothLink link)
    {
        _link = link;
    }

    public Task<GattCharacteristic> GetCharacteristicAsync(BluetoothUuid characteristic)
    {
        return Task.FromResult(new GattCharacteristic(_link, Guid.Parse(characteristic.ToString())));
    }
}

public sealed class GattCharacteristicValueChangedEventArgs : EventArgs
{
    internal GattCharacteristicValueChangedEventArgs(byte[] value)
    {
        Value = value;
    }

    public byte[] Value { get; }
}

public sealed class GattCharacteristic
{
    private readonly DeviceStandIn.BluetoothLink _link;
    private readonly Guid _uuid;

    internal GattCharacteristic(DeviceStandIn.BluetoothLink link, Guid uuid)
    {
        _link = link;
        _uuid = uuid;
    }

    public event EventHandler<GattCharacteristicValueChangedEventArgs> CharacteristicValueChanged;

    public Task WriteValueWithResponseAsync(byte[] value)
    {
        _link.Write(_uuid, value);
        return Task.CompletedTask;
    }

    public Task StartNotificationsAsync()
    {
        _link.Notified += Notified;
        return Task.CompletedTask;
    }

    public Task StopNotificationsAsync()
    {
        _link.Notified -= Notified;
        return Task.CompletedTask;
    }

    private void Notified(Guid characteristic, byte[] value)
    {
        if (characteristic == _uuid)
            CharacteristicValueChanged?.Invoke(this, new GattCharacteristicValueChangedEventArgs(value));
    }
}
