/*
 * Helpers for coordinator virtual addresses. The three extension methods take address limits from
 * the device subtype decoded from the coordinator's Identifier, not from its model.
 * GetLoopAddressMap records the current address of every network device in a system and each of
 * its child devices. SetAllVirtualAddresses writes such a map back, so taking a map and applying
 * it later restores the saved addresses.
 */
using System;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    public static class CoordinatorViewModelHelper
    {
        static DeviceSubtype_NetworkDevice _GetDeviceSubtype(CoordinatorViewModel coordinator)
        {
            // Turns the operational subtype of the coordinator's Identifier into the
            // network-device subtype that the limit lookups below take.
            return (DeviceSubtype_NetworkDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(coordinator.Identifier);
        }

        public static UInt16 GetMinVirtualAddress(this CoordinatorViewModel coordinator)
        {
            return DeviceSubtype_NetworkDevice_Helper.GetMinVirtualAddress(_GetDeviceSubtype(coordinator));
        }

        public static UInt16 GetMaxVirtualAddress(this CoordinatorViewModel coordinator)
        {
            return DeviceSubtype_NetworkDevice_Helper.GetMaxVirtualAddress(_GetDeviceSubtype(coordinator));
        }

        public static UInt16 GetInvalidVirtualAddress(this CoordinatorViewModel coordinator)
        {
            return DeviceSubtype_NetworkDevice_Helper.GetInvalidVirtualAddress(_GetDeviceSubtype(coordinator));
        }

        /// <summary>
        /// Each network device needs an ExpanderNumber and each child a DeviceNumber, because
        /// .Value on an empty Nullable throws InvalidOperationException. Every update passes
        /// dontSave true.
        /// </summary>
        public static void SetAllVirtualAddresses(DataContextViewModel dataContext, SystemViewModel system, SystemVirtualAddressMap virtualAddressMap)
        {
            var networkDevices = dataContext.GetNetworkDevices(system);
            foreach (NetworkDeviceViewModel networkDevice in networkDevices)
            {
                networkDevice.VirtualAddress = virtualAddressMap.GetNetworkDeviceAddress(networkDevice.ExpanderNumber.Value);
                // The network device is updated before its children are read, so its new address
                // is in place first.
                dataContext.UpdateNetworkDevice(networkDevice, dontSave: true, raiseDeviceUpdateMessage: true);

                var childDevices = dataContext.GetChildDevices(networkDevice);
                foreach (ChildDeviceViewModel childDevice in childDevices)
                {
                    childDevice.VirtualAddress = virtualAddressMap.GetChildDeviceAddress(childDevice.ExpanderNumber.Value, childDevice.DeviceNumber.Value);
                    dataContext.UpdateChildDevice(childDevice, dontSave: true, raiseDeviceUpdateMessage: true);
                }
            }
        }

        /// <summary>
        /// Network devices are keyed by expander number, and children by the pair of expander and
        /// device number, the same keys SetAllVirtualAddresses reads. For example, expander 3
        /// device 5 is stored with SetChildDeviceAddress(3, 5, address) and read back with
        /// GetChildDeviceAddress(3, 5).
        /// </summary>
        public static SystemVirtualAddressMap GetLoopAddressMap(DataContextViewModel dataContext, SystemViewModel system)
        {
            Debug.Assert(dataContext != null);
            Debug.Assert(system != null);

            var ret = new SystemVirtualAddressMap();
            var networkDevices = dataContext.GetNetworkDevices(system);
            foreach (NetworkDeviceViewModel networkDevice in networkDevices)
            {
                ret.SetNetworkDeviceAddress(networkDevice.ExpanderNumber.Value, networkDevice.VirtualAddress);

                var childDevices = dataContext.GetChildDevices(networkDevice);
                foreach (ChildDeviceViewModel childDevice in childDevices)
                {
                    ret.SetChildDeviceAddress(childDevice.ExpanderNumber.Value, childDevice.DeviceNumber.Value, childDevice.VirtualAddress);
                }
            }

            return ret;
        }
    }
}
