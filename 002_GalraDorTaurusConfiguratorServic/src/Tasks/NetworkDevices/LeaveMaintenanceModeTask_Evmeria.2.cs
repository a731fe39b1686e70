/*
 * Follows the same order as the enter task: identification check, aborting other procedures, then
 * the leave command. It then branches on the returned SystemValidationResult_Evmeria. Only Success
 * clears the coordinator's maintenance flag on the UI thread and updates the last modifications.
 * Any other result is turned into user text and shown as an error, leaving the flag and the
 * modification record untouched. ExecutePreliminaryAction is not overridden, so whatever
 * preliminary behaviour the base class has applies here.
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
    /// Switches an Evmeria coordinator out of maintenance mode; unlike entering, it asks for no
    /// confirmation.
    /// </summary>
    public class LeaveMaintenanceModeTask_Evmeria : TableEditorTaskBase
    {
        /// <summary>
        /// The user-facing title for the task.
        /// </summary>
        public override string Title
        {
            get
            {
                return GettextHelper.Catalog.GetString("Leaving maintenance mode...");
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

        public LeaveMaintenanceModeTask_Evmeria(EvmeriaCoordinatorViewModel coordinator, Channel communicationChannel, IApplicationParameters applicationParams) 
            : base(communicationChannel, applicationParams, BackgroundTaskBase.ConnectionMode.FailOnMissingConnection, coordinator.System, coordinator)
        { }

        protected override void BackgroundAction()
        {
            TryReportProgress(1, 3, GettextHelper.Catalog.GetString("Checking identification data..."));

            // The identification check precedes the abort and the leave command, so neither runs
            // until it returns.
            CheckIdentificationData(Coordinator.ExpanderNumber.Value);

            TryReportProgress(2, 3, GettextHelper.Catalog.GetString("Leaving maintenance mode..."));

            AbortOtherProcedures();

            // Nothing after this call changes state unless the returned code equals Success.
            SystemValidationResult_Evmeria result = CommunicationChannel.LeaveMaintenanceMode_Evmeria();

            if (result == SystemValidationResult_Evmeria.Success)
            {
                PlatformServices.Dispatcher.InvokeOnUI(() =>
                {
                    Coordinator.MaintenanceModeActive = false;
                    _dataContext.UpdateNetworkDevice(Coordinator, false, true);
                });

                UpdateLastModifications(_currentSystem, isConfigurationStateActive: false);
            }
            else
            {
                // Failure path: the coordinator's MaintenanceModeActive value and the last
                // modifications are left as they were.
                string text = SystemValidationResultHelper_Evmeria.ToUserString(result);
                _dialogService.ShowError(text);
            }
        }
    }
}
