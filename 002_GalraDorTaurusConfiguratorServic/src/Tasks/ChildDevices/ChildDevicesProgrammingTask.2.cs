/*
 * Programs every child device listed in a shared programming context through the coordinator, then
 * reprograms the coordinator itself if at least one device was written. BackgroundAction first
 * checks the connection, waits for the coordinator and verifies identification data. It then
 * aborts other procedures and, when expanders exist, waits for network synchronization before
 * looping over the devices. A failure on one device is recorded and the loop moves on; a
 * connection or synchronization failure ends the run. Progress text, the busy/done flags and
 * errors all go through the context, which is also where OnError and OnAbort report.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Localization;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.UpdateChildDevice;

namespace GalraDor.TaurusConfigurator.Services.Tasks.ChildDevices
{
	public class ChildDevicesProgrammingTask : RemoteTableEditorTaskBase
	{
		#region FIELDS

		/// <summary>
		/// Supplies the devices and coordinator to program and receives progress messages, state
		/// flags and error text for the UI.
		/// </summary>
		private readonly ChildDevicesProgrammingContext _programmingContext;

		#endregion FIELDS

		#region INITIALIZATION

		public ChildDevicesProgrammingTask(ChildDevicesProgrammingContext programmingContext, Channel communicationChannel,
			IApplicationParameters applicationParams) : base(communicationChannel, applicationParams,
			ConnectionMode.FailOnMissingConnection, programmingContext.Coordinator.System)
		{
			Debug.Assert(programmingContext != null);
			_programmingContext = programmingContext;

			_dbgUtils = new DebugUtilities(nameof(ChildDevicesProgrammingTask));
		}

		#endregion INITIALIZATION

		#region PROPERTIES

		public override string Title => GettextHelper.Catalog.GetString("Child devices programming");

		#endregion PROPERTIES

		#region METHODS

		protected override void BackgroundAction()
		{
			// Only the all-success path below sets IsProgrammingDevices back to false and
			// HasProgrammedDevices to true; every failure path reports through SetError instead.
			_programmingContext.IsProgrammingDevices = true;
			_programmingContext.HasProgrammedDevices = false;

			try
			{
				_programmingContext.ProgressMessage = GettextHelper.Catalog.GetString("Connecting to network device...");
				_dbgUtils.PrintInfo("GUI: " + _programmingContext.ProgressMessage);
				// A failed check becomes an IOException, which the outer catch turns into a
				// context error.
				bool connectionChecked = CommunicationChannel.CheckConnection();
				if (!connectionChecked)
				{
					throw new System.IO.IOException(GettextHelper.Catalog.GetString("Could not connect to network device on '{0}'",
						CommunicationChannel.GetType().Name));
				}

				_programmingContext.ProgressMessage = GettextHelper.Catalog.GetString("Wait for coordinator startup...");
				_dbgUtils.PrintInfo("GUI: " + _programmingContext.ProgressMessage);
				// The limit passed is int.MaxValue, so CancellationToken is the practical way to
				// end this wait early.
				CommunicationChannel.WaitUntilConnection(CancellationToken, int.MaxValue);

				_programmingContext.ProgressMessage = GettextHelper.Catalog.GetString("Checking identification data...");
				_dbgUtils.PrintInfo("GUI: " + _programmingContext.ProgressMessage);
				// The identification data is kept so the coordinator can be reprogrammed with it
				// after the devices.
				IdentificationData idData = CheckIdentificationData(requiredNumber: 1, checkDeviceNumber: true);

				AbortOtherProcedures();

				var totalChildDevices = _programmingContext.ChildDevices;
				var errorChildDevices = new List<ChildDeviceViewModel>();
				var errorMessages = new List<string>();

				_programmingContext.ProgressMessage = GettextHelper.Catalog.GetString("Programming coordinator data...");
				_dbgUtils.PrintInfo("GUI: " + _programmingContext.ProgressMessage);
				// Synchronization is awaited only when expanders exist; with zero expanders this
				// step is skipped.
				int expandersCount = _programmingContext.GetExpandersCount();
				if (expandersCount > 0)
				{
					_programmingContext.ProgressMessage = GettextHelper.Catalog.GetString("Waiting for network synchronization...");
					_dbgUtils.PrintInfo("GUI: " + _programmingContext.ProgressMessage);
					bool synchronized = WaitNetworkSynchronization();
					if (!synchronized)
					{
						throw new System.TimeoutException(GettextHelper.Catalog.GetString("Network has not synchronized correctly"));
					}
				}

				#region programming devices

				bool atLeastOneProgrammed = false;
				// Counts from 1 so the message reads "1 of N" for the first device.
				int num = 1;
				int total = totalChildDevices.Count();
				foreach (var device in totalChildDevices)
				{
					_programmingContext.ProgressMessage = GettextHelper.Catalog.GetString("Programming child device {0} data ({1} of {2})...",
						device.Address, num, total);
					_dbgUtils.PrintInfo("GUI: " + _programmingContext.ProgressMessage);
					try
					{
						ProcedureInternalState_UpdateChildDevice lastState = ProcedureInternalState_UpdateChildDevice.Idle;

						// A null ExpanderNumber or DeviceNumber makes .Value throw, and the
						// per-device catch records that device as failed.
						CommunicationChannel.StartProcedure_UpdateChildDevice(
							device.ExpanderNumber.Value, device.DeviceNumber.Value,
							device.Properties.LinkFaultTimeout, device.Properties.RawLedConfiguration,
							device.Properties.RawSpecificParameters, device.VirtualAddress);
						var result = (ProcedureStateData_UpdateChildDevice)CommunicationChannel.WaitUntilProcedureStep(ProcedureID.UpdateChildDevice, CancellationToken,
							internalStateChangedCallback: (psd) =>
							{
								var pspd = psd as ProcedureStateData_UpdateChildDevice;
								if (pspd != null && pspd.InternalState != lastState)
								{
									lastState = pspd.InternalState;
								}
							}
						);
						// A non-success result is turned into an exception so it reaches the same
						// per-device catch as any other failure.
						if (!ProcedureResultHelper.IsSuccess(result.Result))
						{
							throw new ProcedureException_UpdateChildDevice(result.Result);
						}

						// NeedUpdate is cleared and the stored device updated on the UI thread,
						// and only after the procedure succeeded.
						PlatformServices.Dispatcher.InvokeOnUI(() =>
						{
							device.Properties.NeedUpdate = false;
							_dataContext.UpdateChildDevice(device, notifyCollections: true, updateSiteTimestamp: true);
						});
						atLeastOneProgrammed = true;
					}
					catch (Exception ex)
					{
						// Devices and messages are appended together, so index i in both lists
						// refers to the same failure.
						errorChildDevices.Add(device);
						errorMessages.Add(ex.Message);
					}

					// The delay runs only between devices: with 3 devices there are 2 delays and
					// none after the last.
					if (num < total)
					{
						Task.Delay(REMOTE_OPERATION_DELAY).Wait();
						num += 1;
					}
				}

				#endregion programming devices

				#region programming coordinator

				// If every device failed, the coordinator is left untouched and NeedProgramming
				// stays set.
				if (atLeastOneProgrammed)
				{
					_programmingContext.ProgressMessage = GettextHelper.Catalog.GetString("Programming coordinator data...");
					_dbgUtils.PrintInfo("GUI: " + _programmingContext.ProgressMessage);
					ProgramLocalNetworkDevice(_programmingContext.Coordinator, idData,
						updateLastModifications: true);
					PlatformServices.Dispatcher.InvokeOnUI(() =>
					{
						_programmingContext.Coordinator.Properties.NeedProgramming = false;
						_dataContext.UpdateNetworkDevice(_programmingContext.Coordinator,
							notifyCollections: true, updateSiteTimestamp: true);
					});
				}

				#endregion programming coordinator

				#region detecting errors

				if (errorChildDevices.Count == 0)
				{
					_programmingContext.ProgressMessage = GettextHelper.Catalog.GetString("Child devices programming completed");
					_dbgUtils.PrintInfo("GUI: " + _programmingContext.ProgressMessage);
					_programmingContext.IsProgrammingDevices = false;
					_programmingContext.HasProgrammedDevices = true;
				}
				else
				{
					// For example, failures at two addresses give "Unable to program the following
					// child devices: A, B ".
					var failedDevices = errorChildDevices.Select(cd => cd.Address.ToString());
					string concatenatedDevices = string.Join(", ", failedDevices);
					string mainErrorMessage = GettextHelper.Catalog.GetString("Unable to program the following child devices: {0} ", concatenatedDevices);
					// Internal releases append each exception message on its own "- " line after
					// the address list.
					if (_internalRelease)
					{
						foreach (string msg in errorMessages)
						{
							mainErrorMessage += "\n- " + msg;
						}
					}
					_programmingContext.SetError(mainErrorMessage);
				}

				#endregion detecting errors
			}
			catch (IOException ex)
			{
				_programmingContext.SetError(ex.Message);
			}
			catch (System.TimeoutException ex)
			{
				_programmingContext.SetError(ex.Message);
			}
		}

		protected override void OnError(string message)
		{
			_dbgUtils.PrintError("OnError=" + message);
			_programmingContext.SetError(message);
		}

		protected override void OnAbort(string message)
		{
			_dbgUtils.PrintError("OnAbort=" + message);
			_programmingContext.SetError(message);
		}

		/// <summary>
		/// Marks the context busy and shows the connecting text before the base logic runs, so the
		/// UI reflects the attempt from its start.
		/// </summary>
		protected override void ReportConnectionAttemptStart(string connectingMessage)
		{
			_programmingContext.IsProgrammingDevices = true;
			_programmingContext.HasProgrammedDevices = false;
			_programmingContext.ProgressMessage = connectingMessage;
			_dbgUtils.PrintInfo("GUI: " + _programmingContext.ProgressMessage);
			base.ReportConnectionAttemptStart(connectingMessage);
		}

		#endregion METHODS
	}
}
