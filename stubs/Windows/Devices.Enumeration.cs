// Stand-in for the Windows Runtime API (Windows.winmd, not served here): the device watcher of
// Windows.Devices.Enumeration that the dongle discovery starts. It reports the devices of
// DevicesInRange (none), then completes its enumeration; stopping it raises Stopped. Events come
// from a thread-pool thread, as Windows raises them.
using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.Foundation;

namespace Windows.Devices.Enumeration;

public enum DeviceInformationKind
{
    AssociationEndpoint
}

public enum DeviceWatcherStatus
{
    Created,
    Started,
    EnumerationCompleted,
    Stopping,
    Stopped
}

public sealed class DeviceInformation
{
    internal DeviceInformation(string id, string name)
    {
        Id = id;
        Name = name;
    }

    public string Id { get; }

    public string Name { get; private set; }

    public void Update(DeviceInformationUpdate updateInfo)
    {
        if (updateInfo.Name != null)
        {
            Name = updateInfo.Name;
        }
    }

    public static DeviceWatcher CreateWatcher(string aqsFilter, IEnumerable<string> additionalProperties, DeviceInformationKind kind)
    {
        return new DeviceWatcher();
    }
}

public sealed class DeviceInformationUpdate
{
    internal DeviceInformationUpdate(string id, string name)
    {
        Id = id;
        Name = name;
    }

    public string Id { get; }

    internal string Name { get; }
}

public sealed class DeviceWatcher
{
    private readonly object _lock = new object();

    internal DeviceWatcher()
    {
    }

    public DeviceWatcherStatus Status { get; private set; }

    public event TypedEventHandler<DeviceWatcher, DeviceInformation> Added;
    public event TypedEventHandler<DeviceWatcher, DeviceInformationUpdate> Updated;
    public event TypedEventHandler<DeviceWatcher, DeviceInformationUpdate> Removed;
    public event TypedEventHandler<DeviceWatcher, object> EnumerationCompleted;
    public event TypedEventHandler<DeviceWatcher, object> Stopped;

    public void Start()
    {
        Status = DeviceWatcherStatus.Started;
        Task.Run(() =>
        {
            foreach (var device in DevicesInRange.All())
            {
                Added?.Invoke(this, new DeviceInformation(device.DeviceId, device.Name));
            }

            lock (_lock)
            {
                if (Status != DeviceWatcherStatus.Started)
                {
                    return;
                }

                Status = DeviceWatcherStatus.EnumerationCompleted;
            }

            EnumerationCompleted?.Invoke(this, null);
        });
    }

    /// <summary>
    /// A watcher that is not running is left as it is.
    /// </summary>
    public void Stop()
    {
        lock (_lock)
        {
            if (Status != DeviceWatcherStatus.Started && Status != DeviceWatcherStatus.EnumerationCompleted)
            {
                return;
            }

            Status = DeviceWatcherStatus.Stopping;
        }

        Task.Run(() =>
        {
            Status = DeviceWatcherStatus.Stopped;
            Stopped?.Invoke(this, null);
        });
    }
}
