/*
 * Adds the editing side to the base context. Systems and floors are added, removed and updated.
 * Devices are added in bulk by quantity or singly by unique ID, and network links are replaced as
 * a whole set. The consistency setters mark the coordinator, network devices or a system as
 * needing programming or discovery.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using System.Collections.Generic;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    /// <summary>
    /// Contract for design's context view model.
    /// Context contains all available data describing the application state.
    /// In addition, it exposes methods to allow manipulating the model data.
    /// </summary>
    public interface IDesignViewModel : IBaseContextViewModel, System.ComponentModel.INotifyPropertyChanged
    {
        SystemViewModel AddSystem();
        void RemoveSystem(SystemViewModel system);
        void UpdateSystem(SystemViewModel system);

        /// <summary>
        /// notifyCollections lets the caller choose whether collection notifications are raised for
        /// this update.
        /// </summary>
        void UpdateDevice(DeviceViewModel device, bool notifyCollections);
        void UpdateDevices(IEnumerable<DeviceViewModel> devices, bool notifyCollections);

        FloorViewModel AddFloor();
        void RemoveFloor(FloorViewModel floor);
        void UpdateFloor(FloorViewModel floor);

        /* NetworkDevice viewmodel & model management methods */

        void AddNetworkDevices(DeviceIdentifier identifier, int quantity, SystemViewModel system = null);

        /// <summary>
        /// The single-device variant takes a ulong unique ID where AddNetworkDevices takes a count,
        /// so it fits a device whose identity is already known.
        /// </summary>
        void AddNetworkDevice(DeviceIdentifier identifier, ulong uniqueID, SystemViewModel system = null);

        void UpdateNetworkDevice(NetworkDeviceViewModel device, bool notifyCollections);

        /* ChildDevice viewmodel & model management methods */

        void AddChildDevices(DeviceIdentifier identifier, int quantity, SystemViewModel system = null);

        void AddChildDevice(DeviceIdentifier identifier, ulong uniqueID, SystemViewModel system = null);

        void UpdateChildDevice(ChildDeviceViewModel device, bool notifyCollections);

        /* NetworkDevice link management */

        void ReplaceNetworkDeviceLinks(IEnumerable<NetworkDeviceLinkViewModel> networkLinks, SystemViewModel system = null);
    
        /// <summary>
        /// The coordinator argument is optional and defaults to null, unlike
        /// SetNetworkDevicesConsistency, whose parent device comes first and is required.
        /// </summary>
        void SetCoordinatorConsistency(bool needProgramming, NetworkDevices.CoordinatorViewModel coordinator = null);

        void SetNetworkDevicesConsistency(NetworkDeviceViewModel directParentDevice, bool needProgramming);

        void SetSystemConsistency(SystemViewModel system, bool needDiscovery);

        void SetDiscoveryData(DiscoveryDataViewModel discoveryData);
    }
}
