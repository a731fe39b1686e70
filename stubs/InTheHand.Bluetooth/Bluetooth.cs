// Stand-in for InTheHand.Bluetooth (package InTheHand.BluetoothLE, not served here): the scan, the
// device and its GATT server, services and characteristics, as the network-device Bluetooth
// adapter calls them. The devices that the scan can find are those of DevicesInRange (none), so a
// scan answers empty and a device is not found by id; opening then fails as the adapter expects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace InTheHand.Bluetooth;

/// <summary>
/// The devices that this stand-in's radio reaches: none, as with no device switched on nearby.
/// </summary>
internal static class DevicesInRange
{
    internal static BluetoothDevice[] All()
    {
        return new BluetoothDevice[0];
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
    internal BluetoothDevice(string id, string name)
    {
        Id = id;
        Name = name;
        Gatt = new RemoteGattServer(this);
    }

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

    /// <summary>
    /// The stand-in holds no GATT server for a device, so connecting fails.
    /// </summary>
    public Task ConnectAsync()
    {
        return Task.FromException(new InvalidOperationException("The device " + _device.Id + " cannot be reached."));
    }

    public Task<GattService> GetPrimaryServiceAsync(BluetoothUuid service)
    {
        return Task.FromResult<GattService>(null);
    }

    public void Disconnect()
    {
        IsConnected = false;
    }
}

public sealed class GattService
{
    internal GattService()
    {
    }

    public Task<GattCharacteristic> GetCharacteristicAsync(BluetoothUuid characteristic)
    {
        return Task.FromResult<GattCharacteristic>(null);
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
    internal GattCharacteristic()
    {
    }

    public event EventHandler<GattCharacteristicValueChangedEventArgs> CharacteristicValueChanged;

    public Task WriteValueWithResponseAsync(byte[] value) => Unreachable();

    public Task StartNotificationsAsync() => Unreachable();

    public Task StopNotificationsAsync() => Task.CompletedTask;

    private static Task Unreachable() => Task.FromException(new InvalidOperationException("No device is reached."));
}
