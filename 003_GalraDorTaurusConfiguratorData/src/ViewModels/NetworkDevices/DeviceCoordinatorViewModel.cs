/*
 * Defines the coordinator device view model and a static helper for the coordinator network. The
 * view model builds its typed properties and status sub-views from a coordinator model in
 * _Initialize. The helper reads address limits through the device subtype and copies virtual
 * addresses between a SystemVirtualAddressMap and a system's network devices and their child
 * devices. It also reads maintenance mode from coordinator properties. GetLoopAddressMap and
 * SetAllVirtualAddresses walk devices the same way, so a map read with one can be written back
 * with the other.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    // Coordinator Device ViewModel -------------------------
    public class CoordinatorViewModel : NetworkDeviceViewModel
    {
        // IMPLEMENTATION

        // Device Properties
        public new CoordinatorPropertiesViewModel Properties
        {
            // Hides the base Properties with a typed view; the getter casts whatever
            // base.Properties holds, so anything other than a CoordinatorPropertiesViewModel there
            // throws InvalidCastException.
            get { return (CoordinatorPropertiesViewModel)base.Properties; }
            protected set { base.Properties = value; }
        }

        // INTERFACE

        // CTORs
        //
        internal CoordinatorViewModel(SystemViewModel system, CoordinatorModel model)
                    : base(system, (NetworkDeviceModel)model)
        {
        }

        internal CoordinatorViewModel(CoordinatorViewModel source)
            : base(source)
        {
        }

        protected override void _Initialize(DeviceModel model)
        {
            global::System.Diagnostics.Debug.Assert(model != null);

            // The model passed in must be a CoordinatorModel or the cast throws; Properties and
            // Status both wrap this same model.
            var coordinatorModel = (CoordinatorModel)model;

            // - Sub-Views
            this.Properties = new CoordinatorPropertiesViewModel(coordinatorModel);
            this.Status = new NetworkDeviceStatusViewModel(coordinatorModel);
        }
    }

    // Coordinator VM Helper -------------------------
    public static class CoordinatorViewModelHelper
    {
        // INTERFACE

        // Getting Min/Max Addresses
        //
        private static DeviceSubtype_NetworkDevice _GetDeviceSubtype(CoordinatorViewModel coordinator)
        {
            // The address limits depend only on the operational subtype read from the
            // coordinator's identifier, not on the properties view model.
            return (DeviceSubtype_NetworkDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(coordinator.Identifier);
        }

        public static ushort GetMinVirtualAddress(this CoordinatorViewModel coordinator)
        {
            return DeviceSubtype_NetworkDevice_Helper.GetMinVirtualAddress(_GetDeviceSubtype(coordinator));
        }

        public static ushort GetMaxVirtualAddress(this CoordinatorViewModel coordinator)
        {
            return DeviceSubtype_NetworkDevice_Helper.GetMaxVirtualAddress(_GetDeviceSubtype(coordinator));
        }

        public static ushort GetInvalidVirtualAddress(this CoordinatorViewModel coordinator)
        {
            return DeviceSubtype_NetworkDevice_Helper.GetInvalidVirtualAddress(_GetDeviceSubtype(coordinator));
        }

        public static void SetAllVirtualAddresses(DataContextViewModel dataContext, SystemViewModel system, SystemVirtualAddressMap virtualAddressMap)
        {
            // Each network device gets its address from the map by expander number and is stored
            // through UpdateNetworkDevice before its child devices are handled, each child's
            // address coming from its expander and device number.
            var networkDevices = dataContext.GetNetworkDevices(system);
            foreach (var networkDevice in networkDevices)
            {
                networkDevice.Properties.VirtualAddress = virtualAddressMap.GetNetworkDeviceAddress(networkDevice.ExpanderNumber.Value);
                dataContext.UpdateNetworkDevice(networkDevice, true, true);

                var childDevices = dataContext.GetChildDevices(networkDevice);
                foreach (var childDevice in childDevices)
                {
                    childDevice.Properties.VirtualAddress = virtualAddressMap.GetChildDeviceAddress(childDevice.ExpanderNumber.Value, childDevice.DeviceNumber.Value);
                    dataContext.UpdateChildDevice(childDevice, true, true);
                }
            }
        }

        public static SystemVirtualAddressMap GetLoopAddressMap(DataContextViewModel dataContext, SystemViewModel system)
        {
            global::System.Diagnostics.Debug.Assert(dataContext != null);
            global::System.Diagnostics.Debug.Assert(system != null);

            var result = new SystemVirtualAddressMap();

            // Reads the current addresses into a fresh map with the same keys
            // SetAllVirtualAddresses uses, parent first, then its children.
            var networkDevices = dataContext.GetNetworkDevices(system);
            foreach (var networkDevice in networkDevices)
            {
                result.SetNetworkDeviceAddress(networkDevice.ExpanderNumber.Value, networkDevice.VirtualAddress);

                var childDevices = dataContext.GetChildDevices(networkDevice);
                foreach (var childDevice in childDevices)
                {
                    result.SetChildDeviceAddress(childDevice.ExpanderNumber.Value, childDevice.DeviceNumber.Value, childDevice.VirtualAddress);
                }
            }

            return result;
        }

        public static bool IsMaintenanceModeActive(this CoordinatorViewModel coordinator)
        {
            global::System.Diagnostics.Debug.Assert(coordinator != null);

            // Only BridgeMCUCoordinatorPropertiesViewModel carries a maintenance flag; other
            // coordinators report false.
            var deviceProperties = coordinator.Properties as BridgeMCUCoordinatorPropertiesViewModel;
            if (deviceProperties != null)
                return deviceProperties.MaintenanceModeActive;

            return false;
        }

        public static bool IsMaintenanceModeInactive(this CoordinatorViewModel coordinator)
        {
            global::System.Diagnostics.Debug.Assert(coordinator != null);

            // Other coordinators also get false here, so for them both this and
            // IsMaintenanceModeActive are false; this method is not simply the negation of the
            // other.
            var deviceProperties = coordinator.Properties as BridgeMCUCoordinatorPropertiesViewModel;
            if (deviceProperties != null)
                return !deviceProperties.MaintenanceModeActive;

            return false;
        }
    }
}
