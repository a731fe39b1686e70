/*
 * Declares the jobs the configurator runs against an alarm system: acquiring it, changing
 * passwords, discovering and programming network devices, maintenance mode, and linking and
 * programming child devices. Every device-facing call takes a TargetEndpointInfo that says how the
 * device is reached, and all but one return nothing. Status monitoring and event download or
 * clearing work differently: each takes a view model, takes no endpoint, and returns an
 * IBackgroundTask.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Services.Communication;
using GalraDor.TaurusConfigurator.Services.Tasks;
using GalraDor.TaurusConfigurator.Services.Tasks.ChildDevices;
using GalraDor.TaurusConfigurator.Services.Tasks.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Services
{
    public interface IBackgroundTaskService
    {
        void AcquireSystem(TargetEndpointInfo endpointInfo);
        void ChangeSystemPasswords(SystemViewModel system, TargetEndpointInfo endpointInfo);
        void StartNetworkDiscovery(NetworkDiscoveryContext networkDiscoveryContext, TargetEndpointInfo endpointInfo);
        void StartNetworkDevicesProgramming(NetworkDevicesProgrammingContext programmingContext, TargetEndpointInfo endpointInfo);
        /// <summary>
        /// This is the only call here that returns a result. Its four flags choose connecting with
        /// system parameters only, a reset, skipping the consistency check, and connecting with
        /// passpartout.
        /// </summary>
        bool UpdateNetworkDeviceProperties_Local(NetworkDeviceViewModel networkDevice, TargetEndpointInfo endpointInfo, bool connectOnlyWithSystemParams, bool reset, bool ignoreConsistencyCheck, bool connectWithPasspartout);
        void UpdateNetworkDeviceProperties_Remote(NetworkDeviceViewModel networkDevice, TargetEndpointInfo endpointInfo);
        void ResetNetworkDevice(NetworkDeviceViewModel networkDevice, TargetEndpointInfo endpointInfo);

        /// <summary>
        /// These apply to Evmeria coordinators only; enter and leave form a pair.
        /// </summary>
        void TryEnterMaintenanceMode_Evmeria(EvmeriaCoordinatorViewModel coordinator, TargetEndpointInfo endpointInfo);
        void TryLeaveMaintenanceMode_Evmeria(EvmeriaCoordinatorViewModel coordinator, TargetEndpointInfo endpointInfo);

        void StartChildDevicesWakeUpLink(ChildDevicesProgrammingContext programmingContext, TargetEndpointInfo endpointInfo);
        void StartChildDevicesProgramming(ChildDevicesProgrammingContext programmingContext, TargetEndpointInfo endpointInfo);

        void LinkChildDevice(ChildDeviceViewModel childDevice, bool wakeup, TargetEndpointInfo endpointInfo);
        void UpdateChildDeviceProperties(ChildDeviceViewModel childDevice, TargetEndpointInfo endpointInfo);

        /* Alarm Monitoring */

		IBackgroundTask StartStatusMonitoring(IStatusMonitorViewModel statusMonitorVM);

        /* Events */

        IBackgroundTask StartDownloadEvents(IEventsMonitorViewModel eventsVM);
        /// <summary>
        /// Download and clear take the same events view model.
        /// </summary>
        IBackgroundTask StartClearEvents(IEventsMonitorViewModel eventsVM);
    }
}
