/*
 * Resets one network device. It validates the device's identification against its own expander
 * number, aborts any other running procedures, and then sends the reset command. The device's view
 * model and the system's last modifications are left unchanged.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Services.Tasks.NetworkDevices
{
    /// <summary>
    /// This class is responsible to execute the background process to reset a network device.
    /// </summary>
    public class ResetNetworkDeviceTask : BackgroundTaskBase
    {
        private readonly NetworkDeviceViewModel _device;


        //=================================================================================================== PROPERTIES

        /// <summary>
        /// Returns a displayable string with the name of this task.
        /// </summary>
        public override string Title => Localization._("Resetting network device...");


        //========================================================================================= PUBLIC METHODS

        /// <summary>
        /// This constructor is used to reset a network device.
        /// </summary>
        public ResetNetworkDeviceTask(NetworkDeviceViewModel device, Channel communicationChannel, IApplicationParameters applicationParams) :
            base(communicationChannel, applicationParams, ConnectionMode.FailOnMissingConnection, device.System, null)
        {
            Debug.Assert(device != null);

            _device = device;
        }

        protected override void BackgroundAction()
        {
            TryReportProgress(1, 3, Localization._("Checking identification data..."));
            // Validation is always requested, so a mismatch stops the task before the reset is
            // sent.
            CheckIdentificationData(_device.ExpanderNumber.Value, true);

            TryReportProgress(2, 3, Localization._("Reset network device..."));
            AbortOtherProcedures();
            // The reset is sent last, after other procedures are aborted, so it does not interrupt
            // an operation in progress.
            CommunicationChannel.Reset();
        }
    }
}
