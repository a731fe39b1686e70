/*
 * Resets one network device. It checks the device identity by expander number, stops other running
 * procedures and then issues a channel reset, reporting these as steps 1 and 2 of 3. Only the
 * device's system is passed to the base constructor; the device itself is kept in its own field.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Services.Tasks.NetworkDevices
{
    public class ResetNetworkDeviceTask : BackgroundTaskBase
    {
        /// <summary>
        /// Used only to supply the expander number for the identity check.
        /// </summary>
        private readonly NetworkDeviceViewModel _device;

        // ---------------------------------------------------------------------
        // Public properties
        // ---------------------------------------------------------------------

        public override string Title => GettextHelper.Catalog.GetString("Resetting network device...");

        // ---------------------------------------------------------------------
        // Constructors
        // ---------------------------------------------------------------------

        public ResetNetworkDeviceTask(NetworkDeviceViewModel device,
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
            // Check identification data
            TryReportProgress(1, 3, GettextHelper.Catalog.GetString("Checking identification data..."));
            // ExpanderNumber must hold a value here, because .Value is read before any device
            // call.
            CheckIdentificationData(_device.ExpanderNumber.Value, true);

            TryReportProgress(2, 3, GettextHelper.Catalog.GetString("Reset network device..."));

            // Other procedures are aborted before the reset, the same order the other device tasks
            // use before changing device state.
            AbortOtherProcedures();
            CommunicationChannel.Reset();
        }
    }
}
