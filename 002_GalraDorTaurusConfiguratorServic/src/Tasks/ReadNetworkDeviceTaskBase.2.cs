/*
 * Reads a connected panel's configuration tables over the communication channel and merges them
 * into the local data context. Channel reads run outside the UI dispatcher, while every dialog and
 * every change to the data context runs in a callback passed to
 * PlatformServices.Dispatcher.InvokeOnUI. The system record is resolved first, either an existing
 * one or a new one, and then drives the address and device updates. Child devices are read for one
 * network device into a ChildDevicesData holder and then stored by a separate call. When records
 * are rebuilt, floor, offsets and comment are copied from a matching stored device, which may
 * belong to a source system the user chose.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using GetText;

namespace GalraDor.TaurusConfigurator.Services.Tasks
{
    /// <summary>
    /// Base class used for all the read network device tasks
    /// </summary>
    /// <seealso cref="GalraDor.TaurusConfigurator.Services.Tasks.BackgroundTaskBase" />
    public abstract class ReadNetworkDeviceTaskBase : BackgroundTaskBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReadNetworkDeviceTaskBase"/> class.
        /// </summary>
        /// <param name="communicationChannel">The communication channel.</param>
        /// <param name="applicationParams">The application parameters.</param>
        protected ReadNetworkDeviceTaskBase(Channel communicationChannel, IApplicationParameters applicationParams)
          : base(communicationChannel, applicationParams, ConnectionMode.FailOnMissingConnection, null, null)
        {
        }

        /// <summary>
        /// Reads the system tables.
        /// </summary>
        /// <param name="site">The site.</param>
        /// <param name="sourceSystem">Outputs the source system (if user requested to copy from another system)</param>
        /// <returns></returns>
        protected SystemViewModel ReadUpdateSystemTables(SiteViewModel site, out SystemViewModel sourceSystem)
        {
            // Each method times itself between StartAndTimestamp and StopAndTimestamp, using the
            // method name as the label for both calls.
            var sw = new Stopwatch();
            StartAndTimestamp("ReadUpdateSystemTables", sw);

            // These locals are assigned inside the UI lambda. An out parameter cannot be used
            // inside a lambda, so tempSourceSystem holds the source system until it is copied to
            // sourceSystem at the end.
            SystemViewModel system = null;
            SystemViewModel tempSourceSystem = null;

            Debug.Assert(site != null);

            // Read system table
            var systemRowData = this.CommunicationChannel.ReadTableRow(TableID.System);
            // The system code is the key used to look for systems already stored in the data
            // context.
            var systemCode = SystemModelHelper.GetSystemCode(systemRowData);
            // The result may be null; the checksum is only copied when modification data was
            // returned.
            var lastModifications = this.CommunicationChannel.TryReadLastModificationData();

            // Look if system already exists
            var existingSystems = this._dataContext.Systems.Where(s => s.SystemCode == systemCode);
            // Where is lazy, so each Count() and First() below runs the filter again over the
            // current Systems collection.
            var alreadyExists = existingSystems.Count() > 0;

            // The channel is closed before the UI callback, which may wait on the user's answers
            // to dialogs. It is reopened only after the callback, so no table reads happen in
            // between.
            CloseCommunicationChannel();

            // The system and tempSourceSystem values read after this call come from the callback,
            // so the code relies on the callback having run by then.
            PlatformServices.Dispatcher.InvokeOnUI(
              () =>
              {
                  // Choices: if the user answers Yes, the stored system is overwritten, picked
                  // from a dialog when more than one has the same code. If the user answers No, a
                  // new system is created and a stored one becomes the source for positions. With
                  // no stored match, a new system is simply created.
                  if (alreadyExists)
                  {
                      bool replaceSystem = this._dialogService.AskQuestion(GettextHelper.Catalog.GetString(
                           "System {0} already exists. Do you want to overwrite it?",
                           systemCode), string.Empty, DialogButtons.YesNo, DialogImage.Question);

                      if (replaceSystem)
                      {
                          if (existingSystems.Count() > 1)
                          {
                              // If this dialog yields null, the guard below skips the update and
                              // the method returns null.
                              system = this._dialogService.ShowSelectSystemDialog(
                                  existingSystems,
                                  GettextHelper.Catalog.GetString("Select system to replace"));
                          }
                          else
                          {
                              system = existingSystems.First();
                          }
                      }
                      else
                      {
                          // Declining the overwrite keeps every stored system unchanged and adds a
                          // second system that has the same code.
                          system = this._dataContext.CreateSystem(site);

                          if (existingSystems.Count() > 1)
                          {
                              tempSourceSystem = this._dialogService.ShowSelectSystemDialog(
                                  existingSystems,
                                  GettextHelper.Catalog.GetString("Select system to copy positions from"));
                          }
                          else
                          {
                              tempSourceSystem = existingSystems.First();
                          }
                      }
                  }
                  else
                  {
                      system = this._dataContext.CreateSystem(site);
                  }

                  // system is only null here when a selection dialog returned null.
                  if (system != null)
                  {
                      system.Model.SetData(systemRowData);
                      // When no modification data was read, LastChecksum keeps its current value.
                      if (lastModifications != null)
                      {
                          system.LastChecksum = lastModifications.ConfigurationChecksum;
                      }

                      this._dataContext.UpdateSystem(system);
                  }
              });

            ReopenCommunicationChannel();

            // sourceSystem is only non-null when the user declined to overwrite an existing
            // system.
            sourceSystem = tempSourceSystem;

            StopAndTimestamp("ReadUpdateSystemTables", sw);

            return system;
        }

        /// <summary>
        /// Reads the virtual address table.
        /// </summary>
        /// <param name="system">The system.</param>
        protected void ReadUpdateVirtualAddressTable(SystemViewModel system)
        {
            var sw = new Stopwatch();
            StartAndTimestamp("ReadUpdateVirtualAddressTable", sw);
            Debug.Assert(system != null);

            // Read virtual address table
            var loopAddressMap = new SystemVirtualAddressMap();
            // The map is filled by reading every row from 0 to capacity minus one, in order.
            var systemVirtualAddressTableCapacity = TableHelper.GetCapacity(TableID.SystemVirtualAddressMapTable);
            for (ushort rowIndex = 0; rowIndex < systemVirtualAddressTableCapacity; rowIndex++)
            {
                var rowData = this.CommunicationChannel.ReadTableRow(
                    TableID.SystemVirtualAddressMapTable,
                    rowIndex);

                loopAddressMap.SetTableRow(rowIndex, rowData);
            }

            loopAddressMap.DEBUG_TraceTable();

            // All virtual addresses of the system are set from the map in one step, on the UI
            // thread.
            PlatformServices.Dispatcher.InvokeOnUI(
                () => CoordinatorViewModelHelper.SetAllVirtualAddresses(this._dataContext, system, loopAddressMap));

            StopAndTimestamp("ReadUpdateVirtualAddressTable", sw);
        }

        /// <summary>
        /// Reads the network devices tables.
        /// </summary>
        /// <param name="system">The system.</param>
        /// <param name="sourceSystem">The source system.</param>
        protected void ReadUpdateNetworkDevicesTables(SystemViewModel system, SystemViewModel sourceSystem)
        {
            var sw = new Stopwatch();
            StartAndTimestamp("ReadUpdateNetworkDevicesTables", sw);

            Debug.Assert(system != null);

            var newNetworkDevices = new List<NetworkDeviceViewModel>();

            // Without a separate source, layout properties are copied from this system's own
            // stored devices.
            if (sourceSystem == null)
            {
                sourceSystem = system;
            }

            // ToArray takes a snapshot before ClearNetworkDevices runs below, so the old devices
            // can still supply properties even when the source system is the target system.
            var existingDevices = this._dataContext.GetNetworkDevices(sourceSystem).ToArray();

            // Read Network Devices tables
            var networkIndexRowData = this.CommunicationChannel.ReadTableRow(TableID.NetworkDeviceIndexTable);
            var networkDetailsRowData = this.CommunicationChannel.ReadTableRow(TableID.NetworkDeviceDetailsTable);
            var currentDeviceModel = NetworkDeviceModelHelper.CreateInstance(0, networkIndexRowData, networkDetailsRowData);

            // A null model means the first row does not describe a usable device, and the whole
            // read stops.
            if (currentDeviceModel == null)
            {
                throw new InvalidOperationException(GettextHelper.Catalog.GetString("Invalid network device"));
            }

            // ExpanderNumber is nullable. A device reporting expander 1 triggers a full rebuild of
            // the system's devices. Any other value, including null, takes the else branch, where
            // .Value throws InvalidOperationException on null.
            if (currentDeviceModel.ExpanderNumber == 1)
            {
                var deviceModelsList = new List<NetworkDeviceModel>() { currentDeviceModel };

                // Rows 1 to 15 are read, so there are at most 16 devices including row 0. For
                // example, if only rows 3 and 7 yield models, the list holds the models from rows
                // 0, 3 and 7.
                for (ushort currentExpander = 1; currentExpander < 16; currentExpander++)
                {
                    networkIndexRowData = this.CommunicationChannel.ReadTableRow(
                        TableID.NetworkDeviceIndexTable,
                        currentExpander);
                    networkDetailsRowData = this.CommunicationChannel.ReadTableRow(
                        TableID.NetworkDeviceDetailsTable,
                        currentExpander);
                    var deviceModel = NetworkDeviceModelHelper.CreateInstance(
                        currentExpander,
                        networkIndexRowData,
                        networkDetailsRowData);

                    // Rows that give no model are skipped, so gaps in the table create no device.
                    if (deviceModel != null)
                    {
                        deviceModelsList.Add(deviceModel);
                    }
                }

                PlatformServices.Dispatcher.InvokeOnUI(
                    () =>
                    {
                        // All stored devices of the system are removed before the read models are
                        // recreated, so devices no longer in the panel disappear.
                        this._dataContext.ClearNetworkDevices(system);

                        foreach (var deviceModel in deviceModelsList)
                        {
                            // Each device is created with ApplicationDataHelper.OEM_VARIANT and
                            // false as the last argument, and its table data is applied right
                            // after.
                            var device = this._dataContext.CreateNetworkDevice(system, deviceModel.Identifier, ApplicationDataHelper.OEM_VARIANT, false);
                            newNetworkDevices.Add(device);

                            var indexRowData = deviceModel.GetIndexData();
                            var detailsRowData = deviceModel.GetDetailsData();
                            device.SetData(indexRowData, detailsRowData);

                            // Import other device properties
                            var sourceDevices = existingDevices.Where(
                                d => (d.Identifier == device.Identifier) && (d.ExpanderNumber == device.ExpanderNumber));
                            if (sourceDevices.Count() > 0)
                            {
                                var sourceDevice = sourceDevices.First();
                                device.Properties.FloorID = sourceDevice.FloorID;
                                device.Properties.OffsetX = sourceDevice.OffsetX;
                                device.Properties.OffsetY = sourceDevice.OffsetY;
                                device.Properties.Comment = sourceDevice.Properties.Comment;
                            }

                            this._dataContext.UpdateNetworkDevice(device, true);
                        }

                        // Update network links
                        var networkLinks = NetworkDeviceLinkViewModelHelper.GetNetworkLinksFromRoutingTables(newNetworkDevices);
                        this._dataContext.ReplaceNetworkDeviceLinks(system, networkLinks);
                    });
            }
            else
            {
                // A non-coordinator device must already be stored. It is looked up by expander
                // number among the devices of this system.
                var device = this._dataContext.GetNetworkDevices(system).FirstOrDefault(
                    d => d.ExpanderNumber == currentDeviceModel.ExpanderNumber.Value);
                // A device reporting an expander number that is not stored in this system cannot
                // be added in this branch.
                if (device == null)
                {
                    throw new InvalidOperationException(
                        GettextHelper.Catalog.GetString("Network device doesn't exists in current system"));
                }

                // Here newNetworkDevices holds only this device, so the links given to
                // ReplaceNetworkDeviceLinks come from its routing table alone.
                newNetworkDevices.Add(device);

                PlatformServices.Dispatcher.InvokeOnUI(
                    () =>
                    {
                        var indexRowData = currentDeviceModel.GetIndexData();
                        var detailsRowData = currentDeviceModel.GetDetailsData();
                        device.SetData(indexRowData, detailsRowData);

                        // Import other device properties
                        var sourceDevices = existingDevices.Where(
                            d => (d.Identifier == device.Identifier) && (d.ExpanderNumber == device.ExpanderNumber));
                        if (sourceDevices.Count() > 0)
                        {
                            var sourceDevice = sourceDevices.First();
                            device.Properties.FloorID = sourceDevice.FloorID;
                            device.Properties.OffsetX = sourceDevice.OffsetX;
                            device.Properties.OffsetY = sourceDevice.OffsetY;
                            device.Properties.Comment = sourceDevice.Properties.Comment;
                        }

                        this._dataContext.UpdateNetworkDevice(device, true);

                        // Update network links
                        var networkLinks = NetworkDeviceLinkViewModelHelper.GetNetworkLinksFromRoutingTables(newNetworkDevices);
                        this._dataContext.ReplaceNetworkDeviceLinks(system, networkLinks);
                    });
            }

            StopAndTimestamp("ReadUpdateNetworkDevicesTables", sw);
        }

        /// <summary>
        /// Reads the child devices tables.
        /// </summary>
        /// <param name="networkDevice">The network device.</param>
        /// <returns></returns>
        protected ChildDevicesData ReadChildDevicesTables(NetworkDeviceViewModel networkDevice)
        {
            var sw = new Stopwatch();
            StartAndTimestamp("ReadChildDevicesTables", sw);

            Debug.Assert(networkDevice != null);

            var data = new ChildDevicesData();

            // Read real child devices
            var expanderNumber = networkDevice.ExpanderNumber.Value;
            var indexTableID = TableHelper.GetChildDeviceIndexTableID(expanderNumber);
            var detailsTableID = TableHelper.GetChildDeviceDetailsTableID(expanderNumber);

            // Slots 0 to 31 are read, matching the 32 entries of ChildDevicesData.LinkIndexes.
            for (ushort deviceNumber = 0; deviceNumber < 32; deviceNumber++)
            {
                var indexRowData = this.CommunicationChannel.ReadTableRow(indexTableID, deviceNumber);
                var detailsRowData = this.CommunicationChannel.ReadTableRow(detailsTableID, deviceNumber);

                var childDeviceModel = ChildDeviceModelHelper.CreateInstance(
                    expanderNumber,
                    deviceNumber,
                    indexRowData,
                    detailsRowData);
                // Empty slots give no model, but their link index is still recorded. For example,
                // if slot 5 is empty, Models has no entry for it while LinkIndexes[5] is still set
                // from its details row.
                if (childDeviceModel != null)
                {
                    data.Models.Add(childDeviceModel);
                }

                // The link index is taken from the raw details row, not from the model.
                var linkIndex = ChildDeviceModelHelper.GetLinkIndex(detailsRowData);
                data.LinkIndexes[deviceNumber] = linkIndex;
            }

            // This method only reads from the channel and touches no data context or UI, so its
            // result is stored later by UpdateChildDevices.
            StopAndTimestamp("ReadChildDevicesTables", sw);

            return data;
        }

        /// <summary>
        /// Updates the child devices.
        /// </summary>
        /// <param name="networkDevice">The network device.</param>
        /// <param name="sourceNetworkDevice">The source network device.</param>
        /// <param name="devicesData">The devices data.</param>
        protected void UpdateChildDevices(
            NetworkDeviceViewModel networkDevice,
            NetworkDeviceViewModel sourceNetworkDevice,
            ChildDevicesData devicesData)
        {
            var sw = new Stopwatch();
            StartAndTimestamp("UpdateChildDevices", sw);

            PlatformServices.Dispatcher.InvokeOnUI(
                () =>
                {
                    // ToArray takes a snapshot of the source's children before ClearChildDevices
                    // runs, so properties survive even when the source and target are the same
                    // device.
                    var existingDevices = this._dataContext.GetChildDevices(sourceNetworkDevice).ToArray();
                    this._dataContext.ClearChildDevices(networkDevice);

                    foreach (var deviceModel in devicesData.Models)
                    {
                        // Child devices are created under the network device's system and are then
                        // tied to it through NetworkDeviceID.
                        var device = this._dataContext.CreateChildDevice(
                            networkDevice.System,
                            deviceModel.Identifier,
                            ApplicationDataHelper.OEM_VARIANT);

                        var indexRowData = deviceModel.GetIndexData();
                        var detailsRowData = deviceModel.GetDetailsData();
                        device.SetData(indexRowData, detailsRowData);

                        device.Properties.NetworkDeviceID = networkDevice.NetworkDeviceID;
                        // Expander and device numbers are set before the match below, which
                        // compares them.
                        device.Properties.ExpanderNumber = deviceModel.ExpanderNumber;
                        device.Properties.DeviceNumber = deviceModel.DeviceNumber;

                        // Import other device properties
                        var sourceDevices = existingDevices.Where(
                            d =>
                                (d.ExpanderNumber == device.ExpanderNumber)
                                && (d.DeviceNumber == device.DeviceNumber) && (d.Identifier == device.Identifier));
                        if (sourceDevices.Count() > 0)
                        {
                            var sourceDevice = sourceDevices.First();
                            device.Properties.FloorID = sourceDevice.FloorID;
                            device.Properties.OffsetX = sourceDevice.OffsetX;
                            device.Properties.OffsetY = sourceDevice.OffsetY;
                            device.Properties.Comment = sourceDevice.Properties.Comment;
                        }

                        this._dataContext.UpdateChildDevice(device, true);
                    }

                    // The link indexes for all 32 slots are replaced in one call after all
                    // children have been stored.
                    this._dataContext.ReplaceNetworkDeviceLinkIndexes(networkDevice, devicesData.LinkIndexes);
                });

            StopAndTimestamp("UpdateChildDevices", sw);
        }

        /// <summary>
        /// Structure to store child devices data
        /// </summary>
        protected class ChildDevicesData
        {
            /// <summary>
            /// Gets the device models.
            /// </summary>
            public List<ChildDeviceModel> Models { get; private set; }

            /// <summary>
            /// Gets the link indexes.
            /// </summary>
            public byte[] LinkIndexes { get; private set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="ChildDevicesData"/> class.
            /// </summary>
            public ChildDevicesData()
            {
                // Models holds only the slots that produced a model, in slot order.
                this.Models = new List<ChildDeviceModel>();
                // One link index per child slot, indexed by device number from 0 to 31. Slots not
                // filled by ReadChildDevicesTables stay zero.
                this.LinkIndexes = new byte[32];
            }
        }
    }
}
