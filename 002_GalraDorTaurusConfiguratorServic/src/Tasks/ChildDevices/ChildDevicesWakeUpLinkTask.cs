/*
 * Runs a background wake-up link for each child device in a programming context. It checks the
 * coordinator connection and identity, enters configuration state, waits for network
 * synchronization, then links each device either locally or through a remote expander. Devices
 * that fail get up to two more rounds, each after six 15-second pauses that poll the connection.
 * For each linked device, its index and details table rows are read back into its view model on
 * the UI thread. A finally block returns the channel to operating state, and the context flags,
 * progress message and error text report the outcome.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace GalraDor.TaurusConfigurator.Services.Tasks.ChildDevices
{
	public class ChildDevicesWakeUpLinkTask : TableEditorTaskBase
	{
		#region Const

		// This value defines the delay between consecutive attempts
		private const int DEVICE_LINK_TIMEOUT_STEP = 15000;

		// This value defined the number of attempts for every child device
		// -> The given delay is not the sum of all delays, it's just only a convenient term
		//    used to give the user a rough idea of the time to wait for all attempts
		private const int DEVICE_LINK_TIMEOUT_ITERATIONS = 6;

		#endregion

		/// <summary>
		/// Shared with the UI: it supplies the child devices and the expander count, and it
		/// receives the progress message, the busy and done flags, and any final error.
		/// </summary>
		private readonly ChildDevicesProgrammingContext _programmingContext;

		#region Properties

		public override string Title => GettextHelper.Catalog.GetString("Child devices linking (wake-up)");

		#endregion

		#region Constructors

		/// <summary>
		/// The context must be non-null; its coordinator's system is passed to the base task as the
		/// system being edited.
		/// </summary>
		public ChildDevicesWakeUpLinkTask(ChildDevicesProgrammingContext programmingContext, Communication.Channels.Channel communicationChannel, IApplicationParameters applicationParams)
			: base(communicationChannel, applicationParams, ConnectionMode.FailOnMissingConnection, programmingContext.Coordinator.System)
		{
			Debug.Assert(programmingContext != null);
			_programmingContext = programmingContext;

			// Initialize supplementary elements
			_dbgUtils = new DebugUtilities(nameof(ChildDevicesWakeUpLinkTask));
		}

		#endregion

		#region Background

		protected override void BackgroundAction()
		{
			// Marks the work as in progress; only a run that ends with no unlinked devices clears
			// IsProgrammingDevices and sets HasProgrammedDevices below.
			_programmingContext.IsProgrammingDevices = true;
			_programmingContext.HasProgrammedDevices = false;

			try
			{
				_programmingContext.ProgressMessage = GettextHelper.Catalog.GetString("Connecting to network device...");
				_dbgUtils.PrintInfo($"GUI: {_programmingContext.ProgressMessage}");
				if (!CommunicationChannel.CheckConnection())
				{
					throw new IOException(GettextHelper.Catalog.GetString("Could not connect to network device on '{0}'", CommunicationChannel.GetType().Name));
				}

				_programmingContext.ProgressMessage = GettextHelper.Catalog.GetString("Wait for coordinator startup...");
				_dbgUtils.PrintInfo($"GUI: {_programmingContext.ProgressMessage}");
				// Blocks until the coordinator answers, with int.MaxValue as the limit, so the
				// cancellation token is the practical way out.
				CommunicationChannel.WaitUntilConnection(CancellationToken, int.MaxValue);

				_programmingContext.ProgressMessage = GettextHelper.Catalog.GetString("Checking identification data...");
				_dbgUtils.PrintInfo($"GUI: {_programmingContext.ProgressMessage}");
				CheckIdentificationData(1);

				AbortOtherProcedures();

				// devicesToLink starts as the full list and, before each retry, is replaced by the
				// previous round's failures. exceptions is reset at the same time, so the final
				// message lists only the last round's errors.
				IEnumerable<ChildDeviceViewModel> devicesToLink = _programmingContext.ChildDevices;
				var unlinkedDevices = new List<ChildDeviceViewModel>();
				var exceptions = new List<string>();

				try
				{
					// Enter configuration state
					CommunicationChannel.EnterConfigurationState();

					// Synchronization is awaited only when the context reports at least one
					// expander; with none, linking starts at once.
					if (_programmingContext.GetExpandersCount() > 0)
					{
						_programmingContext.ProgressMessage = GettextHelper.Catalog.GetString("Waiting for network synchronization...");
						_dbgUtils.PrintInfo($"GUI: {_programmingContext.ProgressMessage}");

						bool isSynchronized = WaitNetworkSynchronization();
						if (!isSynchronized)
						{
							throw new TimeoutException(GettextHelper.Catalog.GetString("Network has not synchronized correctly"));
						}
					}

					// For parent network devices flagged with this firmware issue, waits 30 s in
					// three 10 s steps before any link attempt, polling the connection between the
					// steps.
					if (HasBug(_programmingContext.ParentNetworkDevices, Services.KnowledgeBase.FirmwareBug.Bug_202004xx_SynchronizationTiming))
					{
						Task.Delay(10000).Wait();
						CommunicationChannel.CheckConnection();
						Task.Delay(10000).Wait();
						CommunicationChannel.CheckConnection();
						Task.Delay(10000).Wait();
					}

					TryLinkDevices(devicesToLink, unlinkedDevices, exceptions);
					if (unlinkedDevices.Count > 0)
					{
						// Six pauses of DEVICE_LINK_TIMEOUT_STEP (15000 ms) give 90 s before the
						// retry. The log shows the running total, e.g. 15000/90000 ms on the first
						// pause and 90000/90000 ms on the last.
						for (int iteration = 0; iteration < DEVICE_LINK_TIMEOUT_ITERATIONS; iteration++)
						{
							_dbgUtils.PrintInfo($"GUI: Local wake-up link - Delay #{(iteration + 1) * DEVICE_LINK_TIMEOUT_STEP}/{DEVICE_LINK_TIMEOUT_STEP * DEVICE_LINK_TIMEOUT_ITERATIONS} ms");
							Task.Delay(DEVICE_LINK_TIMEOUT_STEP).Wait();

							// Query coordinator for synchronization (may be needed in some hardware configurations) 
							CommunicationChannel.CheckConnection();
						}

						// Retries only the devices that just failed, into fresh lists, so this
						// round's results are judged on their own.
						devicesToLink = unlinkedDevices;
						unlinkedDevices = new List<ChildDeviceViewModel>();
						exceptions = new List<string>();

						TryLinkDevices(devicesToLink, unlinkedDevices, exceptions);
					}

					if (unlinkedDevices.Count > 0)
					{
						for (int iteration = 0; iteration < DEVICE_LINK_TIMEOUT_ITERATIONS; iteration++)
						{
							_dbgUtils.PrintInfo($"GUI: Local wake-up link - Delay #{(iteration + 1) * DEVICE_LINK_TIMEOUT_STEP}/{DEVICE_LINK_TIMEOUT_STEP * DEVICE_LINK_TIMEOUT_ITERATIONS} ms");
							Task.Delay(DEVICE_LINK_TIMEOUT_STEP).Wait();

							// Query coordinator for synchronization (may be needed in some hardware configurations) 
							CommunicationChannel.CheckConnection();
						}

						devicesToLink = unlinkedDevices;
						unlinkedDevices = new List<ChildDeviceViewModel>();
						exceptions = new List<string>();

						TryLinkDevices(devicesToLink, unlinkedDevices, exceptions);
					}
				}
				finally
				{
					// Runs even after a timeout or any other exception: it records changes with
					// configuration state still marked active, then switches the channel back to
					// operating state.
					UpdateLastModifications(_currentSystem, true);

					// Reenter operating state
					CommunicationChannel.EnterOperatingState();
				}

				// Success means unlinkedDevices is empty after the last round; devices whose
				// procedure was aborted are never added to that list.
				if (unlinkedDevices.Count == 0)
				{
					_programmingContext.ProgressMessage = GettextHelper.Catalog.GetString("Child devices linking completed");
					_dbgUtils.PrintInfo($"GUI: {_programmingContext.ProgressMessage}");

					_programmingContext.IsProgrammingDevices = false;
					_programmingContext.HasProgrammedDevices = true;
				}
				else
				{
					_programmingContext.ProgressMessage = GettextHelper.Catalog.GetString("Programming coordinator data...");
					_dbgUtils.PrintInfo($"GUI: {_programmingContext.ProgressMessage}");

					// Joins the failed devices' addresses with commas into the user message;
					// internal releases also append each recorded exception message on its own
					// line.
					var failedDevicesString = string.Join(", ", unlinkedDevices.Select(cd => cd.Address.ToString()));
					var finalMessage = GettextHelper.Catalog.GetString("Unable to link the following child devices: {0}.\nBefore retrying the wake-up link on the listed devices, move their dip-switch to ON position, remove batteries and repeat wake-up set-up procedure.", failedDevicesString);
					if (_internalRelease)
					{
						foreach (var exception in exceptions)
						{
							finalMessage += $"\n- {exception}";
						}
					}

					_programmingContext.SetError(finalMessage);
				}
			}
			catch (IOException ex)
			{
				_programmingContext.SetError(ex.Message);
			}
			catch (TimeoutException ex)
			{
				_programmingContext.SetError(ex.Message);
			}
		}

		#region Misc methods

		/// <summary>
		/// Runs one link procedure per device in order, collecting failures into the caller's lists
		/// rather than stopping at the first one. The parent network device decides the procedure:
		/// expander 1 gets a local Link, any other expander gets a RemoteLink.
		/// </summary>
		private void TryLinkDevices(IEnumerable<ChildDeviceViewModel> devicesToLink, List<ChildDeviceViewModel> unlinkedDevices, List<string> exceptions)
		{
			var sw = new Stopwatch();
			StartAndTimestamp("TryLinkDevices", sw);

			foreach (var device in devicesToLink)
			{
				_programmingContext.ProgressMessage = GettextHelper.Catalog.GetString("Linking child device {0}...", device.Address);
				_dbgUtils.PrintInfo($"GUI: {_programmingContext.ProgressMessage}");

				// Finds the network device that owns this child; its expander number selects both
				// the table IDs and the local-or-remote path.
				var networkDeviceIndex = _dataContext.GetNetworkDevice(device);

				var localLinkTableId = Data.Models.DataTypes.TableHelper.GetChildDeviceIndexTableID(networkDeviceIndex.ExpanderNumber);
				var localLinkDetailsTableId = Data.Models.DataTypes.TableHelper.GetChildDeviceDetailsTableID(networkDeviceIndex.ExpanderNumber);
				ushort localLinkRowIndex = Data.Models.DeviceModelHelper.GetLocalRowIndex_IndexTable(device.Model);
				ushort localLinkDetailsRowIndex = Data.Models.DeviceModelHelper.GetLocalRowIndex_DetailsTable(device.Model);

				try
				{
					bool success = false;

					// This tests the parent network device's expander number, while the procedures
					// below receive the child's own ExpanderNumber and DeviceNumber, which must
					// both have values.
					if (networkDeviceIndex.ExpanderNumber == 1)
					{
						_dbgUtils.PrintInfo($"GUI: Local wake-up link {device.Address}");

						// Start link on child device (controlled by coordinator expander #1)
						CommunicationChannel.StartProcedure_Link(device.ExpanderNumber.Value, device.DeviceNumber.Value, true);

						// Wait until procedure will be completed
						var result = (Communication.PCInterface.Procedures.Link.ProcedureStateData_Link)CommunicationChannel.WaitUntilProcedureStep(Communication.PCInterface.Procedures.ProcedureID.Link, CancellationToken);
						// Success marks the device for read-back. Aborted neither succeeds nor
						// throws, so the device drops out of this round without being queued for
						// retry. Any other result throws.
						if (result.Result == Communication.PCInterface.Procedures.Link.ProcedureResult_Link.Success)
						{
							success = true;
						}
						else if (result.Result != Communication.PCInterface.Procedures.Link.ProcedureResult_Link.Aborted)
						{
							throw new Communication.PCInterface.Procedures.Link.ProcedureException_Link(result.Result);
						}
					}
					else
					{
						_dbgUtils.PrintInfo($"GUI: Remote wake-up link {device.Address}");

						// Start remote link on child device
						CommunicationChannel.StartProcedure_RemoteLink(device.ExpanderNumber.Value, device.DeviceNumber.Value, true);

						// Wait until procedure will be completed
						var result = (Communication.PCInterface.Procedures.RemoteLink.ProcedureStateData_RemoteLink)CommunicationChannel.WaitUntilProcedureStep(Communication.PCInterface.Procedures.ProcedureID.RemoteLink, CancellationToken);
						if (result.Result == Communication.PCInterface.Procedures.RemoteLink.ProcedureResult_RemoteLink.Success)
						{
							success = true;
						}
						else if (result.Result != Communication.PCInterface.Procedures.RemoteLink.ProcedureResult_RemoteLink.Aborted)
						{
							throw new Communication.PCInterface.Procedures.RemoteLink.ProcedureException_RemoteLink(result.Result);
						}
					}

					// Reads the index and details rows only after a successful link, then applies
					// them through the UI dispatcher, so the view model and data context change on
					// the UI thread rather than on this background thread.
					if (success)
					{
						// Retrieve device data (table index)
						var indexData = CommunicationChannel.ReadTableRow(localLinkTableId, localLinkRowIndex);
						var detailsData = CommunicationChannel.ReadTableRow(localLinkDetailsTableId, localLinkDetailsRowIndex);

						PlatformServices.Dispatcher.InvokeOnUI(() =>
						{
							// Respond data to child device
							device.SetData(indexData, detailsData);
							_dataContext.UpdateChildDevice(device, true, true);
						});
					}

					// Pauses between devices; a thrown exception skips this pause, so the next
					// device starts right away.
					Task.Delay(REMOTE_OPERATION_DELAY).Wait();
				}
				catch (Communication.PCInterface.Procedures.ProcedureException ex)
				{
					// A procedure failure queues the device for retry and keeps its message for
					// the final report; any other exception type leaves this loop and the whole
					// pass.
					unlinkedDevices.Add(device);
					exceptions.Add(ex.Message);
				}
			}

			StopAndTimestamp("TryLinkDevices", sw);
		}

		#endregion

		/// <summary>
		/// Both the error path and the abort path log the message and surface it through the
		/// context error.
		/// </summary>
		protected override void OnError(string message)
		{
			_dbgUtils.PrintError($"OnError={message}");
			_programmingContext.SetError(message);
		}

		protected override void OnAbort(string message)
		{
			_dbgUtils.PrintError($"OnAbort={message}");
			_programmingContext.SetError(message);
		}

		#endregion
	}
}
