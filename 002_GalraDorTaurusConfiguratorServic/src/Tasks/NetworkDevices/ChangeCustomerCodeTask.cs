/*
 * Rewrites the customer code and family stored in a network device. After the identity check and
 * stopping other procedures, it reads row 0 of the system table and patches two bytes in it. It
 * then stores the row while the device is in configuration state, returns the device to operating
 * state and resets it. _success becomes true only once every one of these calls has returned
 * without throwing.
 */
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;

namespace GalraDor.TaurusConfigurator.Services.Tasks.NetworkDevices
{
    public class ChangeCustomerCodeTask : BackgroundTaskBase
    {
        /// <summary>
        /// Written into byte 0 of system table row 0 by BackgroundAction.
        /// </summary>
        private readonly byte _customerCode;
        /// <summary>
        /// Written into byte 63 of the same row as the customer code.
        /// </summary>
        private readonly byte _family;

        // ---------------------------------------------------------------------
        // Public properties
        // ---------------------------------------------------------------------

        public override string Title => "Changing Customer Code...";

        // ---------------------------------------------------------------------
        // Constructors
        // ---------------------------------------------------------------------

        public ChangeCustomerCodeTask(NetworkDeviceViewModel currentDevice,
                                      Channel communicationChannel,
                                      IApplicationParameters applicationParams,
                                      byte family,
                                      byte customerCode)
            : base(communicationChannel, applicationParams, ConnectionMode.FailOnMissingConnection, currentDevice.System, currentDevice)
        {
            _customerCode = customerCode;
            _family = family;
            // Stays false unless BackgroundAction reaches its last line, so any exception from a
            // channel call leaves it false.
            _success = false;
        }

        // ---------------------------------------------------------------------
        // Protected methods
        // ---------------------------------------------------------------------

        protected override void BackgroundAction()
        {
            // Check identification data
            TryReportProgress(1, 3, GettextHelper.Catalog.GetString("Checking identification data..."));
            // ExpanderNumber must hold a value here, because .Value is read before any device
            // call.
            CheckIdentificationData(_currentDevice.ExpanderNumber.Value, true);

            TryReportProgress(2, 3, GettextHelper.Catalog.GetString("Change customer code..."));

            AbortOtherProcedures();

            // The whole row is read and written back so every other byte keeps its current value
            // and only bytes 0 and 63 change. The row must be at least 64 bytes long or indexing
            // 63 throws.
            byte[] deviceCharacteristics = CommunicationChannel.ReadTableRow(TableID.System, 0);
            deviceCharacteristics[0] = _customerCode;
            deviceCharacteristics[63] = _family;
            // Order matters: configuration state, write-and-store, operating state, then reset,
            // which is the last device call before success is recorded.
            CommunicationChannel.EnterConfigurationState();
            CommunicationChannel.WriteStoreTableRow(TableID.System, 0, deviceCharacteristics);
            CommunicationChannel.EnterOperatingState();
            CommunicationChannel.Reset();

            _success = true;
        }
    }
}
