/*
 * Runs as a table-editor task bound to one coordinator. ExecutePreliminaryAction supplies the
 * user's confirmation, and BackgroundAction then works in a fixed order: an identification check
 * against the coordinator's expander number, aborting other procedures, and then the enter command
 * on the communication channel. Once the channel call returns, the coordinator is marked active.
 * This differs from the leave task, which first inspects a result code.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GetText;
using System.Windows;

namespace GalraDor.TaurusConfigurator.Services.Tasks.NetworkDevices
{
    /// <summary>
    /// Switches an Evmeria coordinator into maintenance mode after the user confirms, then records
    /// the new state on the UI thread.
    /// </summary>
    public class EnterMaintenanceModeTask_Evmeria : TableEditorTaskBase
    {
        /// <summary>
        /// The user-facing title for the task.
        /// </summary>
        public override string Title
        {
            get
            {
                return GettextHelper.Catalog.GetString("Entering maintenance mode...");
            }
        }
        private EvmeriaCoordinatorViewModel Coordinator
        {
            get
            {
                // The cast relies on the current device being the coordinator handed to the
                // constructor.
                return (EvmeriaCoordinatorViewModel)_currentDevice;
            }
        }

        /// <summary>
        /// The coordinator supplies both its owning system and itself to the base, and
        /// FailOnMissingConnection is passed as the connection mode.
        /// </summary>
        public EnterMaintenanceModeTask_Evmeria(EvmeriaCoordinatorViewModel coordinator, Channel communicationChannel, IApplicationParameters applicationParams) 
            : base(communicationChannel, applicationParams, BackgroundTaskBase.ConnectionMode.FailOnMissingConnection, coordinator.System, coordinator)
        { }

        protected override bool ExecutePreliminaryAction()
        {
            // The user's yes or no answer is returned directly as the preliminary action's result.
            return _dialogService.AskQuestion(GettextHelper.Catalog.GetString("You are entering maintenance mode. While in maintenance mode, the device doesn't respond to the control panel.\nAre you sure you want to continue?"));
        }

        protected override void BackgroundAction()
        {
            TryReportProgress(1, 3, GettextHelper.Catalog.GetString("Checking identification data..."));

            // This runs before any procedure is aborted or command sent, so those steps happen
            // only after this check returns.
            CheckIdentificationData(Coordinator.ExpanderNumber.Value);

            TryReportProgress(2, 3, GettextHelper.Catalog.GetString("Entering maintenance mode..."));

            AbortOtherProcedures();

            CommunicationChannel.EnterMaintenanceMode_Evmeria();

            // The flag change and the data-context update are run on the UI thread rather than
            // inside this background action.
            PlatformServices.Dispatcher.InvokeOnUI(() =>
            {
                Coordinator.MaintenanceModeActive = true;
                _dataContext.UpdateNetworkDevice(Coordinator, false, true);
            });

            // This runs on the background thread after the UI work has been dispatched, for the
            // system passed to the base constructor.
            UpdateLastModifications(_currentSystem, isConfigurationStateActive: false);
        }
    }
}
