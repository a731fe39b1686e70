/*
 * Runs device-configuration operations as tasks over a channel that the communication service
 * opens for a target endpoint. Each public method builds one task from its inputs, the channel and
 * the application instance, then takes one of two paths. Short operations go through `_StartTask`,
 * which shows a modal progress dialog; their `using` block disposes the channel once the dialog
 * closes. Long-running operations call `Execute` directly and leave the channel open. The
 * event-related starters first search for a reachable endpoint, trying the device, then the
 * coordinator, then the coordinator's redundant slave. If none answers, they report an error
 * instead of starting a task.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.Services.Communication;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GalraDor.TaurusConfigurator.Services.Tasks;
using GalraDor.TaurusConfigurator.Services.Tasks.ChildDevices;
using GalraDor.TaurusConfigurator.Services.Tasks.NetworkDevices;
using GalraDor.TaurusConfigurator.WPF.Services.Communication;
using GalraDor.TaurusConfigurator.WPF.View;
using System;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.WPF.Services
{
    /// <summary>
    /// Holds only the two readonly fields set in the constructor, so one instance can serve
    /// repeated calls; every call opens its own channel.
    /// </summary>
    public class BackgroundTaskService : IBackgroundTaskService
    {
        #region ctor
        public BackgroundTaskService(ICommunicationService communicationService)
        {
            // Checked only in debug builds; in a release build a null service is stored and fails
            // at the first `GetChannel` call.
            Debug.Assert(communicationService != null);
            _communicationService = communicationService;
            // `Application.Current` must already be the program's `App` when this service is
            // constructed: another `Application` type makes the cast throw, and with no current
            // application the field stays null.
            _application = (App) System.Windows.Application.Current;
        }
        #endregion

        #region generic tasks

        private void _StartTask(IBackgroundTask task)
        {
            Debug.Assert(task != null);

            // `ShowDialog` is modal and returns only after the dialog closes. Callers that wrap
            // this in a `using` block therefore keep the channel alive for the whole dialog and
            // can read the task's results afterwards.
            BackgroundTaskProgressDialog dlg = new BackgroundTaskProgressDialog(task);
            dlg.ShowDialog();
        }
        #endregion
        #region system tasks

        /// <summary>
        /// Acquire system parameters from the coordinator
        /// </summary>
        public void AcquireSystem(TargetEndpointInfo endpointInfo)
        {
            using (Channel channel = _communicationService.GetChannel(endpointInfo))
            {
                // Every dialog-based method below follows this same shape: open a channel, build
                // one task, run it modally, then dispose the channel.
                IBackgroundTask task = new AcquireSystemTask(channel, _application);
                _StartTask(task);
            }
        }

        /// <summary>
        /// programm new system password on all devices
        /// </summary>
        public void ChangeSystemPasswords(SystemViewModel system, TargetEndpointInfo endpointInfo)
        {
            using (Channel channel = _communicationService.GetChannel(endpointInfo))
            {
                // The system view model is passed to the task together with the channel; the
                // method returns nothing to the caller.
                IBackgroundTask task = new ChangeSystemPasswordsTask(system, channel, _application);
                _StartTask(task);
            }
        }

        #endregion system tasks
        #region network devices tasks

        /// <summary>
        /// start network disovery
        /// </summary>
        public void StartNetworkDiscovery(NetworkDiscoveryContext networkDiscoveryContext, TargetEndpointInfo endpointInfo)
        {
            // Not disposed here: Execute returns while the task runs, and the task closes it.
            Channel channel = _communicationService.GetChannel(endpointInfo);
            NetworkDiscoveryTask task = new NetworkDiscoveryTask(networkDiscoveryContext, channel, _application);
            // The starting message is stored on the context before `Execute` is called, so the
            // context already holds it when the task begins.
            networkDiscoveryContext.SetStartingMessage(task.StartingMessage);
            task.Execute();
        }

        /// <summary>
        /// start network devices programming
        /// </summary>
        public void StartNetworkDevicesProgramming(NetworkDevicesProgrammingContext programmingContext, TargetEndpointInfo endpointInfo)
        {
            // Not disposed here: Execute returns while the task runs, and the task closes it.
            Channel channel = _communicationService.GetChannel(endpointInfo);
            NetworkDevicesProgrammingTask task =
                new NetworkDevicesProgrammingTask(programmingContext, channel, _application);

            // Same order as discovery: the context receives the starting message first, then the
            // task starts.
            programmingContext.SetStartingMessage(task.StartingMessage);
            task.Execute();
        }

        /// <summary>
        /// update network device properties
        /// </summary>
        public bool UpdateNetworkDeviceProperties_Local(NetworkDeviceViewModel networkDevice,
            TargetEndpointInfo endpointInfo, bool connectOnlyWithSystemParams, bool reset, bool ignoreConsistencyCheck, bool connectWithPasspartout)
        {
            using (Channel channel = _communicationService.GetChannel(endpointInfo))
            {
                // The four flags are passed to the task unchanged; this method does not interpret
                // them.
                IBackgroundTask task = new UpdateNetworkDevicePropertiesTask_Local(networkDevice, channel, _application, connectOnlyWithSystemParams, reset, ignoreConsistencyCheck, connectWithPasspartout);
                _StartTask(task);

                // `Success` is read after the modal dialog has closed but before the channel is
                // disposed; the returned bool is this method's only report of the outcome.
                return task.Success;
            }
        }

        /// <summary>
        /// update network device properties via remote (coordinator)
        /// </summary>
        public void UpdateNetworkDeviceProperties_Remote(NetworkDeviceViewModel networkDevice, TargetEndpointInfo endpointInfo)
        {
            // Only expanders numbered above 1 take this coordinator-relayed path; expander 1 is
            // rejected, but only in debug builds.
            Debug.Assert(networkDevice.Address.ExpanderNumber > 1);
            using (Channel channel = _communicationService.GetChannel(endpointInfo))
            {
                IBackgroundTask task = new UpdateNetworkDevicePropertiesTask_Remote(networkDevice, channel, _application);
                _StartTask(task);
            }
        }

        /// <summary>
        /// synchronize redundant slave expander properties
        /// </summary>
        public bool SynchronizeRedundantSlave(NetworkDeviceViewModel networkDevice,
            TargetEndpointInfo endpointInfo)
        {
            // The counterpart of the remote update: it accepts only expander 1 with redundancy
            // enabled, and both checks are debug-only.
            Debug.Assert(networkDevice.Address.ExpanderNumber == 1);
            Debug.Assert(DeviceViewModelHelper.HasRedundancyEnabled(networkDevice));

            using (Channel channel = _communicationService.GetChannel(endpointInfo))
            {
                IBackgroundTask task = new SynchronizeRedundantSlavePropertiesTask(networkDevice, channel, _application);
                _StartTask(task);

                // As in the local update, the result is read while the channel is still open.
                return task.Success;
            }
        }

        /// <summary>
        /// reset network devices to factory settings
        /// </summary>
        public void ResetNetworkDevice(NetworkDeviceViewModel networkDevice, TargetEndpointInfo endpointInfo)
        {
            using (Channel channel = _communicationService.GetChannel(endpointInfo))
            {
                IBackgroundTask task = new ResetNetworkDeviceTask(networkDevice, channel, _application);
                _StartTask(task);
            }
        }

        /// <summary>
        /// enter expander in maintenance mode
        /// </summary>
        public void TryEnterMaintenanceMode(CoordinatorViewModel coordinator, TargetEndpointInfo endpointInfo)
        {
            using (Channel channel = _communicationService.GetChannel(endpointInfo))
            {
                // Maintenance mode is requested with the coordinator view model, not with a single
                // network device.
                IBackgroundTask task = new EnterMaintenanceModeTask(coordinator, channel, _application);
                _StartTask(task);
            }
        }

        /// <summary>
        /// leave expander maintenance mode
        /// </summary>
        public void TryLeaveMaintenanceMode(CoordinatorViewModel coordinator, TargetEndpointInfo endpointInfo)
        {
            using (Channel channel = _communicationService.GetChannel(endpointInfo))
            {
                // Mirrors the enter call, with the same coordinator and channel handling.
                IBackgroundTask task = new LeaveMaintenanceModeTask(coordinator, channel, _application);
                _StartTask(task);
            }
        }
        #endregion
        #region childdevices tasks

        /// <summary>
        /// start child devices wakeup link
        /// </summary>
        public void StartChildDevicesWakeUpLink(ChildDevicesProgrammingContext programmingContext, TargetEndpointInfo endpointInfo)
        {
            // Not disposed here: Execute returns while the task runs, and the task closes it.
            Channel channel = _communicationService.GetChannel(endpointInfo);
            IBackgroundTask task = new ChildDevicesWakeUpLinkTask(programmingContext, channel, _application);
            // No starting message is set on the context here, unlike the programming starters.
            task.Execute();
        }

        /// <summary>
        /// start child devices programming 
        /// </summary>
        public void StartChildDevicesProgramming(ChildDevicesProgrammingContext programmingContext, TargetEndpointInfo endpointInfo)
        {
            // Not disposed here: Execute returns while the task runs, and the task closes it.
            Channel channel = _communicationService.GetChannel(endpointInfo);
            IBackgroundTask task = new ChildDevicesProgrammingTask(programmingContext, channel, _application);
            programmingContext.SetStartingMessage(task.StartingMessage);
            task.Execute();
        }

        /// <summary>
        /// first time child device link (slave or tlc)
        /// </summary>
        public void LinkChildDevice(ChildDeviceViewModel childDevice, bool wakeup, TargetEndpointInfo endpointInfo)
        {
            using (Channel channel = _communicationService.GetChannel(endpointInfo))
            {
                ChildDeviceLinkMode linkMode;

                // Expander number 1 selects the link modes on the coordinator, and every other
                // number selects those on an expander. `wakeup` picks the wake-up variant over the
                // switch-on link.
                if (wakeup)
                {
                    linkMode = (childDevice.ExpanderNumber == 1
                        ? ChildDeviceLinkMode.WakeUpOnCoordinator
                        : ChildDeviceLinkMode.WakeUpOnExpander);
                }
                else
                {
                    linkMode = (childDevice.ExpanderNumber == 1
                        ? ChildDeviceLinkMode.SwitchOnCoordinator
                        : ChildDeviceLinkMode.SwitchOnExpander);
                }

                // Example: a child device on expander 3 with `wakeup` false gets
                // `SwitchOnExpander`; on expander 1 with `wakeup` true it gets
                // `WakeUpOnCoordinator`.
                IBackgroundTask task = new LinkChildDeviceTask(childDevice, linkMode, channel, _application);
                _StartTask(task);
            }
        }

        /// <summary>
        /// Update child device's properties
        /// </summary>
        public void UpdateChildDeviceProperties(ChildDeviceViewModel childDevice, TargetEndpointInfo endpointInfo)
        {
            using (Channel channel = _communicationService.GetChannel(endpointInfo))
            {
                IBackgroundTask task = new UpdateChildDevicePropertiesTask(childDevice, channel, _application);
                _StartTask(task);
            }
        }
        #endregion
        #region events tasks

        /// <summary>
        /// Resolves an endpoint with fallbacks and starts the task that the factory builds. It
        /// returns the running task, or null when no endpoint, no channel or an endpoint exception
        /// stops it.
        /// </summary>
        private IBackgroundTask _StartEventsMonitorTask(
            IEventsMonitorViewModel eventsVM,
            Func<IEventsMonitorViewModel, Channel, IBackgroundTask> createTaskAction)
        {
            try
            {
                // `result` starts as Success and then keeps the error from the device lookup;
                // `lastResult` always holds the outcome of the most recent lookup.
                TargetEndpointResult result = TargetEndpointResult.Success;
                TargetEndpointResult lastResult;
                // Reset first so that a true value from an earlier run does not survive a direct
                // connection or a failure in this run.
                eventsVM.IsConnectedToRedundantSlave = false;

                TargetEndpointInfo endpointInfo = CommunicationDeviceHelperWpf.GetTargetEndpointInfo(_communicationService, eventsVM.Device, out lastResult);
                Debug.WriteLineIf(endpointInfo != null, "_StartEventsMonitorTask(): connected to network device");

                if (endpointInfo == null)
                {
                    // The device lookup failed, so its error is kept before the coordinator lookup
                    // overwrites `lastResult`.
                    result = lastResult;
                    endpointInfo = CommunicationDeviceHelperWpf.GetTargetEndpointInfo(_communicationService, eventsVM.Coordinator, out lastResult);

                    Debug.WriteLineIf(endpointInfo != null, "_StartEventsMonitorTask(): connected to coordinator");
                }

                // connected as redundant slave ?
                if (endpointInfo == null && DeviceViewModelHelper.HasRedundancyEnabled(eventsVM.Coordinator))
                {
                    // A "no device found" from the device lookup is replaced by the coordinator
                    // lookup's result before the slave search overwrites `lastResult`, so a more
                    // specific coordinator error is kept.
                    if (result == TargetEndpointResult.Error_NoDeviceFound)
                    {
                        result = lastResult;
                    }
                    // These options restrict the search to the coordinator's redundant slave
                    // rather than the coordinator itself.
                    TargetEndpointSearchOptions options =
                        new TargetEndpointSearchOptions(TargetEndpointSearchOptions.Device.RedundantSlave);
                    
                    endpointInfo = CommunicationDeviceHelperWpf.GetTargetEndpointInfo(_communicationService, eventsVM.Coordinator, out lastResult, options);
                    if (endpointInfo != null)
                    {
                        Debug.WriteLine("_StartEventsMonitorTask(): connected to coordinator (slave)");

                        // Tells the view model that the monitoring data comes from the redundant
                        // slave.
                        eventsVM.IsConnectedToRedundantSlave = true;
                    }
                }

                if (endpointInfo == null)
                {
                    // Example: the device lookup reports "no device found", the coordinator lookup
                    // another error E, and redundancy is off. `result` is still "no device found"
                    // here, becomes E, and E is shown. With redundancy on, `result` already took
                    // the coordinator's value, and is replaced by the slave search's result only
                    // if that value was also "no device found".
                    if (result == TargetEndpointResult.Error_NoDeviceFound)
                    {
                        result = lastResult;
                    }
                    DialogHelper.ShowTargetEndpointInfoError(eventsVM.Device, result);
                }
                else
                {
                    // Execute returns while the task still runs, so the channel is not disposed
                    // here: the task closes it at its end.
                    Channel channel = _communicationService.GetChannel(endpointInfo);
                    // A null channel starts no task, shows no dialog, and leads to the null return
                    // below.
                    if (channel != null)
                    {
                        IBackgroundTask task = createTaskAction(eventsVM, channel);
                        task.Execute();
                        
                        // The caller receives the task while it is still running.
                        return task;
                    }
                }
            }
            catch (TargetEndpointException ex)
            {
                // Only `TargetEndpointException` is caught and shown as an error; any other
                // exception reaches the caller.
                DialogHelper.ShowError(ex.Message);
            }

            // Null tells the caller that no task was started, whether an error dialog was shown or
            // not.
            return null;
        }

        /// <summary>
        /// Start status monitor
        /// </summary>
        public IBackgroundTask StartStatusMonitoring(IStatusMonitorViewModel statusMonitorVM)
        {
            // The lambda ignores its own parameters and uses the captured view model instead. The
            // captured model is the same object passed in as `eventsVM`, and the lambda's channel
            // parameter is not used here.
            return _StartEventsMonitorTask(statusMonitorVM, (evm, ci) => new StatusMonitorTask(statusMonitorVM, ci, _application));
        }

        /// <summary>
        /// Start download events
        /// </summary>
        public IBackgroundTask StartDownloadEvents(IEventsMonitorViewModel eventsVM)
        {
            // Same resolution and fallback as status monitoring; only the task type differs.
            return _StartEventsMonitorTask(eventsVM, (evm, ci) => new DownloadEventsTask(eventsVM, ci, _application));
        }

        /// <summary>
        /// Start clear events
        /// </summary>
        public IBackgroundTask StartClearEvents(IEventsMonitorViewModel eventsVM)
        {
            // Clearing events uses the same endpoint search, so it can also run against the
            // redundant slave.
            return _StartEventsMonitorTask(eventsVM, (evm, ci) => new ClearEventsTask(eventsVM, ci, _application));
        }
        #endregion
        #region fields
        /// <summary>
        /// Opens every channel used here; each method asks it for a channel to the endpoint it is
        /// given.
        /// </summary>
        private readonly ICommunicationService _communicationService;
        /// <summary>
        /// Passed to every task as constructed; it is set once from the running WPF application.
        /// </summary>
        private readonly App _application;
        #endregion
    }
}
