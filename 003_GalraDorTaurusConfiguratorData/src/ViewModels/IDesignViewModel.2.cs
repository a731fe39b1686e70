/*
 * Editing surface of the design view: it adds, removes and updates systems, floors and devices,
 * replaces network links, and sets consistency and discovery data. It builds on the read context
 * of IBaseContextViewModel and on the channel and virtual address provider interfaces.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Shared.Services;
using GalraDor.TaurusConfigurator.WPF.View;
using System.Collections.Generic;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    public interface IDesignViewModel : IBaseContextViewModel, IChannelsProvider, IVirtualAddressesProvider
    {
        #region Systems

        SystemViewModel AddSystem();

        void RemoveSystem(SystemViewModel system);

        void UpdateSystem(SystemViewModel system);

        #endregion

        #region Floors

        FloorViewModel AddFloor();

        void RemoveFloor(FloorViewModel floor);

        void UpdateFloor(FloorViewModel floor);

        #endregion

        #region Devices

        /// <summary>
        /// Answers whether a device with this identifier can be added. The reason comes back as a
        /// nullable out value, so test HasValue before reading it.
        /// </summary>
        bool CanAddDevice(Data.DataTypes.Devices.DeviceIdentifier identifier, out DeviceIncompatibilityReason? reason, SystemViewModel system = null);
        /// <summary>
        /// The notifyCollections flag is passed by the caller. UpdateDevices takes the same flag
        /// for a whole batch of devices.
        /// </summary>
        void UpdateDevice(DeviceViewModel device, bool notifyCollections);
        void UpdateDevices(IEnumerable<DeviceViewModel> devices, bool notifyCollections);

        #endregion

        #region NetworkDevices

        /// <summary>
        /// Devices are added either by quantity or singly with a given unique ID; in both cases
        /// system defaults to null.
        /// </summary>
        void AddNetworkDevices(Data.DataTypes.Devices.DeviceIdentifier identifier, int quantity, SystemViewModel system = null);
        void AddNetworkDevice(Data.DataTypes.Devices.DeviceIdentifier identifier, ulong uniqueID, SystemViewModel system = null);

        void UpdateNetworkDevice(NetworkDeviceViewModel device, bool notifyCollections);
        #endregion

        #region ChildDevices

        /// <summary>
        /// Child devices follow the same pattern: add by quantity or singly by unique ID.
        /// </summary>
        void AddChildDevices(Data.DataTypes.Devices.DeviceIdentifier identifier, int quantity, SystemViewModel system = null);
        void AddChildDevice(Data.DataTypes.Devices.DeviceIdentifier identifier, ulong uniqueID, SystemViewModel system = null);

        void UpdateChildDevice(ChildDeviceViewModel device, bool notifyCollections);

        #endregion

        #region NetworkLinks

        void ReplaceNetworkDeviceLinks(IEnumerable<NetworkDeviceLinkViewModel> networkLinks, SystemViewModel system = null);

        #endregion

        #region Consistency

        /// <summary>
        /// Here needProgramming comes first, but in SetNetworkDevicesConsistency it comes second,
        /// so positional arguments differ between the two methods.
        /// </summary>
        void SetCoordinatorConsistency(bool needProgramming, ViewModels.NetworkDevices.CoordinatorViewModel coordinator = null);

        void SetNetworkDevicesConsistency(NetworkDeviceViewModel directParentDevice, bool needProgramming);

        void SetSystemConsistency(SystemViewModel system, bool needDiscovery);

        void SetDiscoveryData(DiscoveryDataViewModel discoveryData);

        #endregion
    }
}
