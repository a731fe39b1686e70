/*
 * Programs every network device in the context over one channel. The steps are: check the
 * connection, wait for the coordinator to start, validate its identification, and program it
 * locally if needed. Next, the network must synchronize, and each inconsistent expander is
 * programmed remotely with its system, network device and child device tables. A failing expander
 * does not stop the others; failures are gathered and reported together. If any expander
 * succeeded, the coordinator's network device tables are refreshed. Progress, the
 * IsProgrammingDevices/HasProgrammedDevices flags and errors all go to the shared programming
 * context rather than to dialogs.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.RemoteOperation;
using GalraDor.TaurusConfigurator.Services.KnowledgeBase;
using GalraDor.TaurusConfigurator.Services.Utilities;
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
    /// This class is responsible to execute the background process of network programming.
    /// </summary>
    public class NetworkDevicesProgrammingTask : RemoteTableEditorTaskBase
    {
        /// <summary>
        /// This shared context is the only channel through which this task reports progress, status
        /// and errors.
        /// </summary>
        private readonly NetworkDevicesProgrammingContext _programmingContext;

        //=================================================================================================== PROPERTIES

        /// <summary>
        /// Returns a displayable string with the name of this task.
        /// </summary>
        public override string Title => Localization._("Network devices programming");


        //========================================================================================= PUBLIC METHODS

        /// <summary>
        /// This constructor is used to program the network device object tables.
        /// </summary>
        public NetworkDevicesProgrammingTask(NetworkDevicesProgrammingContext programmingContext,
                                             Channel communicationChannel, IApplicationParameters applicationParams) :
            base(communicationChannel, applicationParams, ConnectionMode.AskForChSys, programmingContext.Coordinator.System, programmingContext.Coordinator)
        {
            Debug.Assert(programmingContext != null);

            _programmingContext = programmingContext;
            _dbgUtils = new DebugUtilities("NetworkDevicesProgrammingTask");
        }

        /// <summary>
        /// Define this function to execute the background actions.
        /// </summary>
        protected override void BackgroundAction()
        {
            IEnumerable<NetworkDeviceViewModel> networkDevices = _programmingContext
                .NetworkDevices
                .Where(nd => nd.NeedProgramming)
                .ToList();

            // Marks the run as started. HasProgrammedDevices becomes true only on the fully
            // successful path below.
            _programmingContext.IsProgrammingDevices = true;
            _programmingContext.HasProgrammedDevices = false;
            try
            {
                // Programmable connection handling.
                _programmingContext.ProgressMessage = Localization._("Connecting to network device...");
                _dbgUtils.PrintInfo("GUI: " + _programmingContext.ProgressMessage);
                // A failed check raises an IOException. The catch below turns it into a context
                // error, so no device is touched.
                bool connected = CommunicationChannel.CheckConnection();
                if (!connected)
                {
                    throw new IOException(Localization._("Could not connect to network device on '{0}'", CommunicationChannel.GetType().Name));
                }

                // First wait for a safe coordinator to avoid rashed while sending System or Device tables.
                _programmingContext.ProgressMessage = Localization._("Wait for coordinator startup...");
                _dbgUtils.PrintInfo("GUI: " + _programmingContext.ProgressMessage);
                // Blocks until the coordinator is reachable, or until the task's cancellation
                // token is signalled.
                CommunicationChannel.WaitUntilConnection(this.CancellationToken);

                // Coordinator write procedure.
                _programmingContext.ProgressMessage = Localization._("Checking identification data...");
                _dbgUtils.PrintInfo("GUI: " + _programmingContext.ProgressMessage);
                // The returned identification data is passed to the local coordinator programming
                // below.
                IdentificationData coordinatorIdentificationData = CheckIdentificationData(1, performValidation: true);
                AbortOtherProcedures();
                // First throws if the list holds no coordinator. The coordinator is programmed
                // locally, without its configuration, and only if it is flagged as needing
                // programming.
                NetworkDeviceViewModel coordinator = _programmingContext.NetworkDevices.First(nd => DeviceIdentifierHelper.IsCoordinator(nd.Identifier));
                if (coordinator.NeedProgramming)
                {
                    _programmingContext.ProgressMessage = Localization._("Programming coordinator data...");
                    _dbgUtils.PrintInfo("GUI: " + _programmingContext.ProgressMessage);
                    ProgramLocalNetworkDevice(coordinator, coordinatorIdentificationData, programConfiguration: false);
                    PlatformServices.Dispatcher.InvokeOnUI(() => {
                        coordinator.NeedProgramming = false;
                        _dataContext.UpdateNetworkDevice(coordinator, refresh: true, notify: true);
                    });
                    // The fixed delay applies only when the channel was not reopened. This gives
                    // the coordinator time before remote operations begin.
                    if (!CheckReopenCommunicationChannel(_programmingContext))
                    {
                        Task.Delay(REMOTE_OPERATION_DELAY).Wait();
                    }
                }

                // Expander programming.
                IEnumerable<NetworkDeviceViewModel> expanders = _programmingContext
                    .NetworkDevices
                    .Where(nd =>
                        !DeviceIdentifierHelper.IsCoordinator(nd.Identifier) &&
                        nd.Consistency == DeviceConsistency.NotConsistent);

                // Expander mass programming variables.
                List<NetworkDeviceViewModel> errorExpanders = new List<NetworkDeviceViewModel>();
                List<string> exceptionMessages = new List<string>();
                bool atLeastOneProgrammingHasBeenSuccessful = false;

                // Synchronization is awaited only when there is at least one expander to program.
                // A failure throws a TimeoutException, which is reported through the context.
                if (expanders.Count() > 0)
                {
                    _programmingContext.ProgressMessage = Localization._("Waiting for network synchronization...");
                    _dbgUtils.PrintInfo("GUI: " + _programmingContext.ProgressMessage);
                    bool synchronized = WaitNetworkSynchronization();
                    if (!synchronized)
                    {
                        throw new TimeoutException(Localization._("Network has not synchronized correctly"));
                    }
                }

                // The counter starts at 1 and is increased only between devices. With 3 expanders
                // the messages read "1 of 3", "2 of 3" and "3 of 3", and the delay runs twice,
                // never after the last one.
                int programmedDevices = 1;
                int devicesToProgram = expanders.Count();
                foreach (NetworkDeviceViewModel remoteDevice in expanders)
                {
                    _programmingContext.ProgressMessage = Localization._(
                        "Programming expander #{0} ({1} of {2})...", remoteDevice.ExpanderNumber.Value, programmedDevices, devicesToProgram);
                    _dbgUtils.PrintInfo("GUI: " + _programmingContext.ProgressMessage);
                    try
                    {
                        // The three table rewrites run inside one remote session addressed to this
                        // expander's number. NeedProgramming is cleared only if all three
                        // complete.
                        ExecuteRemoteProgramming(remoteDevice.ExpanderNumber.Value, action: () => {
                            RewriteRemoteSystemTable(remoteDevice.System);
                            RewriteRemoteNetworkDeviceTables(remoteDevice);
                            RewriteRemoteChildDeviceTables(remoteDevice);
                        });
                        PlatformServices.Dispatcher.InvokeOnUI(() => {
                            remoteDevice.NeedProgramming = false;
                            _dataContext.UpdateNetworkDevice(remoteDevice, refresh: true, notify: true);
                        });
                        atLeastOneProgrammingHasBeenSuccessful = true;
                    }
                    catch (ChannelException ce)
                    {
                        errorExpanders.Add(remoteDevice);
                        exceptionMessages.Add(ce.Message);
                    }
                    catch (ProcedureException_RemoteOperation_Command xe)
                    {
                        errorExpanders.Add(remoteDevice);
                        exceptionMessages.Add(xe.Message);
                    }
                    // The delay separates consecutive remote operations and is skipped after the
                    // final expander.
                    if (programmedDevices < devicesToProgram)
                    {
                        Task.Delay(REMOTE_OPERATION_DELAY).Wait();
                        programmedDevices++;
                    }
                }

                // Coordinator data refresh after expander programming.
                if (atLeastOneProgrammingHasBeenSuccessful)
                {
                    _programmingContext.ProgressMessage = Localization._("Updating coordinator data...");
                    _dbgUtils.PrintInfo("GUI: " + _programmingContext.ProgressMessage);
                    ProgramLocalNetworkDevice_NetworkDeviceTables(_programmingContext.Coordinator, 0);
                }

                if (errorExpanders.Count == 0)
                {
                    // Temporary timeouts to allow devices to reset.
                    if (HasBug(_programmingContext.NetworkDevices, FirmwareBug.Bug_202004xx_SynchronizationTiming))
                    {
                        Task.Delay(10000).Wait();
                        CommunicationChannel.CheckConnection(); // Some firmware needs a trigger after the network sync.
                        Task.Delay(10000).Wait();
                        CommunicationChannel.CheckConnection(); // Some firmware needs a trigger after the network sync.
                        Task.Delay(10000).Wait();
                    }

                    // Successful programming.
                    _programmingContext.ProgressMessage = Localization._("Network devices programming completed");
                    _dbgUtils.PrintInfo("GUI: " + _programmingContext.ProgressMessage);
                    _programmingContext.IsProgrammingDevices = false;
                    _programmingContext.HasProgrammedDevices = true;
                }
                else
                {
                    // Programming error.
                    IEnumerable<string> errorExpandersString = errorExpanders.Select(nd => "#" + nd.ExpanderNumber.Value.ToString());
                    string message = string.Join(", ", errorExpandersString);
                    message = Localization._("Unable to program the following expanders: {0}", message);

                    // The individual exception messages are added, one per line, only in internal
                    // releases.
                    if (_internalRelease)
                    {
                        foreach (string exceptionString in exceptionMessages)
                        {
                            message += "\n- " + exceptionString;
                        }
                    }
                    _programmingContext.SetError(message);
                }
            }
            catch (IOException ioe)
            {
                _programmingContext.SetError(ioe.Message);
            }
            catch (TimeoutException te)
            {
                _programmingContext.SetError(te.Message);
            }
            finally
            {
                // Runs on every path, so the system's last modifications are recorded even after a
                // failure.
                UpdateLastModifications(_currentSystem, false);
            }
        }

        /// <summary>
        /// Errors and aborts raised by the base class are also sent to the context, so the UI sees
        /// them in the same way as errors from the task itself.
        /// </summary>
        protected override void OnError(string message)
        {
            _dbgUtils.PrintError("OnError=" + message);
            _programmingContext.SetError(message);
        }

        protected override void OnAbort(string message)
        {
            _dbgUtils.PrintError("OnAbort=" + message);
            _programmingContext.SetError(message);
        }

        /// <summary>
        /// The flags and message are set before the base runs, so the UI shows the run as in
        /// progress while the connection is being attempted.
        /// </summary>
        protected override void ReportConnectionAttemptStart(string connectingMessage)
        {
            _programmingContext.IsProgrammingDevices = true;
            _programmingContext.HasProgrammedDevices = false;
            _programmingContext.ProgressMessage = connectingMessage;
            _dbgUtils.PrintInfo("GUI: " + _programmingContext.ProgressMessage);
            base.ReportConnectionAttemptStart(connectingMessage);
        }
    }
}
