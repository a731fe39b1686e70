// Stand-in for the Windows Runtime API (Windows.winmd, not served here): the GATT services and
// characteristics of Windows.Devices.Bluetooth.GenericAttributeProfile, as the dongle adapter calls
// them. They relay the reads, writes and notifications to the device stand-in.
using System;
using System.Collections.Generic;
using Windows.Devices.Bluetooth;
using Windows.Foundation;
using Windows.Storage.Streams;

namespace Windows.Devices.Bluetooth.GenericAttributeProfile;

public enum GattCommunicationStatus
{
    Success,
    Unreachable,
    ProtocolError,
    AccessDenied
}

public enum GattWriteOption
{
    WriteWithResponse
}

public enum GattClientCharacteristicConfigurationDescriptorValue
{
    None,
    Notify
}

public sealed class GattDeviceServicesResult
{
    internal GattDeviceServicesResult(GattCommunicationStatus status, IReadOnlyList<GattDeviceService> services)
    {
        Status = status;
        Services = services;
    }

    public GattCommunicationStatus Status { get; }

    public IReadOnlyList<GattDeviceService> Services { get; }
}

public sealed class GattCharacteristicsResult
{
    internal GattCharacteristicsResult(GattCommunicationStatus status, IReadOnlyList<GattCharacteristic> characteristics)
    {
        Status = status;
        Characteristics = characteristics;
    }

    public GattCommunicationStatus Status { get; }

    public IReadOnlyList<GattCharacteristic> Characteristics { get; }
}

public sealed class GattReadResult
{
    internal GattReadResult(GattCommunicationStatus status, IBuffer value)
    {
        Status = status;
        Value = value;
    }

    public GattCommunicationStatus Status { get; }

    public IBuffer Value { get; }
}

public sealed class GattValueChangedEventArgs
{
    internal GattValueChangedEventArgs(IBuffer characteristicValue)
    {
        CharacteristicValue = characteristicValue;
    }

    public IBuffer CharacteristicValue { get; }
}

public sealed class GattDeviceService : IDisposable
{
    private readonly DeviceStandIn.BluetoothLink _link;

    internal GattDeviceService(Guid uuid, DeviceStandIn.BluetoothLink link)
    {
        Uuid = uuid;
        _link = link;
    }

    public Guid Uuid { get; }

    /// <summary>
    /// Always succeeds with one new characteristic of the asked UUID and ignores cacheMode; Windows
    /// gives only the characteristics the service has, possibly none.
    /// </summary>
    public IAsyncOperation<GattCharacteristicsResult> GetCharacteristicsForUuidAsync(Guid characteristicUuid, BluetoothCacheMode cacheMode)
    {
        return AsyncOperation.FromResult(new GattCharacteristicsResult(GattCommunicationStatus.Success, new[] { new GattCharacteristic(characteristicUuid, _link) }));
    }

    /// <summary>
    /// Empty here; in Windows, Dispose closes the service and its session.
    /// </summary>
    public void Dispose()
    {
    }
}

public sealed class GattCharacteristic
{
    private readonly DeviceStandIn.BluetoothLink _link;

    internal GattCharacteristic(Guid uuid, DeviceStandIn.BluetoothLink link)
    {
        Uuid = uuid;
        _link = link;
    }

    public Guid Uuid { get; }

    public event TypedEventHandler<GattCharacteristic, GattValueChangedEventArgs> ValueChanged;

    public IAsyncOperation<GattReadResult> ReadValueAsync(BluetoothCacheMode cacheMode)
    {
        return AsyncOperation.FromResult(new GattReadResult(GattCommunicationStatus.Success, new ByteBuffer(_link.Read(Uuid))));
    }

    public IAsyncOperation<GattCommunicationStatus> WriteValueAsync(IBuffer value, GattWriteOption writeOption)
    {
        // writeOption is ignored, and a buffer not of this stub's ByteBuffer type fails the cast,
        // while Windows takes any IBuffer.
        _link.Write(Uuid, ((ByteBuffer)value).Bytes);
        return AsyncOperation.FromResult(GattCommunicationStatus.Success);
    }

    public IAsyncOperation<GattCommunicationStatus> WriteClientCharacteristicConfigurationDescriptorAsync(GattClientCharacteristicConfigurationDescriptorValue clientCharacteristicConfigurationDescriptorValue)
    {
        _link.Notified -= Notified;
        if (clientCharacteristicConfigurationDescriptorValue == GattClientCharacteristicConfigurationDescriptorValue.Notify)
            _link.Notified += Notified;
        return AsyncOperation.FromResult(GattCommunicationStatus.Success);
    }

    private void Notified(Guid characteristic, byte[] value)
    {
        if (characteristic == Uuid)
            ValueChanged?.Invoke(this, new GattValueChangedEventArgs(new ByteBuffer(value)));
    }
}
