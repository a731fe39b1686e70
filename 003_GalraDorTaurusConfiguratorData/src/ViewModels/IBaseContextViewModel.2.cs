/*
 * Shared view-model context: read-only notifiable collections of systems, floors, network devices,
 * child devices, all devices and links, with a current system, floor and device that callers may
 * set. Lookup and count methods mostly take an optional SystemViewModel that defaults to null. One
 * event and one command concern showing the network map for a device.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using System;
using System.Collections.Generic;

using GalaSoft.MvvmLight.CommandWpf;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    /// <summary>
    /// Reports property changes through INotifyPropertyChanged, so bound views can follow changes
    /// to the current selections.
    /// </summary>
    public interface IBaseContextViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        #region Public properties

        bool NotificationsEnabled
        { get; }

        SiteViewModel CurrentSite
        { get; }

        ReadOnlyNotifiableCollection<SystemViewModel> Systems
        { get; }
        SystemViewModel CurrentSystem
        { get; set; }

        ReadOnlyNotifiableCollection<FloorViewModel> Floors
        { get; }
        FloorViewModel CurrentFloor
        { get; set; }

        ReadOnlyNotifiableCollection<NetworkDeviceViewModel> NetworkDevices
        { get; }

        ReadOnlyNotifiableCollection<ChildDeviceViewModel> ChildDevices
        { get; }

        ReadOnlyNotifiableCollection<DeviceViewModel> Devices
        { get; }
        DeviceViewModel CurrentDevice
        { get; set; }

        ReadOnlyNotifiableCollection<NetworkDeviceLinkViewModel> NetworkLinks
        { get; }

        #endregion

        #region Events

        /// <summary>
        /// Both this event and the ShowNetworkMap command below carry a NetworkDeviceViewModel.
        /// </summary>
        event EventHandler<NetworkDeviceViewModel> RequestShowNetworkMap;

        #endregion

        #region Commands

        RelayCommand<NetworkDeviceViewModel> ShowNetworkMap
        { get; }

        #endregion

        #region Public methods

        SiteViewModel GetSite(int systemID);
        SystemViewModel GetSystem(int systemID);

        /// <summary>
        /// Each system parameter defaults to null, so a call with no argument passes null.
        /// </summary>
        int GetDevicesCount(SystemViewModel system = null);
        int GetNetworkDevicesCount(SystemViewModel system = null);
        int GetExpandersCount(SystemViewModel system = null);
        int GetChildDevicesCount(SystemViewModel system = null);
        /// <summary>
        /// A bare null argument is ambiguous between this overload and the SystemViewModel one and
        /// will not compile, so call it with no argument or cast. The same holds for
        /// GetChildDevices. GetCoordinator(null) is not ambiguous, because null cannot convert to
        /// int.
        /// </summary>
        int GetChildDevicesCount(NetworkDeviceViewModel networkDevice);

        IEnumerable<DeviceViewModel> GetDevices(SystemViewModel system = null);
        ViewModels.NetworkDevices.CoordinatorViewModel GetCoordinator(int systemID);
        ViewModels.NetworkDevices.CoordinatorViewModel GetCoordinator(SystemViewModel system = null);

        NetworkDeviceViewModel GetNetworkDevice(int networkDeviceID);
        IEnumerable<NetworkDeviceViewModel> GetNetworkDevices(SystemViewModel system = null);

        /// <summary>
        /// The network device ID is nullable, while the child device ID is always given.
        /// </summary>
        ChildDeviceViewModel GetChildDevice(int? networkDeviceID, int childDeviceID);
        IEnumerable<ChildDeviceViewModel> GetChildDevices(SystemViewModel system = null);
        IEnumerable<ChildDeviceViewModel> GetChildDevices(NetworkDeviceViewModel networkDevice);

        IEnumerable<ViewModels.RemoteDeviceLinkViewModel> GetOtherFloorDevices(DeviceViewModel device);
        bool HasOtherFloorDevices(DeviceViewModel device);
        /// <summary>
        /// Checks the device's virtual address, optionally against a given system.
        /// </summary>
        bool IsValidDeviceVirtualAddress(DeviceViewModel device, SystemViewModel system = null);

        bool HasDiscoveryData(SystemViewModel system);
        DiscoveryDataViewModel GetDiscoveryData(SystemViewModel system);

        #endregion
    }
}
