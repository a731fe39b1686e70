/*
 * Provides shared steps for tasks that rewrite configuration tables on a network device over the
 * communication channel. Bulk rewrites follow one pattern: load a table into a temporary copy,
 * clear it, write the wanted rows, then store it back. Single rows use WriteStoreTableRow instead.
 * ProgramLocalNetworkDevice chains these steps between EnterConfigurationState and
 * EnterOperatingState: it clears child tables, pauses, then writes the system, network device and
 * child device tables, plus the virtual address table for a coordinator. Most steps time
 * themselves with a Stopwatch, and view-model changes go only through the UI dispatcher.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Events;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using GalraDor.TaurusConfigurator.Shared;
using GetText;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Services.Tasks
{
    /// <summary>
    /// Derived tasks implement BackgroundAction and call these protected helpers. In debug builds,
    /// the constructor asserts that the system is not null.
    /// </summary>
    public abstract class TableEditorTaskBase
        : BackgroundTaskBase
    {
        #region Constants

        /// <summary>
        /// Synchronization is polled for at most 3 * 60 = 180 seconds, with the next constant's 100
        /// ms pause between reads.
        /// </summary>
        protected const int NETWORK_SYNCHRONIZATION_TIMEOUT_S = 3 * 60;
        protected const int NETWORK_SYNCRHONIZATION_DELAY_MS = 100;

        /// <summary>
        /// Milliseconds that ProgramLocalNetworkDevice waits after clearing child tables before
        /// writing the rest.
        /// </summary>
        protected const int REMOTE_OPERATION_DELAY = 5000;

        #endregion

        protected TableEditorTaskBase(Channel communicationChannel, IApplicationParameters applicationParams, ConnectionMode connectionMode, SystemViewModel currentSystem, NetworkDeviceViewModel currentDevice = null)
            : base(communicationChannel, applicationParams, connectionMode, currentSystem, currentDevice)
        {
            Debug.Assert(currentSystem != null);

            _dbgUtils = new(nameof(TableEditorTaskBase));
        }

        #region ProgramLocalCoordinator Methods

        /// <summary>
        /// Writes the whole system model as row 0 of the system table in a single write-and-store
        /// call, with no temporary table.
        /// </summary>
        protected void RewriteSystemTable(SystemViewModel system)
        {
            Stopwatch stopwatchStat = new();
            StartAndTimestamp(nameof(RewriteSystemTable), stopwatchStat);

            _dbgUtils.PrintInfo(nameof(RewriteSystemTable) + "()");
            Debug.Assert(system != null);

            SystemModel systemModel = system.Model;
            byte[] tableRow = systemModel.GetData();
            CommunicationChannel.WriteStoreTableRow(TableID.System, 0, tableRow);

            StopAndTimestamp(nameof(RewriteSystemTable), stopwatchStat);
        }

        /// <summary>
        /// Copies the firmware versions, production lot and unique ID read from the device into the
        /// local model through the UI dispatcher. Nothing is written to the device.
        /// </summary>
        protected void RefreshNetworkDeviceIdentificationData(NetworkDeviceViewModel device, IdentificationData identificationData)
        {
            Stopwatch stopwatchStat = new();
            StartAndTimestamp(nameof(RefreshNetworkDeviceIdentificationData), stopwatchStat);

            _dbgUtils.PrintInfo(nameof(RefreshNetworkDeviceIdentificationData) + "()");
            Debug.Assert(device != null);
            Debug.Assert(identificationData != null);

            PlatformServices.Dispatcher.InvokeOnUI(() =>
            {
                device.Model.AppMCUFirmwareVersion = identificationData.AppMCUFirmwareVersion;
                device.Model.DevFirmwareVersion = identificationData.DevFirmwareVersion;
                device.Model.ProductionLot = identificationData.ProductionLot;
                device.Model.UniqueID = identificationData.UniqueID;

                _dataContext.UpdateNetworkDevice(device, notifyCollections: false, updateSiteTimestamp: false);
            });

            StopAndTimestamp(nameof(RefreshNetworkDeviceIdentificationData), stopwatchStat);
        }

        /// <summary>
        /// For a device with expander number 1, rebuilds the full index and details tables from
        /// every network device of its system. For any other device, it overwrites only that
        /// device's own two rows, located by expander number. Devices still to be associated are
        /// skipped unless includeDevicesToBeAssociated is set.
        /// </summary>
        protected void RewriteNetworkDeviceTables(NetworkDeviceViewModel networkDevice, bool includeDevicesToBeAssociated = false, byte expanderToBeProgrammedNumber = 0)
        {
            Stopwatch stopwatchStat = new();
            StartAndTimestamp(nameof(RewriteNetworkDeviceTables), stopwatchStat);

            _dbgUtils.PrintInfo(nameof(RewriteNetworkDeviceTables) + "()");
            Debug.Assert(networkDevice != null);

            // A null ExpanderNumber compares unequal to 1 and takes the single-device branch.
            bool isCoordinated = networkDevice.ExpanderNumber == 1;
            if (isCoordinated)
            {
                IEnumerable<NetworkDeviceViewModel> networkDevices = _dataContext.GetNetworkDevices(networkDevice.System);

                {
                    // Loading then clearing leaves an empty temporary copy, so rows for devices
                    // not returned by the data context end up cleared once the table is stored.
                    CommunicationChannel.LoadTempTable(TableID.DevicesIndex_Table);
                    CommunicationChannel.ClearTempTable(TableID.DevicesIndex_Table);

                    const bool useExpanderNumber = false;
                    foreach (NetworkDeviceViewModel innerNetworkDevice in networkDevices)
                    {
                        if (innerNetworkDevice.Consistency.IsToBeAssociated() == false || includeDevicesToBeAssociated)
                        {
                            ushort rowIndex;
                            byte[] tableRow;
                            {
                                NetworkDeviceModel innerNetworkDeviceModel = innerNetworkDevice.Model;
                                rowIndex = innerNetworkDeviceModel.GetRowIndex_IndexTable(useExpanderNumber);
                                tableRow = innerNetworkDeviceModel.GetIndexData();
                            }

                            // Row 0 has its need-programming flag cleared whenever it is written;
                            // another row is cleared only if it equals
                            // expanderToBeProgrammedNumber - 1. With the default 0, the comparison
                            // is against the int -1, which no ushort matches, so only row 0 is
                            // affected. With 3, row 2 is cleared as well.
                            if (rowIndex == 0 || rowIndex == expanderToBeProgrammedNumber - 1)
                                NetworkDeviceModel.SetIndexDataNeedProgramming(tableRow, false);

                            CommunicationChannel.WriteTempTableRow(TableID.DevicesIndex_Table, rowIndex, tableRow);
                        }
                    }

                    CommunicationChannel.StoreTempTable(TableID.DevicesIndex_Table);
                }

                {
                    // Details rows use the same association filter as the index pass and are
                    // written exactly as the model produces them, with no need-programming
                    // adjustment.
                    CommunicationChannel.LoadTempTable(TableID.DevicesDetails_Table);
                    CommunicationChannel.ClearTempTable(TableID.DevicesDetails_Table);

                    const bool useExpanderNumber = false;
                    foreach (NetworkDeviceViewModel innerNetworkDevice in networkDevices)
                    {
                        if (innerNetworkDevice.Consistency.IsToBeAssociated() == false || includeDevicesToBeAssociated)
                        {
                            ushort rowIndex;
                            byte[] tableRow;
                            {
                                NetworkDeviceModel innerNetworkDeviceModel = innerNetworkDevice.Model;
                                rowIndex = innerNetworkDeviceModel.GetRowIndex_DetailsTable(useExpanderNumber);
                                tableRow = innerNetworkDeviceModel.GetDetailsData();
                            }

                            CommunicationChannel.WriteTempTableRow(TableID.DevicesDetails_Table, rowIndex, tableRow);
                        }
                    }

                    CommunicationChannel.StoreTempTable(TableID.DevicesDetails_Table);
                }
            }
            else
            {
                // Row indexes here are computed with useExpanderNumber true, and each row is
                // written and stored directly, leaving every other row of both tables untouched.
                NetworkDeviceModel networkDeviceModel = networkDevice.Model;
                ushort rowIndex;

                byte[] tableRow;
                {
                    const bool useExpanderNumber = true;
                    rowIndex = networkDeviceModel.GetRowIndex_IndexTable(useExpanderNumber);
                    tableRow = networkDeviceModel.GetIndexData();

                    // The device's own index row is always written with its need-programming flag
                    // cleared.
                    NetworkDeviceModel.SetIndexDataNeedProgramming(tableRow, false);
                    CommunicationChannel.WriteStoreTableRow(TableID.DevicesIndex_Table, rowIndex, tableRow);
                }

                {
                    const bool useExpanderNumber = true;
                    rowIndex = networkDeviceModel.GetRowIndex_DetailsTable(useExpanderNumber);
                    tableRow = networkDeviceModel.GetDetailsData();
                    CommunicationChannel.WriteStoreTableRow(TableID.DevicesDetails_Table, rowIndex, tableRow);
                }
            }

            StopAndTimestamp(nameof(RewriteNetworkDeviceTables), stopwatchStat);
        }

        /// <summary>
        /// Empties both child device tables of one expander by storing a loaded-and-cleared
        /// temporary copy. TableHelper supplies the table IDs for that expander number.
        /// </summary>
        private void ClearExpanderChildDeviceTables(byte expanderNumber)
        {
            Stopwatch stopwatchStat = new();
            StartAndTimestamp(nameof(ClearExpanderChildDeviceTables), stopwatchStat);

            {
                TableID indexTableID = TableHelper.GetChildDeviceIndexTableID(expanderNumber);
                CommunicationChannel.LoadTempTable(indexTableID);
                CommunicationChannel.ClearTempTable(indexTableID);
                CommunicationChannel.StoreTempTable(indexTableID);
            }

            {
                TableID detailsTableID = TableHelper.GetChildDeviceDetailsTableID(expanderNumber);
                CommunicationChannel.LoadTempTable(detailsTableID);
                CommunicationChannel.ClearTempTable(detailsTableID);
                CommunicationChannel.StoreTempTable(detailsTableID);
            }

            StopAndTimestamp(nameof(ClearExpanderChildDeviceTables), stopwatchStat);
        }

        /// <summary>
        /// Rebuilds an expander's child device index and details tables from the data context,
        /// skipping children still to be associated. Rows are placed by each child's local row
        /// index.
        /// </summary>
        private void WriteExpanderChildDeviceTables(NetworkDeviceViewModel networkDevice, TableID indexTableID, TableID detailsTableID, bool overwriteLinkIndexes)
        {
            Stopwatch stopwatchStat = new();
            StartAndTimestamp(nameof(WriteExpanderChildDeviceTables), stopwatchStat);

            IEnumerable<ChildDeviceViewModel> childDevices;

            {
                CommunicationChannel.LoadTempTable(indexTableID);
                CommunicationChannel.ClearTempTable(indexTableID);

                childDevices = _dataContext.GetChildDevices(networkDevice);
                foreach (ChildDeviceViewModel childDevice in childDevices)
                {
                    if (childDevice.Consistency.IsToBeAssociated() == false)
                    {
                        ushort rowIndex;
                        byte[] tableRow;
                        {
                            ChildDeviceModel childDeviceModel = childDevice.Model;
                            rowIndex = childDeviceModel.GetRowIndex_IndexTable(local: true);
                            tableRow = childDeviceModel.GetIndexData();
                        }

                        CommunicationChannel.WriteTempTableRow(indexTableID, rowIndex, tableRow);
                    }
                }

                CommunicationChannel.StoreTempTable(indexTableID);
            }

            // Records the details rows actually written, so the erase pass below can fill every
            // other row.
            List<ushort> notErasedChildDevices = new();

            {
                CommunicationChannel.LoadTempTable(detailsTableID);
                CommunicationChannel.ClearTempTable(detailsTableID);

                foreach (ChildDeviceViewModel childDevice in childDevices)
                {
                    if (childDevice.Consistency.IsToBeAssociated() == false)
                    {
                        ushort rowIndex;
                        byte[] tableRow;
                        {
                            ChildDeviceModel childDeviceModel = childDevice.Model;
                            rowIndex = childDeviceModel.GetRowIndex_DetailsTable(local: true);
                            tableRow = childDeviceModel.GetDetailsData();
                        }

                        CommunicationChannel.WriteTempTableRow(detailsTableID, rowIndex, tableRow);

                        notErasedChildDevices.Add(rowIndex);
                    }
                }

                // Each of rows 0 to 31 not written above receives an empty row filled with
                // ERASED_ID plus the link index stored for that row. For example, children at rows
                // 0 and 5 leave 30 rows to erase, and row 7 gets linkIndexes[7]. linkIndexes must
                // therefore hold at least 32 entries, or the array access throws.
                if (overwriteLinkIndexes)
                {
                    byte[] linkIndexes = _dataContext.GetNetworkDeviceLinkIndexes(networkDevice);
                    IEnumerable<ushort> eraseChildDevices = Enumerable.Range(0, 32)
                        .Select(ri => (ushort)ri)
                        .Except(notErasedChildDevices);
                    foreach (ushort rowIndex in eraseChildDevices)
                    {
                        const byte ERASED_ID = 0xFF;
                        byte[] tableRow = TableHelper.CreateEmptyRow(detailsTableID, ERASED_ID);
                        ChildDeviceModelHelper.SetLinkIndex(tableRow, linkIndexes[rowIndex]);

                        CommunicationChannel.WriteTempTableRow(detailsTableID, rowIndex, tableRow);
                    }
                }

                CommunicationChannel.StoreTempTable(detailsTableID);
            }

            StopAndTimestamp(nameof(WriteExpanderChildDeviceTables), stopwatchStat);
        }

        /// <summary>
        /// Clears the child tables of expanders 1 to 16 when the device's expander number is 1,
        /// otherwise only those of expander 1. It then signals the end of the flash update.
        /// </summary>
        protected void ClearChildDeviceTables(NetworkDeviceViewModel networkDevice)
        {
            Stopwatch stopwatchStat = new();
            StartAndTimestamp(nameof(ClearChildDeviceTables), stopwatchStat);

            _dbgUtils.PrintInfo(nameof(ClearChildDeviceTables) + "()");

            // The local function is re-evaluated on each loop test, but its result cannot change
            // while the loop runs. The byte counter stops at 17, so it never wraps.
            byte numberOfExpanders() => networkDevice.ExpanderNumber == 1 ? (byte)16 : (byte)1;
            for (byte expanderNumber = 1; expanderNumber <= numberOfExpanders(); ++expanderNumber)
            {
                ClearExpanderChildDeviceTables(expanderNumber);
            }

            // Sent here even when called from ProgramLocalNetworkDevice, which sends it again in
            // its finally block.
            CommunicationChannel.FlashUpdateTerminated();

            StopAndTimestamp(nameof(ClearChildDeviceTables), stopwatchStat);
        }

        /// <summary>
        /// With expander number 1, rewrites the child tables of every network device in the system
        /// into that device's own expander tables, erasing unused rows with their link indexes.
        /// Otherwise it writes only the device's local child tables, without the erase pass.
        /// </summary>
        protected void RewriteChildDeviceTables(NetworkDeviceViewModel networkDevice)
        {
            Stopwatch stopwatchStat = new();
            StartAndTimestamp(nameof(RewriteChildDeviceTables), stopwatchStat);

            _dbgUtils.PrintInfo(nameof(RewriteChildDeviceTables) + "()");
            Debug.Assert(networkDevice != null);

            bool isCoordinated = networkDevice.ExpanderNumber == 1;
            if (isCoordinated)
            {
                IEnumerable<NetworkDeviceViewModel> networkDevices = _dataContext.GetNetworkDevices(networkDevice.System);

                foreach (NetworkDeviceViewModel innerNetworkDevice in networkDevices)
                {
                    // Value throws if any device in the system has no expander number.
                    byte expanderNumber = innerNetworkDevice.ExpanderNumber.Value;

                    TableID indexTableID = TableHelper.GetChildDeviceIndexTableID(expanderNumber);
                    TableID detailsTableID = TableHelper.GetChildDeviceDetailsTableID(expanderNumber);

                    WriteExpanderChildDeviceTables(innerNetworkDevice, indexTableID, detailsTableID, overwriteLinkIndexes: true);
                }
            }
            else
            {
                const bool overwriteLinkIndexes = false;
                WriteExpanderChildDeviceTables(networkDevice, TableID.ChildDevicesIndex_Table, TableID.ChildDevicesDetails_Table, overwriteLinkIndexes);
            }

            StopAndTimestamp(nameof(RewriteChildDeviceTables), stopwatchStat);
        }

        /// <summary>
        /// Rebuilds the virtual address table from the system's loop address map. Only rows
        /// containing at least one byte other than 0xFF are written. Rows that are all 0xFF, or
        /// zero-length, stay as the cleared temporary copy left them.
        /// </summary>
        protected void RewriteVirtualAddressTable(SystemViewModel system)
        {
            Stopwatch stopwatchStat = new();
            StartAndTimestamp(nameof(RewriteVirtualAddressTable), stopwatchStat);

            _dbgUtils.PrintInfo(nameof(RewriteVirtualAddressTable) + "()");
            Debug.Assert(system != null);

            SystemVirtualAddressMap addressMap = Data.ViewModels.NetworkDevices.CoordinatorViewModelHelper.GetLoopAddressMap(_dataContext, system);

            CommunicationChannel.LoadTempTable(TableID.VirtualAddresses_Table);
            CommunicationChannel.ClearTempTable(TableID.VirtualAddresses_Table);
            // Capacity is re-read on each test, and every row index below it is requested from the
            // map.
            for (ushort rowIndex = 0; rowIndex < TableHelper.GetCapacity(TableID.VirtualAddresses_Table); ++rowIndex)
            {
                byte[] tableRow = addressMap.GetTableRow(rowIndex);

                bool rowIsEmpty = true;
                for (int columnIndex = 0; columnIndex < tableRow.Length; ++columnIndex)
                {
                    if (tableRow[columnIndex] != 0xFF)
                    {
                        rowIsEmpty = false;
                        break;
                    }
                }

                if (rowIsEmpty == false)
                    CommunicationChannel.WriteTempTableRow(TableID.VirtualAddresses_Table, rowIndex, tableRow);
            }

            CommunicationChannel.StoreTempTable(TableID.VirtualAddresses_Table);

            StopAndTimestamp(nameof(RewriteVirtualAddressTable), stopwatchStat);
        }

        #endregion

        #region Task Methods

        /// <summary>
        /// Refreshes identification data
        /// Erases child device tables, then writes system, network device and child device tables (also virtual address table for coordinator)
        /// Refreshes last modification data
        /// </summary>
        protected void ProgramLocalNetworkDevice(NetworkDeviceViewModel device, IdentificationData identificationData, bool updateLastModifications, ProgressContext progressContext = null)
        {
            Stopwatch stopwatchStat = new();
            StartAndTimestamp(nameof(ProgramLocalNetworkDevice), stopwatchStat);

            // Decides, in the finally block, whether a failure of UpdateLastModifications may be
            // swallowed.
            bool tablesWritten = false;

            try
            {
                _dbgUtils.PrintInfo(nameof(ProgramLocalNetworkDevice) + " " + nameof(RefreshNetworkDeviceIdentificationData) + "()");
                RefreshNetworkDeviceIdentificationData(device, identificationData);

                // Identification data is refreshed before configuration state is entered. A
                // failure there still runs the finally block that sends the device back to
                // operating state.
                CommunicationChannel.EnterConfigurationState();

                ClearChildDeviceTables(device);
                // Blocks the background thread for 5 seconds between clearing and rewriting.
                Task.Delay(REMOTE_OPERATION_DELAY).Wait();
                RewriteSystemTable(device.System);
                // Passing expander 0 means that, in the full-rebuild branch, only index row 0 has
                // its need-programming flag cleared.
                RewriteNetworkDeviceTables(device, includeDevicesToBeAssociated: true, expanderToBeProgrammedNumber: 0);
                RewriteChildDeviceTables(device);

                if (DeviceIdentifierHelper.IsCoordinator(device.Identifier))
                {
                    RewriteVirtualAddressTable(device.System);
                }

                tablesWritten = true;
            }
            finally
            {
                // If the tables were not written, an exception is already propagating, so a second
                // failure here is only logged and the first one stays visible. After a successful
                // write, a failure here propagates to the caller.
                try
                {
                    // Only a coordinator's last modification data is updated, reusing the
                    // configuration state already active.
                    if (updateLastModifications && DeviceIdentifierHelper.IsCoordinator(device.Identifier))
                    {
                        UpdateLastModifications(device.System, isConfigurationStateActive: true);
                    }
                }
                catch (Exception ex) when (!tablesWritten)
                {
                    _dbgUtils.PrintInfo(nameof(ProgramLocalNetworkDevice) + " " + nameof(UpdateLastModifications) + "() failed: " + ex.Message);
                }
                finally
                {
                    // Runs whether or not the update succeeded, so the device leaves configuration
                    // state unless these calls themselves fail.
                    CommunicationChannel.FlashUpdateTerminated();

                    CommunicationChannel.EnterOperatingState();
                }
            }

            StopAndTimestamp(nameof(ProgramLocalNetworkDevice), stopwatchStat);
        }

        /// <summary>
        /// Writes only the network device tables inside a configuration session.
        /// expanderToBeProgrammedNumber is passed through so that the matching index row, as well
        /// as row 0, has its need-programming flag cleared.
        /// </summary>
        protected void ProgramLocalNetworkDevice_NetworkDeviceTables(NetworkDeviceViewModel device, byte expanderToBeProgrammedNumber = 0)
        {
            Stopwatch stopwatchStat = new();
            StartAndTimestamp(nameof(ProgramLocalNetworkDevice_NetworkDeviceTables), stopwatchStat);

            try
            {
                CommunicationChannel.EnterConfigurationState();

                RewriteNetworkDeviceTables(device, includeDevicesToBeAssociated: true, expanderToBeProgrammedNumber);
            }
            finally
            {
                CommunicationChannel.FlashUpdateTerminated();

                CommunicationChannel.EnterOperatingState();
            }

            StopAndTimestamp(nameof(ProgramLocalNetworkDevice_NetworkDeviceTables), stopwatchStat);
        }

        /// <summary>
        /// Waits for coordinator network discovery (timeout 3 minutes)
        /// returns true on synchronized
        /// </summary>
        protected bool WaitNetworkSynchronization()
        {
            Stopwatch stopwatchStat = new();
            StartAndTimestamp(nameof(WaitNetworkSynchronization), stopwatchStat);

            _dbgUtils.PrintInfo(nameof(WaitNetworkSynchronization) + "()");

            bool synchronized = false;
            // The timeout is checked only after each read, so at least one status read happens. A
            // sync seen on the last read still returns true.
            TimeoutHelper timeout = TimeoutHelper.GetTimeoutSecond(NETWORK_SYNCHRONIZATION_TIMEOUT_S);
            do
            {
                byte[] tableRow = CommunicationChannel.ReadVirtualTableRow(VirtualTableID.NetworkDevicesStatus_Table, 0);
                // The first two bytes form a big-endian 16-bit flag value; for bytes 0x01 and 0x80
                // the status is 0x0180.
                NetworkDeviceStatus networkDeviceStatus = (NetworkDeviceStatus)((tableRow[0] << 8) | tableRow[1]);
                if (networkDeviceStatus.HasFlag(NetworkDeviceStatus.SyncComplete))
                {
                    synchronized = true;
                }
                else
                {
                    // The pause is skipped once synchronization is seen, so the loop exits right
                    // away.
                    Task.Delay(NETWORK_SYNCRHONIZATION_DELAY_MS).Wait();
                }
            }
            while (!synchronized && !timeout.Elapsed);

            _dbgUtils.PrintInfo(nameof(WaitNetworkSynchronization) + "() => " + synchronized);

            StopAndTimestamp(nameof(WaitNetworkSynchronization), stopwatchStat);
            return synchronized;
        }

        /// <summary>
        /// If the last edit source is not the PC, marks it as PC and rewrites the system table.
        /// Either way, it then reads the device's last modification data and stores its
        /// configuration checksum on the UI thread.
        /// </summary>
        protected void UpdateLastModifications(SystemViewModel system, bool isConfigurationStateActive)
        {
            Stopwatch stopwatchStat = new();
            StartAndTimestamp(nameof(UpdateLastModifications), stopwatchStat);

            Debug.Assert(system != null);

            _dbgUtils.PrintInfo(nameof(UpdateLastModifications) + "()");

            if (system.LastEditSource != SystemEditSource.PC)
            {
                // Callers already in configuration state pass true, so this method neither enters
                // nor leaves it.
                if (isConfigurationStateActive == false)
                {
                    CommunicationChannel.EnterConfigurationState();
                }

                system.LastEditSource = SystemEditSource.PC;
                RewriteSystemTable(system);

                if (isConfigurationStateActive == false)
                {
                    CommunicationChannel.FlashUpdateTerminated();
                    CommunicationChannel.EnterOperatingState();
                }
            }

            // A null result sets LastChecksum to null through the null-conditional access.
            LastModificationData lastModifications = CommunicationChannel.TryReadLastModificationData();
            PlatformServices.Dispatcher.InvokeOnUI(() =>
            {
                system.LastChecksum = lastModifications?.ConfigurationChecksum;
                _dataContext.UpdateSystem(system);
            });

            StopAndTimestamp(nameof(UpdateLastModifications), stopwatchStat);
        }

        /// <summary>
        /// Does nothing unless redundancy is enabled. Otherwise it flags the device for redundancy
        /// alignment on the UI thread and pushes a NeedRedundancyAlignment event to the channel.
        /// </summary>
        protected void TrySetRedundancyAlignmentRequired(NetworkDeviceViewModel networkDevice)
        {
            if (networkDevice.HasRedundancyEnabled())
            {
                PlatformServices.Dispatcher.InvokeOnUI(() =>
                {
                    networkDevice.Properties.NeedRedundancyAlignment = true;
                    _dataContext.UpdateNetworkDevice(networkDevice, notifyCollections: false, updateSiteTimestamp: false);
                });

                // The event carries device number 0 and optional data 0. ExpanderNumber.Value
                // throws if the device has no expander number.
                Event @event = new Event()
                {
                    EventType = EventType.NetworkDevice,
                    EventSubtype = (byte)NetworkDeviceEvent.NeedRedundancyAlignment,

                    Restored = false,
                    OptionalData = 0x0000,

                    ExpanderNumber = networkDevice.ExpanderNumber.Value,
                    DeviceNumber = 0,

                    VirtualAddress = networkDevice.VirtualAddress,

                    DeviceType = networkDevice.Identifier.GetDeviceType(),
                    DeviceSubtype = networkDevice.Identifier.GetDeviceSubtype_Operational(),

                    Timestamp = DateTime.Now, // do not use device's read timestamp
                };
                CommunicationChannel.PushEvent(@event);
            }
        }

        #endregion
    }
}
