/*
 * Reprograms one expander's system, network device and child device tables remotely. If that
 * succeeds, it rewrites the coordinator's network device tables for that expander and clears the
 * device's NeedProgramming flag. A command failure is shown as an error dialog and skips the
 * coordinator update, but last modifications are still refreshed at the end.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.RemoteOperation;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Services.Tasks.NetworkDevices
{
    /// <summary>
    /// Task to update the properties of the network devices (table programming in remote mode)
    /// </summary>
    public class UpdateNetworkDevicePropertiesTask_Remote : RemoteTableEditorTaskBase
    {
        /// <summary>
        /// Source of the expander number, the system and the tables to rewrite.
        /// </summary>
        private readonly NetworkDeviceViewModel _device;

        // ---------------------------------------------------------------------
        // Public properties
        // ---------------------------------------------------------------------

        public override string Title => GettextHelper.Catalog.GetString("Updating network device properties (remote)...");

        // ---------------------------------------------------------------------
        // Constructors
        // ---------------------------------------------------------------------

        public UpdateNetworkDevicePropertiesTask_Remote(NetworkDeviceViewModel device,
                                                        Channel communicationChannel,
                                                        IApplicationParameters applicationParams)
            : base(communicationChannel, applicationParams, ConnectionMode.FailOnMissingConnection, device.System)
        {
            Debug.Assert(device != null);

            _device = device;
            _dbgUtils = new DebugUtilities("UpdateNetworkDevicePropertiesTask_Remote");
        }

        // ---------------------------------------------------------------------
        // Protected methods
        // ---------------------------------------------------------------------

        protected override void BackgroundAction()
        {
            // Denominator for every progress report in this run.
            const int maxProgress = 6;

            TryReportProgress(1, maxProgress, GettextHelper.Catalog.GetString("Checking identification data..."));
            // Identity is checked at number 1 rather than the target's expander number; the target
            // is only addressed through ExecuteRemoteProgramming.
            IdentificationData coordinatorIdentificationData = CheckIdentificationData(1, true);

            AbortOtherProcedures();

            // Looked up before the remote operation because the coordinator's tables are updated
            // once it succeeds.
            CoordinatorViewModel coordinator = _dataContext.GetCoordinator(_device.System);
            // Set only if ExecuteRemoteProgramming returns without throwing.
            bool campaignStarted = false;

            try
            {
                // The three rewrites share one remote operation addressed by the expander number.
                // If that operation throws a command exception, none of the follow-up steps below
                // run except the last-modification update.
                ExecuteRemoteProgramming(_device.ExpanderNumber.Value, () =>
                {
                    TryReportProgress(3, maxProgress, GettextHelper.Catalog.GetString("Updating system properties..."));
                    RewriteRemoteSystemTable(_device.System);

                    TryReportProgress(4, maxProgress, GettextHelper.Catalog.GetString("Updating network device properties..."));
                    RewriteRemoteNetworkDeviceTables(_device);

                    TryReportProgress(5, maxProgress, GettextHelper.Catalog.GetString("Updating child device properties..."));
                    RewriteRemoteChildDeviceTables(_device);
                });

                campaignStarted = true;
            }
            catch (ProcedureException_RemoteOperation_Command)
            {
                // Only command exceptions become a dialog; any other exception leaves
                // BackgroundAction before UpdateLastModifications runs.
                _dialogService.ShowError(GettextHelper.Catalog.GetString("Unable to update network device properties."), "");
            }

            if (campaignStarted)
            {
                TryReportProgress(3, maxProgress, GettextHelper.Catalog.GetString("Updating coordinator data..."));
                // The full programming task passes 0 here, while this call passes the target's
                // expander number taken from its address.
                ProgramLocalNetworkDevice_NetworkDeviceTables(coordinator, _device.Address.ExpanderNumber);

                PlatformServices.Dispatcher.InvokeOnUI(() =>
                {
                    // Cleared only after both the remote and the coordinator updates have
                    // returned, and sent through the UI dispatcher.
                    _device.Properties.NeedProgramming = false;
                    _dataContext.UpdateNetworkDevice(_device, true, true);
                });
            }

            // Update configuration checksum in _currentSystem and lastModifications in backend
            UpdateLastModifications(_device.System, isConfigurationStateActive: false);
        }
    }
}
