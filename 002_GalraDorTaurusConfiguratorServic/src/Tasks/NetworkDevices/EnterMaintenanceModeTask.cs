using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using System;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Services.Tasks.NetworkDevices
{
    /// <summary>
    /// Task that puts a BridgeMCU coordinator into maintenance mode after the user confirms.
    /// </summary>
    public class EnterMaintenanceModeTask : TableEditorTaskBase
    {
        private readonly BridgeMCUCoordinatorPropertiesViewModel _properties;

        // ---------------------------------------------------------------------
        // Public properties
        // ---------------------------------------------------------------------

        public override string Title => GettextHelper.Catalog.GetString("Entering maintenance mode...");

        // ---------------------------------------------------------------------
        // Constructors
        // ---------------------------------------------------------------------

        public EnterMaintenanceModeTask(CoordinatorViewModel coordinator,
                                        Channel communicationChannel,
                                        IApplicationParameters applicationParams)
            : base(communicationChannel, applicationParams, ConnectionMode.FailOnMissingConnection, coordinator.System, coordinator)
        {
            // Check that it is really a coordinator
            Debug.Assert(coordinator != null);
            // The cast below needs BridgeMCU coordinator properties; any other coordinator type
            // throws InvalidCastException.
            Debug.Assert(Data.DataTypes.Devices.DeviceIdentifierHelper.IsCoordinator_BridgeMCU(coordinator.Identifier));

            _properties = (BridgeMCUCoordinatorPropertiesViewModel)coordinator.Properties;
        }

        // ---------------------------------------------------------------------
        // Protected methods
        // ---------------------------------------------------------------------

        protected override bool ExecutePreliminaryAction()
        {
            // Maintenance mode stops the device from responding to the control panel, so the user
            // must confirm it before the background work starts.
            String message = GettextHelper.Catalog.GetString("You are entering maintenance mode. While in maintenance mode, " +
                                                    "the device doesn't respond to the control panel.\n" +
                                                    "Are you sure you want to continue?");

            // A No answer returns false, and the background action does not run.
            return _dialogService.AskQuestion(message, "", DialogButtons.YesNo, DialogImage.Question);
        }

        protected override void BackgroundAction()
        {
            // Check identification data
            TryReportProgress(1, 3, GettextHelper.Catalog.GetString("Checking identification data..."));
            // Makes sure the connected device is the expected one before its mode is changed.
            CheckIdentificationData(_currentDevice.ExpanderNumber.Value, true);

            TryReportProgress(2, 3, GettextHelper.Catalog.GetString("Entering maintenance mode..."));

            AbortOtherProcedures();
            // The UI flag is set only after this call returns; if it throws, the view model keeps
            // showing the old mode.
            CommunicationChannel.EnterMaintenanceMode_Evmeria();

            // UI-bound state is changed on the dispatcher thread.
            PlatformServices.Dispatcher.InvokeOnUI(() =>
            {
                _properties.MaintenanceModeActive = true;
                _dataContext.UpdateNetworkDevice(_currentDevice, false, true);
            });

            // We don't need to save the table here in backend because it is saved when entering maintenance mode

            // We don't need to write the checksum here in the table because the registered tables are not considered to see if the file has changed on disk.

            // Update configuration checksum in _currentSystem and lastModifications in backend
            UpdateLastModifications(_currentSystem, isConfigurationStateActive: false);
        }
    }
}
