/*
 * Runs the slave translator update procedure on one device and records the outcome in the view
 * model. After the identity check and stopping other procedures, it starts the procedure and
 * blocks until the channel returns its step data. Success clears NeedRedundancyAlignment, a
 * no-reply or wrong-identifier result sets it, and any other result leaves it unchanged. Whenever
 * the run gets this far, the last-modification checksum is read back into the system. Any
 * non-success result is then thrown as a procedure exception.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.UpdateSlaveTranslator;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Services.Tasks.NetworkDevices
{
    public class SynchronizeRedundantSlavePropertiesTask : BackgroundTaskBase
    {
        private readonly NetworkDeviceViewModel _device;

        // ---------------------------------------------------------------------
        // Public properties
        // ---------------------------------------------------------------------

        public override string Title => GettextHelper.Catalog.GetString("Synchronizing redundant slave device data...");

        // ---------------------------------------------------------------------
        // Constructors
        // ---------------------------------------------------------------------

        public SynchronizeRedundantSlavePropertiesTask(NetworkDeviceViewModel device,
                                                             Channel communicationChannel,
                                                             IApplicationParameters applicationParams)
            : base(communicationChannel, applicationParams, ConnectionMode.FailOnMissingConnection, device.System)
        {
            Debug.Assert(device != null);

            _device = device;
        }


        // ---------------------------------------------------------------------
        // Protected methods
        // ---------------------------------------------------------------------

        protected override void BackgroundAction()
        {
            // Stays false for every result other than Success, which makes the method throw at the
            // end.
            bool success = false;

            // Check identification data
            TryReportProgress(1, 3, GettextHelper.Catalog.GetString("Checking identification data..."));
            CheckIdentificationData(_device.ExpanderNumber.Value, true);

            TryReportProgress(2, 3, GettextHelper.Catalog.GetString("Synchronizing redundant slave device data..."));

            AbortOtherProcedures();

            CommunicationChannel.StartProcedure_UpdateSlaveTranslator(true);

            // The cast expects step data of the UpdateSlaveTranslator type, and any other type
            // throws InvalidCastException. The cancellation token lets an abort end the wait.
            var pd = (ProcedureStateData_UpdateSlaveTranslator)CommunicationChannel.WaitUntilProcedureStep(ProcedureID.UpdateSlaveTranslator, CancellationToken);
            if (pd.Result == ProcedureResult_UpdateSlaveTranslator.Success)
            {
                PlatformServices.Dispatcher.InvokeOnUI(() =>
                {
                    _device.Properties.NeedRedundancyAlignment = false;
                    _dataContext.UpdateNetworkDevice(_device, true, true);
                });

                success = true;
            }
            else if (pd.Result == ProcedureResult_UpdateSlaveTranslator.Error_SlaveNoReply ||
                     pd.Result == ProcedureResult_UpdateSlaveTranslator.Error_SlaveWrongIdentifier)
            {
                // Only these two errors mark the device as still needing alignment; other failures
                // keep the previous flag and only throw below.
                PlatformServices.Dispatcher.InvokeOnUI(() =>
                {
                        _device.Properties.NeedRedundancyAlignment = true;
                    _dataContext.UpdateNetworkDevice(_device, true, true);
                });
            }

            // Read even after a failure so the local checksum follows the device. A null result
            // clears LastChecksum through the ?. operator.
            LastModificationData lastModifications = CommunicationChannel.TryReadLastModificationData();
            PlatformServices.Dispatcher.InvokeOnUI(() =>
            {
                _device.System.LastChecksum = lastModifications?.ConfigurationChecksum;
                _dataContext.UpdateSystem(_device.System, true);
            });

            if (!success)
            {
                // Thrown last, after the flag and checksum updates, and carries the procedure
                // result.
                throw new ProcedureException_UpdateSlaveTranslator(pd.Result);
            }
        }
    }
}
