/*
 * Starts long-running device operations: acquiring a system, changing passwords, network discovery
 * and programming, updating network-device properties, resets, maintenance mode, and waking up,
 * linking and programming child devices. Each operation on a device or system also takes a
 * TargetEndpointInfo that names the endpoint to communicate through. Most methods return nothing,
 * two return a bool, and the three monitoring and event methods return an IBackgroundTask handle.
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
        /// The local property update is the only method here that takes connection and checking
        /// options as flags.
        /// </summary>
        bool UpdateNetworkDeviceProperties_Local(NetworkDeviceViewModel networkDevice, TargetEndpointInfo endpointInfo, bool connectOnlyWithSystemParams, bool reset, bool ignoreConsistencyCheck, bool connectWithPasspartout);

        void UpdateNetworkDeviceProperties_Remote(NetworkDeviceViewModel networkDevice, TargetEndpointInfo endpointInfo);

        bool SynchronizeRedundantSlave(NetworkDeviceViewModel networkDevice, TargetEndpointInfo endpointInfo);

        void ResetNetworkDevice(NetworkDeviceViewModel networkDevice, TargetEndpointInfo endpointInfo);

        void TryEnterMaintenanceMode(CoordinatorViewModel coordinator, TargetEndpointInfo endpointInfo);

        void TryLeaveMaintenanceMode(CoordinatorViewModel coordinator, TargetEndpointInfo endpointInfo);

        void StartChildDevicesWakeUpLink(ChildDevicesProgrammingContext programmingContext, TargetEndpointInfo endpointInfo);

        void StartChildDevicesProgramming(ChildDevicesProgrammingContext programmingContext, TargetEndpointInfo endpointInfo);

        void LinkChildDevice(ChildDeviceViewModel childDevice, bool wakeup, TargetEndpointInfo endpointInfo);

        void UpdateChildDeviceProperties(ChildDeviceViewModel childDevice, TargetEndpointInfo endpointInfo);

        /// <summary>
        /// These three take only a monitor view model and no endpoint, and return the started task
        /// as a handle.
        /// </summary>
        IBackgroundTask StartStatusMonitoring(IStatusMonitorViewModel statusMonitorVM);

        IBackgroundTask StartDownloadEvents(IEventsMonitorViewModel eventsVM);

        IBackgroundTask StartClearEvents(IEventsMonitorViewModel eventsVM);
    }
}
