/*
 * Pushes the stored configuration to every child device of one coordinator in a background job,
 * then reprograms the coordinator and reports which devices failed. BackgroundAction connects,
 * waits for the coordinator, checks identification data and aborts other procedures. It waits for
 * network synchronization when expanders exist, then runs one UpdateChildDevice procedure per
 * device, pausing between devices. The shared programming context carries the state the UI sees:
 * the IsProgrammingDevices and HasProgrammedDevices flags, ProgressMessage and errors set through
 * SetError. BackgroundAction, ReportConnectionAttemptStart, OnError and OnAbort all write to it,
 * and view-model changes go through the UI dispatcher.
 */
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Data.ViewModels.Tables;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.UpdateChildDevice;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Responses;
using GalaSoft.MvvmLight.Threading;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace GalraDor.TaurusConfigurator.Services.Tasks.ChildDevices
{
    /// <summary>
    /// The constructor passes the coordinator's System to the base class, so every table and device
    /// operation of the task works on that one system.
    /// </summary>
    public class ChildDevicesProgrammingTask : RemoteTableEditorTaskBase
    {
        //-------------------------------------------------------------------------------------------------
        //  Fields
        //-------------------------------------------------------------------------------------------------

        private readonly ChildDevicesProgrammingContext _programmingContext;


        //-------------------------------------------------------------------------------------------------
        //  Properties from TaskBase
        //-------------------------------------------------------------------------------------------------

        public override string Title { get { return GettextHelper.Catalog.GetString("Child devices programming"); } }


        //-------------------------------------------------------------------------------------------------
        //  Constructors
        //-------------------------------------------------------------------------------------------------

        /// <summary>
        /// The programming context must be the network context of the parent device (coordinator).
        /// </summary>
        public ChildDevicesProgrammingTask(ChildDevicesProgrammingContext programmingContext,
                                           Channels.Channel communicationChannel,
                                           IApplicationParameters applicationParams) :
            base(communicationChannel, applicationParams,
                 ConnectionMode.FailOnMissingConnection, programmingContext.Coordinator.System, null)
        {
            Debug.Assert(programmingContext != null);
            _programmingContext = programmingContext;

            // _dbgUtils is inherited; the tag only labels this task's debug output.
            _dbgUtils = new DebugUtilities("ChildDevicesProgrammingTask");
        }


        //-------------------------------------------------------------------------------------------------
        //  Methods from BackgroundTaskBase
        //-------------------------------------------------------------------------------------------------

        protected override void BackgroundAction()
        {
            // The run starts by clearing the previous success flag. Only the branch where every
            // device succeeded sets HasProgrammedDevices back to true, so any failure leaves it
            // false.
            _programmingContext.IsProgrammingDevices = true;
            _programmingContext.HasProgrammedDevices = false;

            try
            {
                _programmingContext.ProgressMessage = GettextHelper.Catalog.GetString("Connecting to network device...");
                _dbgUtils.PrintInfo("GUI: " + _programmingContext.ProgressMessage);
                // A failed connection check throws IOException, which the outer catch at the end
                // turns into a context error.
                bool connected = CommunicationChannel.CheckConnection();
                if (!connected)
                {
                    throw new IOException(GettextHelper.Catalog.GetString("Could not connect to network device on '{0}'", CommunicationChannel.GetType().Name));
                }

                _programmingContext.ProgressMessage = GettextHelper.Catalog.GetString("Wait for coordinator startup...");
                _dbgUtils.PrintInfo("GUI: " + _programmingContext.ProgressMessage);
                // Blocks until the coordinator answers, and stops early when the task's
                // cancellation token fires.
                CommunicationChannel.WaitUntilConnection(CancellationToken);

                // check identification data
                _programmingContext.ProgressMessage = GettextHelper.Catalog.GetString("Checking identification data...");
                _dbgUtils.PrintInfo("GUI: " + _programmingContext.ProgressMessage);
                // Expects exactly one network device and checks that its data is valid. idData is
                // kept for ProgramLocalNetworkDevice after the loop.
                var idData = CheckIdentificationData(networkDeviceCount: 1, checkValidity: true);
                AbortOtherProcedures();

                var deviceList = _programmingContext.ChildDevices;
                // Failed devices and their exception messages are collected in two parallel lists,
                // so one failing device does not stop the others.
                var errorDevices = new List<ChildDeviceViewModel>();
                var errorList = new List<string>();

                _programmingContext.ProgressMessage = GettextHelper.Catalog.GetString("Programming coordinator data...");
                _dbgUtils.PrintInfo("GUI: " + _programmingContext.ProgressMessage);

                // wait for network synchronization if needed
                int expandersCount = _programmingContext.GetExpandersCount();
                // Synchronization is awaited only when the network has expanders. A false result
                // throws TimeoutException, which ends the run before any child device is touched.
                if (expandersCount > 0)
                {
                    _programmingContext.ProgressMessage = GettextHelper.Catalog.GetString("Waiting for network synchronization...");
                    _dbgUtils.PrintInfo("GUI: " + _programmingContext.ProgressMessage);
                    bool synchro = WaitNetworkSynchronization();
                    if (!synchro)
                    {
                        throw new TimeoutException(GettextHelper.Catalog.GetString("Network has not synchronized correctly"));
                    }
                }

                // program child devices
                bool devicesHaveBeenProgrammed = false;
                // count is the 1-based position shown in the progress text and only advances in
                // the delay branch. With 3 devices the messages read 1 of 3, 2 of 3, 3 of 3, and
                // no delay follows the last device.
                int count = 1;
                int deviceCount = deviceList.Count();
                foreach (var device in deviceList)
                {
                    _programmingContext.ProgressMessage = GettextHelper.Catalog.GetString("Programming child device {0} data ({1} of {2})...", device.Address, count, deviceCount);
                    _dbgUtils.PrintInfo("GUI: " + _programmingContext.ProgressMessage);

                    try
                    {
                        // initiate programming procedure
                        ProcedureInternalState_UpdateChildDevice lastState = ProcedureInternalState_UpdateChildDevice.Idle;
                        // ExpanderNumber and DeviceNumber are read with .Value. A device missing
                        // either throws InvalidOperationException, which the per-device catch
                        // records as a failure of that device.
                        CommunicationChannel.StartProcedure_UpdateChildDevice(
                            device.ExpanderNumber.Value,
                            device.DeviceNumber.Value,
                            device.LinkFaultTimeout,
                            device.RawLedConfiguration,
                            device.RawSpecificParameters,
                            device.VirtualAddress);

                        // wait until programming done
                        var state = (ProcedureStateData_UpdateChildDevice)CommunicationChannel.WaitUntilProcedureStep(
                            ProcedureID.UpdateChildDevice, CancellationToken,
                            parentProcedureCanEnd: false,
                            actionOnProcedureStateChanged: (psd) =>
                            {
                                // The callback records each change of the procedure's internal
                                // state reported while waiting.
                                if (psd is ProcedureStateData_UpdateChildDevice psd2)
                                {
                                    if (psd2.InternalState != lastState)
                                    {
                                        lastState = psd2.InternalState;
                                    }
                                }
                            });

                        // check result
                        if (!ProcedureResultHelper.IsSuccess(state.Result))
                        {
                            // A non-success result becomes a procedure exception, and its message
                            // ends up in errorList.
                            throw new ProcedureException_UpdateChildDevice(state.Result);
                        }

                        // reset flags
                        PlatformServices.Dispatcher.InvokeOnUI(() =>
                        {
                            // Only devices whose procedure succeeded reach this point. Clearing
                            // NeedUpdate and saving the device both run on the UI thread through
                            // the dispatcher.
                            device.NeedUpdate = false;
                            _dataContext.UpdateChildDevice(device, notifyUser: true, askUserConfirmation: true);
                        });
                        // One successful device is enough to trigger the coordinator update after
                        // the loop.
                        devicesHaveBeenProgrammed = true;
                    }
                    catch (Exception ex)
                    {
                        // Any exception in the device's block, including one from the UI update,
                        // marks only this device as failed, and the loop moves on to the next one.
                        errorDevices.Add(device);
                        errorList.Add(ex.Message);
                    }

                    // avoid radio overload
                    if (count < deviceCount)
                    {
                        // Synchronous wait on the background thread.
                        Task.Delay(REMOTE_OPERATION_DELAY).Wait();
                        count++;
                    }
                }

                // update coordinator data
                if (devicesHaveBeenProgrammed)
                {
                    // The coordinator is rewritten only if at least one child device succeeded.
                    // ProgramLocalNetworkDevice first sends it using the idData read at the start,
                    // then its NeedProgramming flag is cleared and saved on the UI thread.
                    _programmingContext.ProgressMessage = GettextHelper.Catalog.GetString("Programming coordinator data...");
                    _dbgUtils.PrintInfo("GUI: " + _programmingContext.ProgressMessage);

                    ProgramLocalNetworkDevice(_programmingContext.Coordinator, idData, logMessages: true);
                    PlatformServices.Dispatcher.InvokeOnUI(() =>
                    {
                        _programmingContext.Coordinator.NeedProgramming = false;
                        _dataContext.UpdateNetworkDevice(_programmingContext.Coordinator, notifyUser: true, askUserConfirmation: true);
                    });
                }

                // show final message
                if (errorDevices.Count == 0)
                {
                    // Full success is the only path that resets IsProgrammingDevices here and sets
                    // HasProgrammedDevices.
                    _programmingContext.ProgressMessage = GettextHelper.Catalog.GetString("Child devices programming completed");
                    _dbgUtils.PrintInfo("GUI: " + _programmingContext.ProgressMessage);
                    _programmingContext.IsProgrammingDevices = false;
                    _programmingContext.HasProgrammedDevices = true;
                }
                else
                {
                    // Failed addresses are joined with ", ", so two failed devices appear as their
                    // two addresses separated by a comma.
                    var deviceListString = errorDevices.Select(cd => cd.Address.ToString());
                    var deviceListMessage = string.Join(", ", deviceListString);
                    string errorMessage = GettextHelper.Catalog.GetString("Unable to program the following child devices: {0} ", deviceListMessage);
                    // Internal releases append each exception message on its own line. Other
                    // builds show only the address list.
                    if (_internalRelease)
                    {
                        foreach (var error in errorList)
                        {
                            errorMessage += $"\n- {error}";
                        }
                    }
                    _programmingContext.SetError(errorMessage);
                }
            }
            catch (IOException ex)
            {
                // Only connection and synchronization failures are caught here. Any other
                // exception type propagates out of BackgroundAction.
                _programmingContext.SetError(ex.Message);
            }
            catch (TimeoutException ex)
            {
                _programmingContext.SetError(ex.Message);
            }
        }

        /// <summary>
        /// Logs the message and forwards it to the shared context, the same way the failures caught
        /// in BackgroundAction are reported.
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
        /// Before each connection attempt, puts the context in the same in-progress state that
        /// BackgroundAction sets and shows the connecting message, then runs the base reporting.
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
