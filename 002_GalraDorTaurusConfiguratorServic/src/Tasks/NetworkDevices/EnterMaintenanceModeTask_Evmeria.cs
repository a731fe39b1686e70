/*
 * Switches an Evmeria coordinator into maintenance mode after the user confirms. The confirmation
 * dialog runs first, and the background step only runs if the user agrees. The background step
 * checks the device identity, stops any other running procedures, and sends the enter-maintenance
 * command over the channel. It then marks the coordinator as being in maintenance mode on the UI
 * thread and records the last modifications for the system. Unlike leaving maintenance mode, the
 * command returns no result here, so the model is always updated once the command returns.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;

namespace GalraDor.TaurusConfigurator.Services.Tasks.NetworkDevices
{
    /// <summary>
    /// This class is responsible to execute the background process of entering maintenance mode for an Evmeria.
    /// </summary>
    public class EnterMaintenanceModeTask_Evmeria : TableEditorTaskBase
    {
        //=================================================================================================== PROPERTIES

        /// <summary>
        /// Returns a displayable string with the name of this task.
        /// </summary>
        public override string Title => Localization._("Entering maintenance mode...");

        /// <summary>
        /// Casts the device given to the base constructor; this holds because the constructor
        /// always passes an EvmeriaCoordinatorViewModel.
        /// </summary>
        private EvmeriaCoordinatorViewModel Coordinator => (EvmeriaCoordinatorViewModel) _currentDevice;


        //========================================================================================= PUBLIC METHODS

        /// <summary>
        /// This constructor is used to put the Evmeria in maintenance mode.
        /// </summary>
        public EnterMaintenanceModeTask_Evmeria(EvmeriaCoordinatorViewModel coordinator, Channel communicationChannel, IApplicationParameters applicationParams) :
            base(communicationChannel, applicationParams, ConnectionMode.FailOnMissingConnection, coordinator.System, coordinator)
        {
        }

        //======================================================================================= PROTECTED METHODS

        /// <summary>
        /// This function is executed before the background action and it is responsible to prepare the UI to accept user inputs.
        /// </summary>
        /// <returns>True if execution is allowed, false otherwise.</returns>
        protected override bool ExecutePreliminaryAction() 
        {
            // The user's answer decides whether the task continues. Answering No returns false, so
            // BackgroundAction never runs and no command reaches the device.
            bool startBackgroundAction = _dialogService.AskQuestion(
                Localization._("You are entering maintenance mode. While in maintenance mode, the device doesn't respond to the control panel.\nAre you sure you want to continue?"), "",
                DialogButtons.YesNo, DialogImage.Question);
            return startBackgroundAction;
        }

        /// <summary>
        /// Define this function to execute the background actions.
        /// </summary>
        protected override void BackgroundAction()
        {
            TryReportProgress(1, 3, Localization._("Checking identification data..."));
            // Validates the identification data against the coordinator's own expander number
            // before any command is sent.
            CheckIdentificationData(Coordinator.ExpanderNumber.Value, true);

            TryReportProgress(2, 3, Localization._("Entering maintenance mode..."));
            // Other procedures are aborted first so that the maintenance command is not mixed with
            // operations still running on the device.
            AbortOtherProcedures();
            CommunicationChannel.EnterMaintenanceMode_Evmeria();

            // The view model is changed on the UI thread, because it is bound to the UI. Refresh
            // is false, so only the maintenance flag is stored and notified, without reloading the
            // device.
            PlatformServices.Dispatcher.InvokeOnUI(() => {
                Coordinator.MaintenanceModeActive = true;
                _dataContext.UpdateNetworkDevice(Coordinator, refresh: false, notify: true);
            });

            UpdateLastModifications(_currentSystem, false);
        }
    }
}
