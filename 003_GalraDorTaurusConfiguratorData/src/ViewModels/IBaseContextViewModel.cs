/*
 * Exposes the read side of the application state to views. It holds the current site, that site's
 * systems and floors, and for the current system its network devices, child devices, all devices
 * and network links, each as a read-only notifiable collection. Current system, floor and device
 * are settable, and because the contract extends INotifyPropertyChanged, bound views can follow
 * selection changes. Most count and lookup methods take an optional system argument that defaults
 * to null. The network map is asked for through the ShowNetworkMap command and announced through
 * the RequestShowNetworkMap event, both carrying a network device.
 */
using GalaSoft.MvvmLight.CommandWpf;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    /// <summary>
    /// Contract for context view model.
    /// Context contains all available data describing the application state.
    /// </summary>
    public interface IBaseContextViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// If true, notify user via message box for save/discard changes operations.
        /// </summary>
        bool NotificationsEnabled { get; }

        /// <summary>
        /// Current site.
        /// </summary>
        SiteViewModel CurrentSite { get; }

        /// <summary>
        /// All systems within current site.
        /// </summary>
        DataTypes.ReadOnlyNotifiableCollection<SystemViewModel> Systems { get; }

        /// <summary>
        /// Current system.
        /// </summary>
        SystemViewModel CurrentSystem { get; set; }

        /// <summary>
        /// All floors within current site.
        /// </summary>
        DataTypes.ReadOnlyNotifiableCollection<FloorViewModel> Floors { get; }

        /// <summary>
        /// Current floor.
        /// </summary>
        FloorViewModel CurrentFloor { get; set; }

        /// <summary>
        /// All network devices in current system.
        /// </summary>
        DataTypes.ReadOnlyNotifiableCollection<NetworkDeviceViewModel> NetworkDevices { get; }

        /// <summary>
        /// All child devices in current system.
        /// </summary>
        DataTypes.ReadOnlyNotifiableCollection<ChildDeviceViewModel> ChildDevices { get; }

        /// <summary>
        /// All devices in current system.
        /// </summary>
        DataTypes.ReadOnlyNotifiableCollection<DeviceViewModel> Devices { get; }

        /// <summary>
        /// Current device.
        /// </summary>
        DeviceViewModel CurrentDevice { get; set; }

        /// <summary>
        /// All network links in current system.
        /// </summary>
        DataTypes.ReadOnlyNotifiableCollection<NetworkDeviceLinkViewModel> NetworkLinks { get; }

        /// <summary>
        /// Event fired by view model when a network map view needs to be shown.
        /// </summary>
        event System.EventHandler<NetworkDeviceViewModel> RequestShowNetworkMap;

        /// <summary>
        /// Request to show network map view model.
        /// </summary>
        RelayCommand<NetworkDeviceViewModel> ShowNetworkMap { get; }

        /// <summary>
        /// Number of all devices installed in system.
        /// </summary>
        int GetDevicesCount(SystemViewModel system = null);

        /// <summary>
        /// Number of network devices installed in system (i.e. coordinator + expanders).
        /// </summary>
        int GetNetworkDevicesCount(SystemViewModel system = null);

        /// <summary>
        /// Number of expanders installed in system.
        /// </summary>
        int GetExpandersCount(SystemViewModel system = null);

        /// <summary>
        /// Number of child devices installed in system (i.e. child devices of all expanders).
        /// </summary>
        int GetChildDevicesCount(SystemViewModel system = null);
        /// <summary>
        /// This overload counts only the child devices under one network device, while the other
        /// overload counts across a system.
        /// </summary>
        int GetChildDevicesCount(NetworkDeviceViewModel networkDevice);

        /// <summary>
        /// All devices installed in system.
        /// </summary>
        System.Collections.Generic.IEnumerable<DeviceViewModel> GetDevices(SystemViewModel system = null);

        /// <summary>
        /// Coordinator device.
        /// </summary>
        NetworkDevices.CoordinatorViewModel GetCoordinator(SystemViewModel system = null);
        /// <summary>
        /// Looks up a network device by integer ID and takes no system argument, unlike the
        /// enumerations around it.
        /// </summary>
        NetworkDeviceViewModel GetNetworkDevice(int networkDeviceID);

        /// <summary>
        /// All network devices installed in system.
        /// </summary>
        System.Collections.Generic.IEnumerable<NetworkDeviceViewModel> GetNetworkDevices(SystemViewModel system = null);

        /// <summary>
        /// A specific child device.
        /// </summary>
        ChildDeviceViewModel GetChildDevice(int networkDeviceID, int childDeviceID);

        /// <summary>
        /// All child devices installed in system.
        /// </summary>
        System.Collections.Generic.IEnumerable<ChildDeviceViewModel> GetChildDevices(SystemViewModel system = null);
        /// <summary>
        /// This overload lists the child devices of one network device instead of a whole system.
        /// </summary>
        System.Collections.Generic.IEnumerable<ChildDeviceViewModel> GetChildDevices(NetworkDeviceViewModel networkDevice);

        /// <summary>
        /// All devices in other floors linked with provided device.
        /// </summary>
        System.Collections.Generic.IEnumerable<RemoteDeviceLinkViewModel> GetOtherFloorDevices(DeviceViewModel device);

        /// <summary>
        /// True if the device is linked to devices in other floors, false otherwise.
        /// </summary>
        bool HasOtherFloorDevices(DeviceViewModel device);

        /// <summary>
        /// Check if device virtual address does not conflict with other installed devices.
        /// </summary>
        bool IsValidDeviceVirtualAddress(DeviceViewModel device, SystemViewModel system = null);

        /// <summary>
        /// Takes a required system, unlike the count and lookup methods. Pair it with
        /// GetDiscoveryData to check before reading.
        /// </summary>
        bool HasDiscoveryData(SystemViewModel system);

        /// <summary>
        /// Returns the discovery data view model for the given system, the view-side counterpart of
        /// IModelPersistenceService.GetDiscoveryData.
        /// </summary>
        DiscoveryDataViewModel GetDiscoveryData(SystemViewModel system);
    }
}
