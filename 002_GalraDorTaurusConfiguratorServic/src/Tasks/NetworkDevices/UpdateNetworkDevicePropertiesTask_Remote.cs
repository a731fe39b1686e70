/*
 * Updates one network device remotely through the coordinator. It validates the coordinator's
 * identification, aborts other procedures, and then, in one remote session addressed to the
 * device's expander number, rewrites the system, network device and child device tables. Only
 * after that succeeds are the coordinator's network device tables for this expander refreshed and
 * the device's NeedProgramming flag cleared. A command failure is shown to the user in a dialog.
 * The last modifications are recorded in both cases.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.RemoteOperation;
using GalraDor.TaurusConfigurator.Services.Utilities;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Services.Tasks.NetworkDevices
{
    /// <summary>
    /// This class is responsible to execute the background process to update network device data by remote procedure.
    /// </summary>
    public class UpdateNetworkDevicePropertiesTask_Remote : RemoteTableEditorTaskBase
    {
        private readonly NetworkDeviceViewModel _device;


        //=================================================================================================== PROPERTIES

        /// <summary>
        /// Returns a displayable string with the name of this task.
        /// </summary>
        public override string Title => Localization._("Updating network device properties (remote)...");


        //========================================================================================= PUBLIC METHODS

        /// <summary>
        /// This constructor is used to update network device data.
        /// </summary>
        public UpdateNetworkDevicePropertiesTask_Remote(NetworkDeviceViewModel device, Channel communicationChannel, IApplicationParameters applicationParams) :
            base(communicationChannel, applicationParams, ConnectionMode.FailOnMissingConnection, device.System, null)
        {
            // The base receives no device, so this task refers to the device only through this
            // field.
            Debug.Assert(device != null);

            _device = device;
            _dbgUtils = new DebugUtilities("UpdateNetworkDevicePropertiesTask_Remote");
        }

        protected override void BackgroundAction()
        {
            const int maxProgress = 6;

            TryReportProgress(1, maxProgress, Localization._("Checking identification data..."));
            // Validation runs against unit 1, not against the target device. The target is reached
            // afterwards through the remote session.
            IdentificationData coordinatorIdentificationData = CheckIdentificationData(1, performValidation: true);
            AbortOtherProcedures();
            // The coordinator is looked up before the remote session because its tables are
            // reprogrammed after a success.
            CoordinatorViewModel coordinator = _dataContext.GetCoordinator(_device.System);

            bool success = false;

            try
            {
                // All three rewrites run inside one remote session. If any of them throws a
                // command exception, none of the follow-up updates below happen.
                ExecuteRemoteProgramming(unitAddress: _device.ExpanderNumber.Value, action: () => {
                    TryReportProgress(3, maxProgress, Localization._("Updating system properties..."));
                    // Refreshing system data.
                    RewriteRemoteSystemTable(_device.System);
                    TryReportProgress(4, maxProgress, Localization._("Updating network device properties..."));
                    // Refreshing network device data.
                    RewriteRemoteNetworkDeviceTables(_device);
                    TryReportProgress(5, maxProgress, Localization._("Updating child device properties..."));
                    RewriteRemoteChildDeviceTables(_device);
                });
                success = true;
            }
            catch (ProcedureException_RemoteOperation_Command)
            {
                _dialogService.ShowError(Localization._("Unable to update network device properties."), "");
            }

            if (success)
            {
                // The coordinator's tables for this expander's number are refreshed only after a
                // successful remote rewrite, and the device flag is cleared on the UI thread.
                TryReportProgress(3, maxProgress, Localization._("Updating coordinator data..."));
                ProgramLocalNetworkDevice_NetworkDeviceTables(coordinator, _device.Address.ExpanderNumber);
                PlatformServices.Dispatcher.InvokeOnUI(() => {
                    _device.NeedProgramming = false;
                    _dataContext.UpdateNetworkDevice(_device, refresh: true, notify: true);
                });
            }
            // Reached after success and after a handled command failure alike.
            UpdateLastModifications(_device.System, false);
        }
    }
}
