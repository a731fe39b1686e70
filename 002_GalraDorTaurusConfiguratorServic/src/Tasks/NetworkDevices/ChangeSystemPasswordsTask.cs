/*
 * Lets the user change the system's view and edit passwords, then pushes the change to the
 * coordinator. The background action checks identification data and closes the communication
 * channel while a credentials dialog is open. It reopens the channel only when the entered values
 * differ from the stored ones. It then stores the new passwords, flags every non-coordinator
 * network device for programming on the UI thread, and reprograms the coordinator's tables through
 * the base class.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using GetText;
using System.Collections.Generic;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Services.Tasks.NetworkDevices
{
    public class ChangeSystemPasswordsTask
        : TableEditorTaskBase
    {
        public override string Title => GettextHelper.Catalog.GetString($"Changing system's passwords");

        public ChangeSystemPasswordsTask(SystemViewModel currentSystem, Channel communicationChannel, IApplicationParameters applicationParams)
            : base(communicationChannel, applicationParams, ConnectionMode.FailOnMissingConnection, currentSystem)
        {
            Debug.Assert(currentSystem != null);

            _dbgUtils = new(nameof(ChangeSystemPasswordsTask));
        }

        protected override void BackgroundAction()
        {
            ushort newPasswordView = 0;
            ushort newPasswordEdit = 0;

            TryReportProgress(1, 5, GettextHelper.Catalog.GetString("Checking identification data..."));
            IdentificationData identificationData = CheckIdentificationData(1);
            AbortOtherProcedures();

            TryReportProgress(2, 5, GettextHelper.Catalog.GetString("Waiting for new password..."));
            CloseCommunicationChannel();
            // A false result ends the task here, with the channel still closed and nothing stored.
            bool changePassword = _dialogService.ShowEnterNetworkDeviceCredentialsDialog(out newPasswordView, out newPasswordEdit);
            if (changePassword == false)
            {
                return;
            }

            // Identical values mean there is nothing to write, so the channel is not reopened and
            // no device is flagged.
            if (_currentSystem.PasswordView == newPasswordView && _currentSystem.PasswordEdit == newPasswordEdit)
            {
                // function left, already in offline mode, no need to override
                return;
            }

            ReopenCommunicationChannel();

            TryReportProgress(3, 5, GettextHelper.Catalog.GetString("Applying modifications..."));
            // Model changes go through the UI dispatcher. The coordinator is left with
            // NeedProgramming false because the next step programs it directly. Every other
            // network device is marked as needing programming.
            PlatformServices.Dispatcher.InvokeOnUI(() =>
            {
                _currentSystem.PasswordView = newPasswordView;
                _currentSystem.PasswordEdit = newPasswordEdit;

                _dataContext.UpdateSystem(_currentSystem);

                IEnumerable<NetworkDeviceViewModel> networkDevices = _dataContext.GetNetworkDevices(_currentSystem);
                foreach (NetworkDeviceViewModel networkDevice in networkDevices)
                {
                    if (networkDevice.Identifier.IsCoordinator())
                        networkDevice.Properties.NeedProgramming = false;
                    else
                        networkDevice.Properties.NeedProgramming = true;

                    // Collection notifications and site timestamps are suppressed for each
                    // per-device update.
                    _dataContext.UpdateNetworkDevice(networkDevice, notifyCollections: false, updateSiteTimestamp: false);
                }
            });

            TryReportProgress(4, 5, GettextHelper.Catalog.GetString("Programming network device data..."));
            CoordinatorViewModel coordinator = _dataContext.GetCoordinator(_currentSystem);
            const bool updateLastModifications = true;
            // The base class runs UpdateLastModifications only when the device's identifier is a
            // coordinator, so with this flag set the system is also stamped as PC-edited and its
            // checksum refreshed.
            ProgramLocalNetworkDevice(coordinator, identificationData, updateLastModifications);
        }
    }
}
