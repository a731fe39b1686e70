// Stand-in for the Windows Runtime API (Windows.winmd, not served here): the advertisement watcher
// of Windows.Devices.Bluetooth.Advertisement. It hears the devices of DevicesInRange (none);
// stopping it raises Stopped with no error. Events come from a thread-pool thread.
using System.Threading.Tasks;
using Windows.Foundation;

namespace Windows.Devices.Bluetooth.Advertisement;

public enum BluetoothLEScanningMode
{
    Active
}

public sealed class BluetoothLEAdvertisement
{
    internal BluetoothLEAdvertisement(string localName)
    {
        LocalName = localName;
    }

    public string LocalName { get; }
}

public sealed class BluetoothLEAdvertisementReceivedEventArgs
{
    internal BluetoothLEAdvertisementReceivedEventArgs(BluetoothLEAdvertisement advertisement, ulong bluetoothAddress)
    {
        Advertisement = advertisement;
        BluetoothAddress = bluetoothAddress;
    }

    public BluetoothLEAdvertisement Advertisement { get; }

    public ulong BluetoothAddress { get; }
}

public sealed class BluetoothLEAdvertisementWatcherStoppedEventArgs
{
    internal BluetoothLEAdvertisementWatcherStoppedEventArgs(BluetoothError error)
    {
        Error = error;
    }

    public BluetoothError Error { get; }
}

public sealed class BluetoothLEAdvertisementWatcher
{
    /// <summary>
    /// Start ignores this setting here; in Windows it chooses active or passive scanning.
    /// </summary>
    public BluetoothLEScanningMode ScanningMode { get; set; }

    public event TypedEventHandler<BluetoothLEAdvertisementWatcher, BluetoothLEAdvertisementReceivedEventArgs> Received;
    public event TypedEventHandler<BluetoothLEAdvertisementWatcher, BluetoothLEAdvertisementWatcherStoppedEventArgs> Stopped;

    /// <summary>
    /// Each device in range is reported once, while Windows keeps reporting advertisements until
    /// the watcher stops.
    /// </summary>
    public void Start()
    {
        Task.Run(() =>
        {
            foreach (var device in DevicesInRange.All())
            {
                Received?.Invoke(this, new BluetoothLEAdvertisementReceivedEventArgs(new BluetoothLEAdvertisement(device.Name), device.BluetoothAddress));
            }
        });
    }

    public void Stop()
    {
        Task.Run(() => Stopped?.Invoke(this, new BluetoothLEAdvertisementWatcherStoppedEventArgs(BluetoothError.Success)));
    }
}
