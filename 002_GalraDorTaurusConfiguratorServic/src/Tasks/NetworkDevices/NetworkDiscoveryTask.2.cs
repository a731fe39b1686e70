/*
 * Runs the network discovery procedure on a background task. It connects and checks the
 * identification data, then programs the coordinator and starts discovery on the device. It reads
 * link quality data for 16 rows and checks the expander identifiers. It then waits for a user
 * action, writes the identifiers and routing tables, resets the device and reads the device data
 * back. All progress text, state flags and errors go to the shared NetworkDiscoveryContext, which
 * also supplies the channel index, the routing tables, the abort flag and the wait handle. Steps
 * on the channel must run in the order written, because each procedure step continues from the one
 * before it.
 */
using GalraDor.TaurusConfigurator.Data;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.NetworkDiscovery;
using GetText;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace GalraDor.TaurusConfigurator.Services.Tasks.NetworkDevices
{
    public class NetworkDiscoveryTask : TableEditorTaskBase
    {
        private const int MAX_STEPS = 8;

        private readonly NetworkDiscoveryContext _networkDiscoveryContext;
        private string _progressMessage = null;

        #region BackgroundTaskBase

        public override string Title => $"{"Network discovery".GetCatalogString()}";

        public NetworkDiscoveryTask(NetworkDiscoveryContext networkDiscoveryContext, Communication.Channels.Channel communicationChannel, IApplicationParameters applicationParams)
            : base(communicationChannel, applicationParams, ConnectionMode.AskForChSys, networkDiscoveryContext.Coordinator.System, networkDiscoveryContext.Coordinator)
        {
            Debug.Assert(networkDiscoveryContext != null);

            _networkDiscoveryContext = networkDiscoveryContext;

            _dbgUtils = new DebugUtilities(nameof(NetworkDiscoveryTask));
        }

        /// <summary>
        /// Base hook for the start of a connection attempt. It sets the collecting flag and shows
        /// the given connecting message as progress.
        /// </summary>
        protected override void ReportConnectionAttemptStart(string connectingMessage)
        {
            _progressMessage = connectingMessage;
            
            _networkDiscoveryContext.IsCollectingNetworkData = true;
            _networkDiscoveryContext.ProgressMessage = _progressMessage;

            _dbgUtils.PrintInfo("GUI: " + _networkDiscoveryContext.ProgressMessage);
        }
        
        /// <summary>
        /// Clears only the progress text. IsCollectingNetworkData stays as it was.
        /// </summary>
        protected override void ReportConnectionAttemptStop()
        {
            _networkDiscoveryContext.ProgressMessage = string.Empty;
        }
        
        protected override void BackgroundAction()
        {
            _networkDiscoveryContext.IsCollectingNetworkData = true;

            try
            {
                _networkDiscoveryContext.ProgressMessage = "Connecting to network device...".GetCatalogString();
                _dbgUtils.PrintInfo("GUI: " + _networkDiscoveryContext.ProgressMessage);

                // A failed check throws IOException, which the IOException handler below turns
                // into a context error. The message names the channel's runtime type.
                var success = CommunicationChannel.CheckConnection();
                if (!success)
                {
                    var errorMessage = "Could not connect to network device on '{0}'".GetCatalogStringEx(CommunicationChannel.GetType().Name);
                    throw new IOException(errorMessage);
                }

                _networkDiscoveryContext.ProgressMessage = "Checking identification data...".GetCatalogString();
                _dbgUtils.PrintInfo("GUI: " + _networkDiscoveryContext.ProgressMessage);

                var identificationData = CheckFrequencyBand();

                // Only identification number 1 is accepted. The collecting flag is cleared before
                // the throw, and the generic Exception handler reports the error.
                if (identificationData.Number != 1)
                {
                    _networkDiscoveryContext.IsCollectingNetworkData = false;

                    var errorMessage = "Wrong network device".GetCatalogString();
                    throw new InvalidOperationException(errorMessage);
                }

                // Interruzione della stanza di configurazione prima di iniziare la procedura
                AbortOtherProcedures();

                _networkDiscoveryContext.ProgressMessage = "Programming coordinator data...".GetCatalogString();
                _dbgUtils.PrintInfo("GUI: " + _networkDiscoveryContext.ProgressMessage);

                // Consistency is set with a true first argument before the coordinator is
                // programmed. It is set back to false only at the end of the success path, so any
                // failure or an abort leaves it in the first state.
                _networkDiscoveryContext.UpdateConsistency(true, false);
                ProgramLocalNetworkDevice(_networkDiscoveryContext.Coordinator, identificationData, false, null);

                // When the reopen check reports failure, the task waits REMOTE_OPERATION_DELAY
                // before starting the procedure.
                var connectionRestreanctionSuccessful = CheckReopenCommunicationChannel(_networkDiscoveryContext);
                if (!connectionRestreanctionSuccessful)
                {
                    Task.Delay(REMOTE_OPERATION_DELAY).Wait();
                }

                _networkDiscoveryContext.ProgressMessage = "Starting network discovery procedure...".GetCatalogString();
                _dbgUtils.PrintInfo("GUI: " + _networkDiscoveryContext.ProgressMessage);

                CommunicationChannel.StartProcedure_NetworkDiscovery(_networkDiscoveryContext.ChannelIndex);

                _networkDiscoveryContext.ProgressMessage = "Collecting network link quality data...".GetCatalogString();
                _dbgUtils.PrintInfo("GUI: " + _networkDiscoveryContext.ProgressMessage);

                // Waits for the discovery procedure to reach its step, copying each state's
                // InternalMessage into the progress text. An Inactive final state counts as a
                // failure: it is cast to the discovery-specific state data and thrown.
                var lastProcedureStateData = CommunicationChannel.WaitUntilProcedureStep(ProcedureID.NetworkDiscovery, CancellationToken, false, psd => _networkDiscoveryContext.ProgressMessage = psd.InternalMessage);
                if (lastProcedureStateData.State == ProcedureState.Inactive)
                {
                    var lastStepProcedureStateData = (ProcedureStateData_NetworkDiscovery)lastProcedureStateData;
                    throw new ProcedureException_NetworkDiscovery(lastStepProcedureStateData);
                }

                _networkDiscoveryContext.ProgressMessage = "Reading network link quality data...".GetCatalogString();
                _dbgUtils.PrintInfo("GUI: " + _networkDiscoveryContext.ProgressMessage);

                ReadProcedureData();

                // The identifiers are validated while the channel is still open, because
                // validation reads table rows. The channel is then closed before the
                // invalid-identifier check, so it is closed in both outcomes.
                ValidateExpanderIdentifiers(out var hasInvalidIdentifiers, out var hasReplacedIdentifiers);

                CloseCommunicationChannel(true);

                if (hasInvalidIdentifiers)
                {
                    var invalidExpandersErrorMessage = "Invalid expanders found, procedure aborted".GetCatalogString();
                    throw new ProcedureException_NetworkDiscovery(invalidExpandersErrorMessage);
                }
                
                // Collecting has finished at this point. The flags change before the optional
                // warning and before the wait for the user.
                _networkDiscoveryContext.IsCollectingNetworkData = false;
                _networkDiscoveryContext.HasCollectedNetworkData = true;

                if (hasReplacedIdentifiers)
                {
                    var expanderTypeMismatchMessage = "Expander type mismatch, inconsistencies has been corrected".GetCatalogString();
                    _dialogService.ShowWarning(expanderTypeMismatchMessage, string.Empty);
                }
                
                // Blocks the background thread until UserActionCompleted completes. No timeout or
                // cancellation token is passed, so the task stays here until that handle is
                // signaled.
                _networkDiscoveryContext.UserActionCompleted.Wait();

                _networkDiscoveryContext.IsProgrammingTopologyData = true;

                _networkDiscoveryContext.ProgressMessage = "Connecting to coordinator...".GetCatalogString();
                _dbgUtils.PrintInfo("GUI: " + _networkDiscoveryContext.ProgressMessage);

                ReopenCommunicationChannel();

                // The abort flag is read only after the channel is reopened. Aborting sends
                // AbortProcedure and skips every topology write, so HasProgrammedTopologyData is
                // never set and consistency is never reset.
                if (_networkDiscoveryContext.AbortProcedure)
                {
                    _networkDiscoveryContext.ProgressMessage = "Aborting procedure...".GetCatalogString();
                    _dbgUtils.PrintInfo("GUI: " + _networkDiscoveryContext.ProgressMessage);

                    CommunicationChannel.AbortProcedure();
                }
                else
                {
                    _networkDiscoveryContext.ProgressMessage = "Programming topology data...".GetCatalogString();
                    _dbgUtils.PrintInfo("GUI: " + _networkDiscoveryContext.ProgressMessage);

                    // Identifiers are replaced and routing tables written before EndProcedureStep,
                    // so both are in place when the step ends.
                    UpdateExpanderIdentifiers();
                    WriteRoutingTables();

                    CommunicationChannel.EndProcedureStep();

                    // The second wait passes true as its third argument. Any nonzero RawResult
                    // ends the task with the state's InternalMessage as the error.
                    lastProcedureStateData = CommunicationChannel.WaitUntilProcedureStep(ProcedureID.NetworkDiscovery, CancellationToken, true, psd => _networkDiscoveryContext.ProgressMessage = psd.InternalMessage);
                    if (lastProcedureStateData.RawResult != 0)
                    {
                        throw new ProcedureException_NetworkDiscovery(lastProcedureStateData.InternalMessage);
                    }

                    _networkDiscoveryContext.ProgressMessage = "Rebooting...".GetCatalogString();
                    _dbgUtils.PrintInfo("GUI: " + _networkDiscoveryContext.ProgressMessage);

                    // Il reset deve avvenire dopo aver scritto le tabelle di routing perché eventuali tabelle di routing errate causano datagrammi consecutivi
                    CommunicationChannel.Reset();

                    // The channel is closed across the reset. The 10-second delay gives the device
                    // time to reboot before the reopen.
                    CloseCommunicationChannel(false);
                    Task.Delay(10_000).Wait();

                    _networkDiscoveryContext.ProgressMessage = "Reconnecting...".GetCatalogString();
                    _dbgUtils.PrintInfo("GUI: " + _networkDiscoveryContext.ProgressMessage);

                    ReopenCommunicationChannel();

                    _networkDiscoveryContext.ProgressMessage = "Reading back network devices data".GetCatalogString();
                    _dbgUtils.PrintInfo("GUI: " + _networkDiscoveryContext.ProgressMessage);

                    // Per evitare timeout questa operazione deve avvenire prima di `ProcedureID.ReadRAM`, con il reset è più sicuro quindi farlo prima 
                    ReadNetworkDevicesData();
                    
                    // Poll randagio per aspettare che il coordinatore ricambi la macchina a stati
                    Task.Delay(10_000).Wait();
                    // The return values of both checks are ignored, so a failed check does not
                    // stop the task. Together with the delays, this adds 30 seconds after the
                    // read-back.
                    CommunicationChannel.CheckConnection();
                    Task.Delay(10_000).Wait();
                    CommunicationChannel.CheckConnection();
                    Task.Delay(10_000).Wait();

                    _networkDiscoveryContext.ProgressMessage = "Network discovery completed".GetCatalogString();
                    _dbgUtils.PrintInfo("GUI: " + _networkDiscoveryContext.ProgressMessage);

                    // Flags and consistency are updated only after every step above has succeeded.
                    _networkDiscoveryContext.IsProgrammingTopologyData = false;
                    _networkDiscoveryContext.HasProgrammedTopologyData = true;

                    _networkDiscoveryContext.UpdateConsistency(false, false);
                }
            }
            catch (ProcedureException_NetworkDiscovery procEx)
            {
                // Each handler logs the message and passes it to SetError without rethrowing, so
                // the background action always ends normally.
                _dbgUtils.PrintError("ProcedureException_NetworkDiscovery=" + procEx.Message);
                _networkDiscoveryContext.SetError(procEx.Message);
            }
            catch (InvalidAnswerException invalEx)
            {
                var message = invalEx.Message;
                _dbgUtils.PrintError("InvalidAnswerException=" + message);

                // A disconnected dongle gets extra localized advice appended, asking the user to
                // re-read the system information before retrying.
                if (invalEx.AnswerCode == AnswerCode.Dongle_Disconnected)
                {
                    message += " - Unexpected interruption.\n".GetCatalogString() + "Before retrying the discovery, please collect and verify the system information from the coordinator.".GetCatalogString();
                }
                
                _networkDiscoveryContext.SetError(message);
            }
            catch (IOException ioEx)
            {
                _dbgUtils.PrintError("IOException=" + ioEx.Message);
                _networkDiscoveryContext.SetError(ioEx.Message);
            }
            catch (Exception ex)
            {
                _dbgUtils.PrintError("Exception=" + ex.Message);
                _networkDiscoveryContext.SetError(ex.Message);
            }
            finally
            {
                // Runs on every path, including success and abort: the channel is closed and then
                // reopened. On success this is a second reopen after the one inside the try block.
                CloseCommunicationChannel(false);
                ReopenCommunicationChannel();

                UpdateLastModifications(_currentSystem, false);
            }
        }
        
        /// <summary>
        /// Both OnError and OnAbort report the given message through the same context SetError.
        /// </summary>
        protected override void OnError(string message)
        {
            _dbgUtils.PrintError("OnError=" + message);
            _networkDiscoveryContext.SetError(message);
        }
        
        protected override void OnAbort(string message)
        {
            _dbgUtils.PrintError("OnAbort=" + message);
            _networkDiscoveryContext.SetError(message);
        }

        #endregion

        #region Procedure data

        /// <summary>
        /// Reads the discovery audit data for 16 rows. Each row needs its own write, step advance
        /// and read, in that order. Command rows on the device count from 1, while the context is
        /// indexed from 0. For example, dKeyIndex 0 requests row 1 and dKeyIndex 15 requests row
        /// 16.
        /// </summary>
        private void ReadProcedureData()
        {
            var timer = new Stopwatch();
            
            StartAndTimestamp(nameof(ReadProcedureData), timer);

            for (byte dKeyIndex = 0; dKeyIndex < 16; dKeyIndex++)
            {
                var commandRowIndex = Convert.ToByte(dKeyIndex + 1);
                CommunicationChannel.WriteProcedureData_NetworkDiscovery_ReadAuditData(commandRowIndex);
                CommunicationChannel.NextProcedureStep();

                var data = CommunicationChannel.ReadProcedureData();
                _networkDiscoveryContext.SetNetworkDeviceLinkQualityData(dKeyIndex, data);
            }
            
            StopAndTimestamp(nameof(ReadProcedureData), timer);
        }

        /// <summary>
        /// For each expander, reads row ExpanderNumber - 1 of the operational devices table and
        /// compares byte 1 with the expected operational subtype. For example, ExpanderNumber 3
        /// reads row 2. A mismatch that maps to a known identifier sets the replaced flag if the
        /// swap is allowed, otherwise the invalid flag. A fetched value that maps to no identifier
        /// sets neither flag. Nothing is changed here.
        /// </summary>
        private void ValidateExpanderIdentifiers(out bool hasInvalidIdentifiers, out bool hasReplacedIdentifiers)
        {
            hasInvalidIdentifiers = false;
            hasReplacedIdentifiers = false;

            foreach (var networkDevice in _networkDiscoveryContext.NetworkDevices)
            {
                if (networkDevice.Identifier.IsExpander())
                {
                    var expanderDeviceType = networkDevice.Identifier.GetDeviceType();
                    var expanderIdentifier = networkDevice.Identifier.GetDeviceSubtype_Operational();

                    var tableRowIndex = (ushort)(networkDevice.ExpanderNumber!.Value - 1);
                    var tableRowData = CommunicationChannel.ReadTableRow(TableID.Devices_Operational, tableRowIndex);
                    var fetchedIdentifier = tableRowData[1];

                    if (fetchedIdentifier != expanderIdentifier)
                    {
                        var identifierFetchSuccessful = DeviceIdentifierHelper.TryGetIdentifier(expanderDeviceType, fetchedIdentifier, out var fetchedDeviceIdentifier);

                        if (identifierFetchSuccessful)
                        {
                            if (networkDevice.Identifier.IsReplaceableWith(fetchedDeviceIdentifier, _networkDiscoveryContext.Coordinator.Identifier, _internalRelease))
                            {
                                hasReplacedIdentifiers = true;
                            }
                            else
                            {
                                hasInvalidIdentifiers = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Repeats the same table reads after the user step instead of reusing the validation
        /// results. Each recognized mismatch is handed to TryReplaceNetworkDeviceIdentifier with
        /// the internal release, and the outcome is not checked here.
        /// </summary>
        private void UpdateExpanderIdentifiers()
        {
            foreach (var networkDevice in _networkDiscoveryContext.NetworkDevices)
            {
                if (networkDevice.Identifier.IsExpander())
                {
                    var expanderDeviceType = networkDevice.Identifier.GetDeviceType();
                    var expanderIdentifier = networkDevice.Identifier.GetDeviceSubtype_Operational();

                    var tableRowIndex = (ushort)(networkDevice.ExpanderNumber!.Value - 1);
                    var tableRowData = CommunicationChannel.ReadTableRow(TableID.Devices_Operational, tableRowIndex);
                    var fetchedIdentifier = tableRowData[1];

                    if (fetchedIdentifier != expanderIdentifier)
                    {
                        var identifierFetchSuccessful = DeviceIdentifierHelper.TryGetIdentifier(expanderDeviceType, fetchedIdentifier, out var fetchedDeviceIdentifier);
                        if (identifierFetchSuccessful)
                        {
                            _dataContext.TryReplaceNetworkDeviceIdentifier(networkDevice, fetchedDeviceIdentifier, _internalRelease);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends one 32-byte routing table for each of the 16 rows. Each command row index is one
        /// more than the row index, as in ReadProcedureData.
        /// </summary>
        private void WriteRoutingTables()
        {
            var timer = new Stopwatch();
            
            StartAndTimestamp(nameof(WriteRoutingTables), timer);

            for (byte dKeyIndex = 0; dKeyIndex < 16; dKeyIndex++)
            {
                var routingTable = _networkDiscoveryContext.RoutingTables[dKeyIndex];

                // There are two bytes per expander: HopA goes at 2*i and HopB at 2*i+1, and a null
                // hop is written as 0. For example, expander 5 fills bytes 10 and 11.
                var data = new byte[32];

                for (byte expanderIndex = 0; expanderIndex < 16; expanderIndex++)
                {
                    var byteIndex = Convert.ToByte(2 * expanderIndex);
                    var nextByteIndex = Convert.ToByte(byteIndex + 1);

                    data[byteIndex] = routingTable[expanderIndex].HopA.GetValueOrDefault();
                    data[nextByteIndex] = routingTable[expanderIndex].HopB.GetValueOrDefault();
                }

                var commandRowIndex = Convert.ToByte(dKeyIndex + 1);
                CommunicationChannel.WriteProcedureData_NetworkDiscovery_WriteRoutingTable(commandRowIndex, data);
                CommunicationChannel.NextProcedureStep();

                var result = CommunicationChannel.ReadProcedureData();
            }

            StopAndTimestamp(nameof(WriteRoutingTables), timer);
        }

        /// <summary>
        /// Reads rows 0 to 15 from both the operational devices table and the network status table.
        /// The helper returns null for a row that yields no device, and those rows are skipped. The
        /// collected list is passed to the context in a single UpdateDeviceData call.
        /// </summary>
        private void ReadNetworkDevicesData()
        {
            var timer = new Stopwatch();

            StartAndTimestamp(nameof(ReadNetworkDevicesData), timer);

            var networkDevices = new List<NetworkDeviceModel>();
            for (byte tableRowIndex = 0; tableRowIndex < 16; tableRowIndex++)
            {
                var operationalTableRow = CommunicationChannel.ReadTableRow(TableID.Devices_Operational, tableRowIndex);
                var systemStatusTableRow = CommunicationChannel.ReadTableRow(TableID.SystemStatus_Network, tableRowIndex);

                var networkDevice = NetworkDeviceModelHelper.CreateInstance(tableRowIndex, operationalTableRow, systemStatusTableRow);
                if (networkDevice is not null)
                {
                    networkDevices.Add(networkDevice);
                }
            }

            _networkDiscoveryContext.UpdateDeviceData(networkDevices);
            StopAndTimestamp(nameof(ReadNetworkDevicesData), timer);
        }
        #endregion
    }
}
