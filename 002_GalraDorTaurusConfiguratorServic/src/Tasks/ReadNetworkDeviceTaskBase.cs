using GalraDor.TaurusConfigurator.Data;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GetText;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace GalraDor.TaurusConfigurator.Services.Tasks
{
    public abstract class ReadNetworkDeviceTaskBase : BackgroundTaskBase
    {
        /// <summary>
        /// INITIALIZATION
        /// </summary>
        /// <param name="communicationChannel">The communication channel</param>
        protected ReadNetworkDeviceTaskBase(
            Channel communicationChannel, IApplicationParameters applicationParams)
            : base(communicationChannel, applicationParams, ConnectionMode.FailOnMissingConnection)
        {
        }

        protected SystemViewModel ReadUpdateSystemTables(SiteViewModel site, out SystemViewModel sourceSystem)
        {
            var stopwatch = new Stopwatch();
            StartAndTimestamp(nameof(ReadUpdateSystemTables), stopwatch);
            SystemViewModel system = null;
            SystemViewModel tempSourceSystem = null;

            Debug.Assert(site != null);
            var rowData = CommunicationChannel.ReadTableRow(TableID.TBL_BASE_SYSTEM, 0 /* always first row */);
            var systemCode = SystemModelHelper.GetSystemCode(rowData);
            var lastModifications = CommunicationChannel.TryReadLastModificationData();

            var systemsWithCode =
                from s in _dataContext.Systems
                where s.SystemCode == systemCode
                select s;

            // Check if there is already a system with same code
            var alreadyExists = systemsWithCode.Count() > 0;

            CloseCommunicationChannel(true);

            PlatformServices.Dispatcher.InvokeOnUI(() =>
            {
                if (alreadyExists)
                {
                    var answer = _dialogService.AskQuestion(
                        GettextHelper.Catalog.GetString("System {0} already exists. Do you want to overwrite it?", systemCode),
                        "", DialogButtons.YesNo, DialogImage.Question);
                    if (answer)
                    {
                        // Ask which system to overwrite
                        if (systemsWithCode.Count() > 1)
                            system = _dialogService.ShowSelectSystemDialog(systemsWithCode, GettextHelper.Catalog.GetString("Select system to replace"));
                        else
                            system = systemsWithCode.First();
                    }
                    else
                    {
                        // Create new system
                        system = _dataContext.CreateSystem(site, beginEdit: true);

                        // Don't overwrite system
                        if (systemsWithCode.Count() > 1)
                            tempSourceSystem = _dialogService.ShowSelectSystemDialog(systemsWithCode, GettextHelper.Catalog.GetString("Select system to copy positions from"));
                        else
                            tempSourceSystem = systemsWithCode.First();
                    }
                }
                else
                    system = _dataContext.CreateSystem(site, beginEdit: true);

                if (system != null)
                {
                    // Replacing
                    system.Model.SetData(rowData);

                    if (lastModifications != null)
                        system.LastChecksum = lastModifications.ConfigurationChecksum;

                    _dataContext.UpdateSystem(system, endEdit: true);
                }
            });

            ReopenCommunicationChannel();

            sourceSystem = tempSourceSystem;

            StopAndTimestamp(nameof(ReadUpdateSystemTables), stopwatch);
            return system;
        }

        protected void ReadUpdateVirtualAddressTable(SystemViewModel system)
        {
            var stopwatch = new Stopwatch();
            StartAndTimestamp(nameof(ReadUpdateVirtualAddressTable), stopwatch);

            Debug.Assert(system != null);

            var loopAddressMap = new SystemVirtualAddressMap();

            var tableCapacity = TableHelper.GetCapacity(TableID.TBL_SYS_NWDATA_LIST);
            for (ushort rowIndex = 0; rowIndex < tableCapacity; rowIndex++)
            {
                var rowData = CommunicationChannel.ReadTableRow(TableID.TBL_SYS_NWDATA_LIST, rowIndex);
                loopAddressMap.SetTableRow(rowIndex, rowData);
            }

#if DEBUG
            loopAddressMap.DEBUG_TraceTable(false);
#endif

            PlatformServices.Dispatcher.InvokeOnUI(() =>
                CoordinatorViewModelHelper.SetAllVirtualAddresses(_dataContext, system, loopAddressMap));

            StopAndTimestamp(nameof(ReadUpdateVirtualAddressTable), stopwatch);
        }

        protected void ReadUpdateNetworkDevicesTables(SystemViewModel system, SystemViewModel sourceSystem)
        {
            var stopwatch = new Stopwatch();
            StartAndTimestamp(nameof(ReadUpdateNetworkDevicesTables), stopwatch);

            Debug.Assert(system != null);

            var newNetworkDevices = new List<NetworkDeviceViewModel>();
            if (sourceSystem == null)
                sourceSystem = system;

            var existingDevices = _dataContext.GetNetworkDevices(sourceSystem).ToArray();

            var indexData = CommunicationChannel.ReadTableRow(TableID.TBL_DEVICE_INDEX, 0 /* always first row for coordinator */);
            var detailsData = CommunicationChannel.ReadTableRow(TableID.TBL_DEVICE_DETAILS, 0 /* always first row for coordinator */);
            var currentDeviceModel = NetworkDeviceModelHelper.CreateInstance(0 /* always first row for coordinator */, indexData, detailsData);
            if (currentDeviceModel == null) throw new InvalidOperationException(GettextHelper.Catalog.GetString("Invalid network device"));

            // Coordinator means expander number 1
            if (currentDeviceModel.ExpanderNumber == 1)
            {
                var deviceModelsList = new List<NetworkDeviceModel>() { currentDeviceModel };

                // Iterate through all device IDs
                for (ushort deviceIndex = 1 /* device 0 is skipped because it's been read in test */; deviceIndex < 16; deviceIndex++)
                {
                    indexData = CommunicationChannel.ReadTableRow(TableID.TBL_DEVICE_INDEX, deviceIndex);
                    detailsData = CommunicationChannel.ReadTableRow(TableID.TBL_DEVICE_DETAILS, deviceIndex);

                    var deviceModel = NetworkDeviceModelHelper.CreateInstance(deviceIndex, indexData, detailsData);
                    if (deviceModel != null)
                        deviceModelsList.Add(deviceModel);
                }

                // All network devices
                PlatformServices.Dispatcher.InvokeOnUI(() =>
                {
                    // Delete existing children
                    _dataContext.ClearNetworkDevices(system);

                    foreach (var deviceModel in deviceModelsList)
                    {
                        var device = _dataContext.CreateNetworkDevice(system, deviceModel.Identifier, beginEdit: true);
                        newNetworkDevices.Add(device);

                        var newIndexData = deviceModel.GetIndexData();
                        var newDetailsData = deviceModel.GetDetailsData();

                        device.SetData(newIndexData, newDetailsData);

                        // Check if there is an existing device and copy graphic properties
                        var existingDevice = existingDevices.Where(d => d.Identifier == device.Identifier && d.ExpanderNumber == device.ExpanderNumber);
                        if (existingDevice.Count() > 0)
                        {
                            var d = existingDevice.First();
                            device.FloorID = d.FloorID;
                            device.OffsetX = d.OffsetX;
                            device.OffsetY = d.OffsetY;
                            device.Comment = d.Comment;
                        }

                        _dataContext.UpdateNetworkDevice(device, beginEdit: true, endEdit: true);
                    }

                    // Since we are testing a whole new system, remove existing links
                    var links = NetworkDeviceLinkViewModelHelper.GetNetworkLinksFromRoutingTables(newNetworkDevices);
                    _dataContext.ReplaceNetworkDeviceLinks(system, links);
                });
            }
            else // Single expander
            {
                // Can't test a child expander if the coordinator is not connected
                var device = _dataContext.GetNetworkDevices(system).FirstOrDefault(d => d.ExpanderNumber == currentDeviceModel.ExpanderNumber.Value);
                if (device == null) throw new InvalidOperationException(GettextHelper.Catalog.GetString("Network device doesn't exists in current system"));

                newNetworkDevices.Add(device);

                PlatformServices.Dispatcher.InvokeOnUI(() =>
                 {
                     var newIndexData = currentDeviceModel.GetIndexData();
                     var newDetailsData = currentDeviceModel.GetDetailsData();

                     device.SetData(newIndexData, newDetailsData);

                     // Check if there is an existing device and copy graphic properties
                     var existingDevice = existingDevices.Where(d => d.Identifier == device.Identifier && d.ExpanderNumber == device.ExpanderNumber);
                     if (existingDevice.Count() > 0)
                     {
                         var d = existingDevice.First();
                         device.FloorID = d.FloorID;
                         device.OffsetX = d.OffsetX;
                         device.OffsetY = d.OffsetY;
                         device.Comment = d.Comment;
                     }

                     _dataContext.UpdateNetworkDevice(device, beginEdit: true, endEdit: true);

                     var links = NetworkDeviceLinkViewModelHelper.GetNetworkLinksFromRoutingTables(newNetworkDevices);
                     _dataContext.ReplaceNetworkDeviceLinks(system, links);
                 });
            }

            StopAndTimestamp(nameof(ReadUpdateNetworkDevicesTables), stopwatch);
        }

        protected ChildDevicesData ReadChildDevicesTables(NetworkDeviceViewModel networkDevice)
        {
            var stopwatch = new Stopwatch();
            StartAndTimestamp(nameof(ReadChildDevicesTables), stopwatch);

            Debug.Assert(networkDevice != null);

            var devicesData = new ChildDevicesData();
            var expanderNumber = networkDevice.ExpanderNumber.Value;

            var childDeviceIndexTable = TableHelper.GetChildDeviceIndexTableID(expanderNumber);
            var childDeviceDetailTable = TableHelper.GetChildDeviceDetailsTableID(expanderNumber);

            // Iterate through all device IDs
            for (ushort deviceIndex = 0; deviceIndex < 32; deviceIndex++)
            {
                var indexData = CommunicationChannel.ReadTableRow(childDeviceIndexTable, deviceIndex);
                var detailsData = CommunicationChannel.ReadTableRow(childDeviceDetailTable, deviceIndex);

                var deviceModel = ChildDeviceModelHelper.CreateInstance(expanderNumber, deviceIndex, indexData, detailsData);
                if (deviceModel != null)
                    devicesData.Models.Add(deviceModel);

                // Read link index
                var linkIndex = ChildDeviceModelHelper.GetLinkIndex(detailsData);
                devicesData.LinkIndexes[deviceIndex] = linkIndex;
            }

            StopAndTimestamp(nameof(ReadChildDevicesTables), stopwatch);
            return devicesData;
        }

        protected void UpdateChildDevices(NetworkDeviceViewModel networkDevice, NetworkDeviceViewModel sourceNetworkDevice, ChildDevicesData devicesData)
        {
            var stopwatch = new Stopwatch();
            StartAndTimestamp(nameof(UpdateChildDevices), stopwatch);

            PlatformServices.Dispatcher.InvokeOnUI(() =>
            {
                // Get existing children
                var existingDevices = _dataContext.GetChildDevices(sourceNetworkDevice).ToArray();

                // Delete existing children
                _dataContext.ClearChildDevices(networkDevice);

                foreach (var deviceModel in devicesData.Models)
                {
                    var device = _dataContext.CreateChildDevice(networkDevice.System, deviceModel.Identifier);

                    var newIndexData = deviceModel.GetIndexData();
                    var newDetailsData = deviceModel.GetDetailsData();

                    device.SetData(newIndexData, newDetailsData);

                    device.NetworkDeviceID = networkDevice.NetworkDeviceID;
                    device.ExpanderNumber = deviceModel.ExpanderNumber;
                    device.DeviceNumber = deviceModel.DeviceNumber;

                    // Check if there is an existing device and copy graphic properties
                    var existingDevice = existingDevices.Where(d => d.Identifier == device.Identifier && d.ExpanderNumber == device.ExpanderNumber && d.DeviceNumber == device.DeviceNumber);
                    if (existingDevice.Count() > 0)
                    {
                        var d = existingDevice.First();
                        device.FloorID = d.FloorID;
                        device.OffsetX = d.OffsetX;
                        device.OffsetY = d.OffsetY;
                        device.Comment = d.Comment;
                    }

                    _dataContext.UpdateChildDevice(device, beginEdit: true, endEdit: true);
                }

                _dataContext.ReplaceNetworkDeviceLinkIndexes(networkDevice, devicesData.LinkIndexes);
            });

            StopAndTimestamp(nameof(UpdateChildDevices), stopwatch);
        }

        protected class ChildDevicesData
        {
            public List<ChildDeviceModel> Models { get; private set; }

            public byte[] LinkIndexes { get; private set; }

            public ChildDevicesData()
            {
                Models = new List<ChildDeviceModel>();
                LinkIndexes = new byte[32];
            }
        }
    }
}
