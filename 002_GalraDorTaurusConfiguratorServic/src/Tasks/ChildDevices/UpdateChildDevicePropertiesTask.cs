/*
 * Sends a child device's edited properties to the hardware through the coordinator's
 * UpdateChildDevice procedure and reports numbered progress along the way. Progress step 1 covers
 * the identification check, and each change in the procedure's internal state advances one step
 * using the procedure's own message. On success, the device's NeedUpdate flag is cleared on the UI
 * thread. Last modifications are recorded once the procedure has started, whether or not it
 * succeeds.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures;

namespace GalraDor.TaurusConfigurator.Services.Tasks.ChildDevices
{
	public class UpdateChildDevicePropertiesTask : TableEditorTaskBase
	{
		#region Properties

		public override string Title => GettextHelper.Catalog.GetString("Updating child device properties...");

		private readonly ChildDeviceViewModel _device;

		#endregion

		#region Constructors

		public UpdateChildDevicePropertiesTask(ChildDeviceViewModel device, Communication.Channels.Channel communicationChannel, IApplicationParameters applicationParams)
			: base(communicationChannel, applicationParams, ConnectionMode.FailOnMissingConnection, device.System)
		{
			Debug.Assert(device != null);
			_device = device;

			// Initialize supplementary elements
			_dbgUtils = new DebugUtilities(nameof(UpdateChildDevicePropertiesTask));
		}

		#endregion

		#region Background

		protected override void BackgroundAction()
		{
			// Devices on expander 1 count 8 progress steps; devices on any other expander count 9.
			var maxProgress = _device.ExpanderNumber.Value == 1 ? 8 : 9;
			// lastState and currentProgress are captured by the callback below, which updates them
			// as states change; a repeated state reports nothing.
			var lastState = Communication.PCInterface.Procedures.UpdateChildDevice.ProcedureInternalState_UpdateChildDevice.Idle;
			int currentProgress = 1;

			TryReportProgress(currentProgress, maxProgress, GettextHelper.Catalog.GetString("Checking identification data..."));
			currentProgress++;
			CheckIdentificationData(1);

			AbortOtherProcedures();

			// Identification and aborting run before this try, so a failure there skips the
			// finally and records no modifications.
			try
			{
				// Start identification on coordinator
				CommunicationChannel.StartProcedure_UpdateChildDevice(_device.ExpanderNumber.Value, _device.DeviceNumber.Value, _device.Properties.LinkFaultTimeout, _device.Properties.RawLedConfiguration, _device.Properties.RawSpecificParameters, _device.VirtualAddress);

				// Wait until procedure will be completed
				var result = (Communication.PCInterface.Procedures.UpdateChildDevice.ProcedureStateData_UpdateChildDevice)CommunicationChannel.WaitUntilProcedureStep(Communication.PCInterface.Procedures.ProcedureID.UpdateChildDevice, CancellationToken, internalStateChangedCallback: (psd) =>
				{
					var dataUpdate = psd as Communication.PCInterface.Procedures.UpdateChildDevice.ProcedureStateData_UpdateChildDevice;
					if (dataUpdate != null && dataUpdate.InternalState != lastState)
					{
						lastState = dataUpdate.InternalState;

						TryReportProgress(currentProgress, maxProgress, dataUpdate.InternalMessage);
						currentProgress++;
					}
				});
				// Any non-success result becomes a procedure exception, so the code after it runs
				// only on success.
				if (!result.Result.IsSuccess())
				{
					throw new Communication.PCInterface.Procedures.UpdateChildDevice.ProcedureException_UpdateChildDevice(result.Result);
				}

				if (result.Result.IsSuccess())
				{
					// Internal releases show a dialog, with that result's message, for successful
					// results other than Success_Completed.
					if (_internalRelease && result.Result != Communication.PCInterface.Procedures.UpdateChildDevice.ProcedureResult_UpdateChildDevice.Success_Completed)
					{
						var message = result.Result.GetMessage();
						_dialogService.ShowMessage(message, "");
					}

					// Force update on Interface
					PlatformServices.Dispatcher.InvokeOnUI(() =>
					{
						_device.Properties.NeedUpdate = false;
						_dataContext.UpdateChildDevice(_device, true, true);
					});
				}
			}
			finally
			{
				UpdateLastModifications(_device.System, isConfigurationStateActive: false);
			}
		}

		#endregion
	}
}
