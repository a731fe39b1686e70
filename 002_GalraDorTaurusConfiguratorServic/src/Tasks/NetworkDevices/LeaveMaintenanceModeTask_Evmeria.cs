/*
 * Takes an Evmeria coordinator out of maintenance mode. The identity check and the abort of other
 * procedures come before the leave command. Unlike entering, the device answers with a validation
 * result. The stored model and the last modifications are updated only when that result is
 * Validated; any other result is shown to the user as an error, and the device stays marked as
 * being in maintenance mode.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;

namespace GalraDor.TaurusConfigurator.Services.Tasks.NetworkDevices
{
    /// <summary>
    /// This class is responsible to execute the background process of leaving maintenance mode for an Evmeria.
    /// </summary>
    public class LeaveMaintenanceModeTask_Evmeria : TableEditorTaskBase
    {
        //=================================================================================================== PROPERTIES

        /// <summary>
        /// Returns a displayable string with the name of this task.
        /// </summary>
        public override string Title => Localization._("Leaving maintenance mode...");

        private EvmeriaCoordinatorViewModel Coordinator => (EvmeriaCoordinatorViewModel) _currentDevice;


        //========================================================================================= PUBLIC METHODS

        /// <summary>
        /// This constructor is used to take the Evmeria out of maintenance mode.
        /// </summary>
        public LeaveMaintenanceModeTask_Evmeria(EvmeriaCoordinatorViewModel coordinator, Channel communicationChannel, IApplicationParameters applicationParams) :
            base(communicationChannel, applicationParams, ConnectionMode.FailOnMissingConnection, coordinator.System, coordinator)
        {
        }


        //======================================================================================= PROTECTED METHODS

        /// <summary>
        /// Define this function to execute the background actions.
        /// </summary>
        protected override void BackgroundAction()
        {
            TryReportProgress(1, 3, Localization._("Checking identification data..."));
            CheckIdentificationData(Coordinator.ExpanderNumber.Value, true);

            TryReportProgress(2, 3, Localization._("Leaving maintenance mode..."));
            AbortOtherProcedures();
            // The device validates the system when it leaves maintenance mode, and the result
            // decides which branch below runs.
            SystemValidationResult_Evmeria result = CommunicationChannel.LeaveMaintenanceMode_Evmeria();
            if (result == SystemValidationResult_Evmeria.Validated)
            {
                // The flag is cleared on the UI thread, and only after a Validated result, so a
                // rejected request leaves the stored state unchanged.
                PlatformServices.Dispatcher.InvokeOnUI(() => {
                    Coordinator.MaintenanceModeActive = false;
                    _dataContext.UpdateNetworkDevice(Coordinator, refresh: false, notify: true);
                });

                UpdateLastModifications(_currentSystem, false);
            }
            else
            {
                // Any result other than Validated is turned into a readable message. In that case
                // UpdateLastModifications is skipped.
                string message = SystemValidationResultHelper_Evmeria.ToUserString(result);
                _dialogService.ShowError(message, "");
            }
        }

    }
}
