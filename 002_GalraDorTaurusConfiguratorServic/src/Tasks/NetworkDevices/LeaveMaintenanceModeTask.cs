using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Services.Tasks.NetworkDevices
{
    /// <summary>
    /// Task that takes a BridgeMCU coordinator out of maintenance mode once the device accepts its
    /// configuration.
    /// </summary>
    public class LeaveMaintenanceModeTask : TableEditorTaskBase
    {
        private readonly BridgeMCUCoordinatorPropertiesViewModel _properties;

        // ---------------------------------------------------------------------
        // Public properties
        // ---------------------------------------------------------------------

        public override string Title => GettextHelper.Catalog.GetString("Leaving maintenance mode...");

        // ---------------------------------------------------------------------
        // Constructors
        // ---------------------------------------------------------------------

        public LeaveMaintenanceModeTask(CoordinatorViewModel coordinator,
                                        Channel communicationChannel,
                                        IApplicationParameters applicationParams)
            : base(communicationChannel, applicationParams, ConnectionMode.FailOnMissingConnection, coordinator.System, coordinator)
        {
            // Check that it is really a coordinator
            Debug.Assert(coordinator != null);
            Debug.Assert(Data.DataTypes.Devices.DeviceIdentifierHelper.IsCoordinator_BridgeMCU(coordinator.Identifier));

            // This cast throws if the coordinator properties are not the BridgeMCU type, as the
            // assert above expects.
            _properties = (BridgeMCUCoordinatorPropertiesViewModel)coordinator.Properties;
        }

        // ---------------------------------------------------------------------
        // Protected methods
        // ---------------------------------------------------------------------

        protected override void BackgroundAction()
        {
            // Check identification data
            TryReportProgress(1, 3, GettextHelper.Catalog.GetString("Checking identification data..."));
            CheckIdentificationData(_currentDevice.ExpanderNumber.Value, true);

            TryReportProgress(2, 3, GettextHelper.Catalog.GetString("Leaving maintenance mode..."));

            // Before saving it, check again that things are OK
            AbortOtherProcedures();
            // The device checks the system while leaving maintenance mode and returns any failure
            // as a result code, not as an exception.
            SystemValidationResult_Evmeria result = CommunicationChannel.LeaveMaintenanceMode_Evmeria();
            if (result == SystemValidationResult_Evmeria.Success)
            {
                // The flag is cleared only on success, so a rejected configuration leaves the
                // device shown as still in maintenance mode.
                PlatformServices.Dispatcher.InvokeOnUI(() =>
                {
                    _properties.MaintenanceModeActive = false;
                    _dataContext.UpdateNetworkDevice(_currentDevice, false, true);
                });

                // We don't need to save the table here in backend because it is saved when entering maintenance mode

                // We don't need to write the checksum here in the table because the registered tables are not considered to see if the file has changed on disk.

                // Update configuration checksum in _currentSystem and lastModifications in backend
                UpdateLastModifications(_currentSystem, isConfigurationStateActive: false);
            }
            else
            {
                // A failure is shown to the user and the task still ends normally, and the last
                // modification data is not updated.
                string message = SystemValidationResultHelper_Evmeria.ToUserString(result);
                _dialogService.ShowError(message, "");
            }
        }
    }
}
