/*
 * Programs a coordinator and its expanders in one background run, reporting state through the
 * shared programming context rather than through a progress callback. It checks the connection,
 * waits for the coordinator to start, verifies identity and programs the coordinator locally if it
 * is flagged. It then waits for network synchronization and programs each flagged expander
 * remotely, recording channel and command failures for each device instead of stopping. If at
 * least one expander succeeds, the coordinator's network device tables are rewritten. The context
 * ends either completed or with an error listing the failed expanders, and last modifications are
 * refreshed however the run ends.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.RemoteOperation;
using GalraDor.TaurusConfigurator.Services.KnowledgeBase;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace GalraDor.TaurusConfigurator.Services.Tasks.NetworkDevices
{
    /// <summary>
    /// Programs the coordinator first and then every expander that needs programming over the
    /// remote channel, collecting errors for each device instead of stopping at the first one.
    /// </summary>
    public class NetworkDevicesProgrammingTask : RemoteTableEditorTaskBase
    {
        /// <summary>
        /// Shared with the UI side: this task writes ProgressMessage, the IsProgrammingDevices and
        /// HasProgrammedDevices flags, and any error into it.
        /// </summary>
        private readonly NetworkDevicesProgrammingContext _programmingContext;

        public override string Title => GettextHelper.Catalog.GetString("Network devices programming");

        // ---------------------------------------------------------------------
        // Constructors
        // ---------------------------------------------------------------------

        public NetworkDevicesProgrammingTask(NetworkDevicesProgrammingContext programmingContext,
                                             Channel communicationChannel,
                                             IApplicationParameters applicationParams)
            : base(communicationChannel, applicationParams, ConnectionMode.AskForChSys, programmingContext.Coordinator.System, programmingContext.Coordinator)
        {
            Debug.Assert(programmingContext != null);

            _programmingContext = programmingContext;
            _dbgUtils = new DebugUtilities("NetworkDevicesProgrammingTask");
        }

        // ---------------------------------------------------------------------
        // Protected methods
        // ---------------------------------------------------------------------

        protected override void BackgroundAction()
        {
            IEnumerable<NetworkDeviceViewModel> updatedDevices = _programmingContext.NetworkDevices.Where(nd => nd.NeedProgramming).ToList();

            // The flags are set before the try so the context shows a run in progress even if the
            // first connection check throws.
            _programmingContext.IsProgrammingDevices = true;
            _programmingContext.HasProgrammedDevices = false;

            try
            {
                _programmingContext.ProgressMessage = GettextHelper.Catalog.GetString("Connecting to network device...");
                _dbgUtils.PrintInfo($"GUI: {_programmingContext.ProgressMessage}");
                // A failed check becomes an IOException, which the outer catch turns into the
                // context error.
                bool connOk = CommunicationChannel.CheckConnection();
                if (!connOk)
                {
                    throw new IOException(GettextHelper.Catalog.GetString("Could not connect to network device on '{0}'", CommunicationChannel.GetType().Name));
                }

                // Wait until local connection is available
                _programmingContext.ProgressMessage = GettextHelper.Catalog.GetString("Wait for coordinator startup...");
                _dbgUtils.PrintInfo($"GUI: {_programmingContext.ProgressMessage}");
                // Receives the task's cancellation token so an abort can end the wait.
                CommunicationChannel.WaitUntilConnection(CancellationToken);

                // Check identification data
                _programmingContext.ProgressMessage = GettextHelper.Catalog.GetString("Checking identification data...");
                _dbgUtils.PrintInfo($"GUI: {_programmingContext.ProgressMessage}");
                // Identity is checked at number 1, and the returned data is reused when
                // programming the coordinator locally.
                IdentificationData coordinatorIdentificationData = CheckIdentificationData(1, true);

                AbortOtherProcedures();

                // First requires at least one coordinator in the set. Otherwise it throws
                // InvalidOperationException, which the catch clauses below do not handle, so the
                // exception leaves BackgroundAction after the finally block runs.
                NetworkDeviceViewModel coordinator = _programmingContext.NetworkDevices.First(nd => DeviceIdentifierHelper.IsCoordinator(nd.Identifier));
                TrySetRedundancyAlignmentRequired(coordinator);

                if (coordinator.NeedProgramming)
                {
                    _programmingContext.ProgressMessage = GettextHelper.Catalog.GetString("Programming coordinator data...");
                    _dbgUtils.PrintInfo($"GUI: {_programmingContext.ProgressMessage}");
                    // Passes false for last modifications because the finally block updates them
                    // once for the whole run.
                    ProgramLocalNetworkDevice(coordinator, coordinatorIdentificationData, updateLastModifications: false);

                    // View-model changes are sent through the UI dispatcher because this method
                    // runs on the background thread.
                    PlatformServices.Dispatcher.InvokeOnUI(() =>
                    {
                        coordinator.Properties.NeedProgramming = false;
                        _dataContext.UpdateNetworkDevice(coordinator, true, true);
                    });

                    // Check if it is needed to open the channel (needed for serial and BT because the programming makes a reset)
                    // This needs to be done because ReopenCommunicationChannel does a reset
                    if (!CheckReopenCommunicationChannel(_programmingContext))
                    {
                        // Just wait:
                        Task.Delay(REMOTE_OPERATION_DELAY).Wait();
                    }
                }

                // Program the expanders that need programming, as the coordinator above
                IEnumerable<NetworkDeviceViewModel> remoteDevices = _programmingContext.NetworkDevices.Where(nd => !DeviceIdentifierHelper.IsCoordinator(nd.Identifier) && nd.NeedProgramming);
                // remoteDevices is a deferred query that each Count() and the foreach evaluate
                // again. totalCount is taken before any NeedProgramming flag is cleared in the
                // loop.
                List<NetworkDeviceViewModel> devicesWithErrors = new List<NetworkDeviceViewModel>();
                List<string> errorMessages = new List<string>();
                // Set by the first expander that programs without error; one success is enough to
                // refresh the coordinator's tables afterwards.
                bool campaignStarted = false;

                if (remoteDevices.Count() > 0)
                {
                    _programmingContext.ProgressMessage = GettextHelper.Catalog.GetString("Waiting for network synchronization...");
                    _dbgUtils.PrintInfo($"GUI: {_programmingContext.ProgressMessage}");
                    // Skipped when no expander needs programming. A failed wait becomes a
                    // TimeoutException that the outer catch handles, so no expander is attempted.
                    bool networkSync = WaitNetworkSynchronization();
                    if (!networkSync)
                    {
                        throw new TimeoutException(GettextHelper.Catalog.GetString("Network has not synchronized correctly"));
                    }
                }

                // count runs from 1 to totalCount for the progress text; for example, three
                // expanders give "(1 of 3)", "(2 of 3)" and "(3 of 3)".
                int count = 1;
                int totalCount = remoteDevices.Count();
                foreach (NetworkDeviceViewModel remoteDevice in remoteDevices)
                {
                    _programmingContext.ProgressMessage = GettextHelper.Catalog.GetString("Programming expander #{0} ({1} of {2})...", remoteDevice.ExpanderNumber.Value, count, totalCount);
                    _dbgUtils.PrintInfo($"GUI: {_programmingContext.ProgressMessage}");

                    try
                    {
                        // The three table rewrites run inside one remote programming operation
                        // addressed by this expander's number.
                        ExecuteRemoteProgramming(remoteDevice.ExpanderNumber.Value, () =>
                        {
                            RewriteRemoteSystemTable(remoteDevice.System);
                            RewriteRemoteNetworkDeviceTables(remoteDevice);
                            RewriteRemoteChildDeviceTables(remoteDevice);
                        });

                        PlatformServices.Dispatcher.InvokeOnUI(() =>
                        {
                            remoteDevice.Properties.NeedProgramming = false;
                            _dataContext.UpdateNetworkDevice(remoteDevice, true, true);
                        });

                        campaignStarted = true;
                    }
                    catch (ChannelException ex)
                    {
                        // Channel and command failures are recorded and the loop moves on to the
                        // next expander. Any other exception type leaves the loop and reaches the
                        // outer catches or escapes.
                        devicesWithErrors.Add(remoteDevice);
                        errorMessages.Add(ex.Message);
                    }
                    catch (ProcedureException_RemoteOperation_Command ex)
                    {
                        devicesWithErrors.Add(remoteDevice);
                        errorMessages.Add(ex.Message);
                    }

                    // Wait a couple of seconds 
                    if (count < totalCount)
                    {
                        // The pause and the increment happen only between expanders, so no delay
                        // follows the last one.
                        Task.Delay(REMOTE_OPERATION_DELAY).Wait();
                        count++;
                    }
                }

                // Runs whenever at least one expander succeeded, even if others failed.
                if (campaignStarted)
                {
                    _programmingContext.ProgressMessage = GettextHelper.Catalog.GetString("Updating coordinator data...");
                    _dbgUtils.PrintInfo($"GUI: {_programmingContext.ProgressMessage}");
                    ProgramLocalNetworkDevice_NetworkDeviceTables(_programmingContext.Coordinator, 0);
                }
                // A run with no flagged expanders also counts as complete.
                if (devicesWithErrors.Count == 0)
                {
                    // Workaround for issue in NetworkDevices_20200430_Cable.cnd20
                    if (HasBug(_programmingContext.NetworkDevices, FirmwareBug.Bug_202004xx_SynchronizationTiming))
                    {
                        // When HasBug reports the synchronization-timing bug for these devices,
                        // the run waits 10 s three times with a connection check between waits,
                        // about 30 s in all, before reporting completion.
                        Task.Delay(10000).Wait();
                        CommunicationChannel.CheckConnection();
                        Task.Delay(10000).Wait();
                        CommunicationChannel.CheckConnection();
                        Task.Delay(10000).Wait();
                    }

                    _programmingContext.ProgressMessage = GettextHelper.Catalog.GetString("Network devices programming completed");
                    _dbgUtils.PrintInfo($"GUI: {_programmingContext.ProgressMessage}");

                    // Only a fully successful run sets HasProgrammedDevices; the failure branch
                    // below does not change these flags itself.
                    _programmingContext.IsProgrammingDevices = false;
                    _programmingContext.HasProgrammedDevices = true;
                }
                else
                {
                    // Example: failures on expanders 2 and 5 give "#2, #5".
                    IEnumerable<string> failedExpanderNumbers = devicesWithErrors.Select(nd => "#" + nd.ExpanderNumber.Value.ToString());
                    string failedData = string.Join(", ", failedExpanderNumbers);

                    string errorMessage = GettextHelper.Catalog.GetString("Unable to program the following expanders: {0}", failedData);
                    // Exception messages are appended only in internal releases, one per line with
                    // a "- " prefix, in the same order as the expander list.
                    if (_internalRelease)
                    {
                        foreach (string ex in errorMessages)
                        {
                            errorMessage += "\n- " + ex;
                        }
                    }

                    _programmingContext.SetError(errorMessage);
                }
            }
            catch (IOException ex)
            {
                // Among the IOExceptions caught here is the connection failure thrown above.
                _programmingContext.SetError(ex.Message);
            }
            catch (TimeoutException ex)
            {
                // Among the TimeoutExceptions caught here is the synchronization failure thrown
                // above.
                _programmingContext.SetError(ex.Message);
            }
            finally
            {
                // Update last modifications, just in case somebody tried to do other action with the system afterwards
                UpdateLastModifications(_currentSystem, isConfigurationStateActive: false);
            }
        }

        protected override void OnError(string message)
        {
            // Error reports from the base class go into the context, so the UI shows them the same
            // way as run errors.
            _dbgUtils.PrintError($"OnError={message}");
            _programmingContext.SetError(message);
        }

        protected override void OnAbort(string message)
        {
            // Abort reports are routed into the context error in the same way.
            _dbgUtils.PrintError($"OnAbort={message}");
            _programmingContext.SetError(message);
        }

        protected override void ReportConnectionAttemptStart(string connectingMessage)
        {
            // Show progress while we try to connect. It usually means we are reconnecting after a reopening.
            _programmingContext.IsProgrammingDevices = true;
            // A reconnect attempt is shown as an ongoing run, with the connecting text as
            // progress, before the base behaviour runs.
            _programmingContext.HasProgrammedDevices = false;

            _programmingContext.ProgressMessage = connectingMessage;
            _dbgUtils.PrintInfo($"GUI: {_programmingContext.ProgressMessage}");

            base.ReportConnectionAttemptStart(connectingMessage);
        }
    }
}
