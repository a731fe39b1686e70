/*
 * Runs the whole network discovery on a background worker, using the NetworkDiscoveryContext as
 * the only channel to the UI. It connects, accepts only a device whose identification number is 1,
 * programs the coordinator and then has the devices collect link-quality data. It reads 16
 * responses into the context and closes the channel while it waits for the user's decision. After
 * the wait it either aborts the procedure or writes the 16 routing tables, resets the network and
 * reads back each device's data. Known failures become context errors, and the channel is always
 * closed, reopened and the modifications recorded at the end.
 */
using GalraDor.TaurusConfigurator.Data.Algorithms;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models.Jobs.Project;
using GalraDor.TaurusConfigurator.Data.Models.Collections;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.NetworkDiscovery;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Threading.Tasks;
using GalraDor.TaurusConfigurator.Data.Models;
using System.IO;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;

namespace GalraDor.TaurusConfigurator.Services.Tasks.NetworkDevices
{
    public class NetworkDiscoveryTask : TableEditorTaskBase
    {
        private const int MAX_STEPS = 8;

        private readonly NetworkDiscoveryContext _networkDiscoveryContext;
        /// <summary>
        /// Holds the last connection message passed in by the base class.
        /// </summary>
        private string _progressMessage;

        public override string Title
        {
            get { return GettextHelper.Catalog.GetString("Network discovery"); }
        }

        public NetworkDiscoveryTask(NetworkDiscoveryContext networkDiscoveryContext, Channel communicationChannel, IApplicationParameters applicationParams)
            : base(communicationChannel, applicationParams, ConnectionMode.AskForChSys, networkDiscoveryContext.Coordinator.System, networkDiscoveryContext.Coordinator)
        {
            Debug.Assert(networkDiscoveryContext != null);

            _networkDiscoveryContext = networkDiscoveryContext;
            _dbgUtils = new Tasks.DebugUtilities("NetworkDiscoveryTask");
        }

        /// <summary>
        /// Connection attempts already count as part of the collecting phase, so the busy flag is
        /// raised before Step 1.
        /// </summary>
        protected override void ReportConnectionAttemptStart(string connectingMessage)
        {
            _progressMessage = connectingMessage;
            _networkDiscoveryContext.IsCollectingNetworkData = true;
            _networkDiscoveryContext.ProgressMessage = _progressMessage;

            _dbgUtils.PrintInfo("GUI: " + _networkDiscoveryContext.ProgressMessage);
        }

        protected override void ReportConnectionAttemptStop()
        {
            _networkDiscoveryContext.ProgressMessage = String.Empty;
        }

        protected override void BackgroundAction()
        {
            _networkDiscoveryContext.IsCollectingNetworkData = true;

            try
            {
                // Step 1
                _networkDiscoveryContext.ProgressMessage = GettextHelper.Catalog.GetString("Connecting to network device...");
                _dbgUtils.PrintInfo("GUI: " + _networkDiscoveryContext.ProgressMessage);
                bool isConnected = CommunicationChannel.CheckConnection();
                if (!isConnected)
                    throw new IOException(GettextHelper.Catalog.GetString("Could not connect to network device on '{0}'", CommunicationChannel.GetType().Name));

                // Step 2
                _networkDiscoveryContext.ProgressMessage = GettextHelper.Catalog.GetString("Checking identification data...");
                _dbgUtils.PrintInfo("GUI: " + _networkDiscoveryContext.ProgressMessage);
                Communication.PCInterface.IdentificationData idData = CheckFrequencyBand();
                // Any identification number other than 1 ends the run before the coordinator is
                // touched.
                if (idData.Number != 1)
                {
                    _networkDiscoveryContext.IsCollectingNetworkData = false;
                    throw new InvalidOperationException(GettextHelper.Catalog.GetString("Wrong network device"));
                }

                // Step 3
                AbortOtherProcedures();

                // Step 4
                _networkDiscoveryContext.ProgressMessage = GettextHelper.Catalog.GetString("Programming coordinator data...");
                _dbgUtils.PrintInfo("GUI: " + _networkDiscoveryContext.ProgressMessage);
                // Marks discovery as needed before anything is written, so an interrupted run
                // stays flagged.
                _networkDiscoveryContext.UpdateConsistency(true, false);
                ProgramLocalNetworkDevice(_networkDiscoveryContext.Coordinator, idData, false, null);

                // Step 5
                bool wasReopened = CheckReopenCommunicationChannel(_networkDiscoveryContext);
                // The remote-operation delay is only waited when the channel was not reopened.
                if (!wasReopened)
                    Task.Delay(REMOTE_OPERATION_DELAY).Wait();

                // Step 6
                _networkDiscoveryContext.ProgressMessage = GettextHelper.Catalog.GetString("Starting network discovery procedure...");
                _dbgUtils.PrintInfo("GUI: " + _networkDiscoveryContext.ProgressMessage);
                // Uses the channel index chosen on the context before the task reached this step.
                CommunicationChannel.StartProcedure_NetworkDiscovery(_networkDiscoveryContext.ChannelIndex);

                // Step 7
                _networkDiscoveryContext.ProgressMessage = GettextHelper.Catalog.GetString("Collecting network link quality data...");
                _dbgUtils.PrintInfo("GUI: " + _networkDiscoveryContext.ProgressMessage);
                // Blocks until the procedure reaches its next step or the token is cancelled, and
                // mirrors the device's internal messages into the progress text meanwhile.
                ProcedureStateData psd = CommunicationChannel.WaitUntilProcedureStep(ProcedureID.NetworkDiscovery, CancellationToken,
                    progressCallback: stateData => _networkDiscoveryContext.ProgressMessage = stateData.InternalMessage);

                // Step 8
                if (psd.State == ProcedureState.Inactive)
                {
                    ProcedureStateData_NetworkDiscovery psdnd;
                    psdnd = (ProcedureStateData_NetworkDiscovery)psd;
                    throw new ProcedureException_NetworkDiscovery(psdnd);
                }
                _networkDiscoveryContext.ProgressMessage = GettextHelper.Catalog.GetString("Reading network link quality data...");
                _dbgUtils.PrintInfo("GUI: " + _networkDiscoveryContext.ProgressMessage);
                ReadProcedureData();

                _networkDiscoveryContext.IsCollectingNetworkData = false;
                _networkDiscoveryContext.HasCollectedNetworkData = true;

                // The channel is closed while the user decides, and Step 9 reopens it before any
                // further command.
                CloseCommunicationChannel(true);

                // Waits with no timeout, so the worker blocks until the UI side sets the event; it
                // is never reset here.
                _networkDiscoveryContext.UserActionCompleted.Wait();
                _networkDiscoveryContext.IsProgrammingTopologyData = true;

                // Step 9
                _networkDiscoveryContext.ProgressMessage = GettextHelper.Catalog.GetString("Connecting to coordinator...");
                _dbgUtils.PrintInfo("GUI: " + _networkDiscoveryContext.ProgressMessage);
                ReopenCommunicationChannel();

                // On abort the procedure is cancelled on the device, and neither the completion
                // flags nor the consistency flags are changed.
                if (_networkDiscoveryContext.AbortProcedure)
                {
                    _networkDiscoveryContext.ProgressMessage = GettextHelper.Catalog.GetString("Aborting procedure...");
                    _dbgUtils.PrintInfo("GUI: " + _networkDiscoveryContext.ProgressMessage);
                    CommunicationChannel.AbortProcedure();
                }
                else
                {
                    // Step 10
                    _networkDiscoveryContext.ProgressMessage = GettextHelper.Catalog.GetString("Programming topology data...");
                    _dbgUtils.PrintInfo("GUI: " + _networkDiscoveryContext.ProgressMessage);
                    WriteRoutingTables();
                    CommunicationChannel.EndProcedureStep();

                    // The procedure result must equal the Success code; any other raw result
                    // becomes a discovery error carrying the device's message.
                    psd = CommunicationChannel.WaitUntilProcedureStep(ProcedureID.NetworkDiscovery, CancellationToken, zeroResultExpected: true,
                        progressCallback: stateData => _networkDiscoveryContext.ProgressMessage = stateData.InternalMessage);
                    if (psd.RawResult != (byte)ProcedureResult_NetworkDiscovery.Success)
                        throw new ProcedureException_NetworkDiscovery(psd.InternalMessage);

                    // Step 11
                    _networkDiscoveryContext.ProgressMessage = GettextHelper.Catalog.GetString("Rebooting...");
                    _dbgUtils.PrintInfo("GUI: " + _networkDiscoveryContext.ProgressMessage);
                    CommunicationChannel.Reset();

                    CloseCommunicationChannel(false);

                    // The fixed waits after the reset add up to 40 seconds: 10 here and three more
                    // 10-second waits after the read-back.
                    Task.Delay(10000).Wait();

                    // Step 12
                    _networkDiscoveryContext.ProgressMessage = GettextHelper.Catalog.GetString("Reconnecting...");
                    _dbgUtils.PrintInfo("GUI: " + _networkDiscoveryContext.ProgressMessage);
                    ReopenCommunicationChannel();

                    // Step 13
                    _networkDiscoveryContext.ProgressMessage = GettextHelper.Catalog.GetString("Reading back network devices data");
                    _dbgUtils.PrintInfo("GUI: " + _networkDiscoveryContext.ProgressMessage);
                    ReadNetworkDevicesData();

                    Task.Delay(10000).Wait();
                    CommunicationChannel.CheckConnection();
                    Task.Delay(10000).Wait();
                    CommunicationChannel.CheckConnection();
                    Task.Delay(10000).Wait();

                    // Step 14
                    _networkDiscoveryContext.ProgressMessage = GettextHelper.Catalog.GetString("Network discovery completed");
                    _dbgUtils.PrintInfo("GUI: " + _networkDiscoveryContext.ProgressMessage);

                    _networkDiscoveryContext.IsProgrammingTopologyData = false;
                    _networkDiscoveryContext.HasProgrammedTopologyData = true;
                    // Clears the discovery flag only on this successful path.
                    _networkDiscoveryContext.UpdateConsistency(false, false);
                }
            }
            catch (ProcedureException_NetworkDiscovery ex)
            {
                _dbgUtils.PrintError("ProcedureException_NetworkDiscovery=" + ex.Message);
                _networkDiscoveryContext.SetError(ex.Message);
            }
            catch (InvalidAnswerException ex)
            {
                string msg = ex.Message;
                _dbgUtils.PrintError("InvalidAnswerException=" + msg);
                // A disconnected dongle gets extra advice added to the message, because the run
                // may have stopped partway through programming.
                if (ex.AnswerCode == AnswerCode.Dongle_Disconnected)
                    msg += String.Concat(GettextHelper.Catalog.GetString(" - Unexpected interruption.\n"), GettextHelper.Catalog.GetString("Before retrying the discovery, please collect and verify the system information from the coordinator."));
                _networkDiscoveryContext.SetError(msg);
            }
            catch (IOException ex)
            {
                _dbgUtils.PrintError("IOException=" + ex.Message);
                _networkDiscoveryContext.SetError(ex.Message);
            }
            finally
            {
                // Clean-up
                CloseCommunicationChannel(false);
                ReopenCommunicationChannel();
                UpdateLastModifications(_currentSystem, exporting: false);
            }
        }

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

        /// <summary>
        /// For each destination index i from 0 to 15, the request goes to expander number i + 1,
        /// the procedure is stepped, and the response is stored as matrix row i; index 0 is
        /// expander 1.
        /// </summary>
        private void ReadProcedureData()
        {
            var sw = new Stopwatch();
            StartAndTimestamp("ReadProcedureData", sw);

            // Read link quality data for all network devices
            for (byte i = 0; i < 16; i++)
            {
                byte destExpanderNumber = Convert.ToByte(i + 1);
                CommunicationChannel.WriteProcedureData_NetworkDiscovery_ReadAuditData(destExpanderNumber);
                CommunicationChannel.NextProcedureStep();
                var linkQualityData = CommunicationChannel.ReadProcedureData();
                _networkDiscoveryContext.SetNetworkDeviceLinkQualityData(i, linkQualityData);
            }

            StopAndTimestamp("ReadProcedureData", sw);
        }

        /// <summary>
        /// Writes a table for each of the 16 destinations, stepping the procedure after each write
        /// and reading its answer before the next one.
        /// </summary>
        private void WriteRoutingTables()
        {
            var sw = new Stopwatch();
            StartAndTimestamp("WriteRoutingTables", sw);

            // Write routing table for each destination expander
            for (byte i = 0; i < 16; i++)
            {
                NetworkDeviceRoutingTable ndRouteTable = _networkDiscoveryContext.RoutingTables[i];

                // Copy the route table into the expected buffer
                var rawData = new byte[32];
                for (byte ri = 0; ri < 16; ri++)
                {
                    byte b = Convert.ToByte(2 * ri);                                // 'b' is the first byte containing info for this zone
                    byte b2 = Convert.ToByte(b + 1);                                // 'b2' is the second byte containing info for this zone

                    rawData[b] = ndRouteTable[ri].HopA.GetValueOrDefault();
                    rawData[b2] = ndRouteTable[ri].HopB.GetValueOrDefault();
                }

                byte destExpanderNumber = Convert.ToByte(i + 1);
                CommunicationChannel.WriteProcedureData_NetworkDiscovery_WriteRoutingTable(destExpanderNumber, rawData);
                CommunicationChannel.NextProcedureStep();
                var result = CommunicationChannel.ReadProcedureData();
                // Ignore result
            }

            StopAndTimestamp("WriteRoutingTables", sw);
        }

        /// <summary>
        /// Reads both configuration table rows for device rows 0 to 15, then pushes all models to
        /// the UI in a single dispatched update.
        /// </summary>
        private void ReadNetworkDevicesData()
        {
            var sw = new Stopwatch();
            StartAndTimestamp("ReadNetworkDevicesData", sw);

            // Read network devices configuration tables
            var deviceModels = new List<Data.Models.NetworkDeviceModel>();
            for (byte i = 0; i < 16; i++)
            {
                // Unlike the procedure calls above, rows are addressed by i itself, not by i + 1.
                var nd1Data = CommunicationChannel.ReadTableRow(TableID.NetworkDevice_Table1, i);
                var nd2Data = CommunicationChannel.ReadTableRow(TableID.NetworkDevice_Table2, i);

                // Create device model
                var deviceModel = NetworkDeviceModelHelper.CreateInstance(i, nd1Data, nd2Data);
                // Rows that give no model are left out, so their devices keep their previous
                // values.
                if (deviceModel != null)
                    deviceModels.Add(deviceModel);
            }
            // Update UI data
            _networkDiscoveryContext.UpdateDeviceData(deviceModels);

            StopAndTimestamp("ReadNetworkDevicesData", sw);
        }
    }
}
