/*
 * Links a single child device either on the coordinator or on an expander, by switch or by
 * wake-up, and reports progress in seven steps. The constructor picks the Link or RemoteLink
 * procedure from the mode, and BackgroundAction starts the matching one. Before linking, the
 * channel enters configuration state and the child device tables are rewritten. Afterwards the
 * device's index and details rows are read back and, on success, stored into the view model on the
 * UI thread. The new unique ID is checked against the expected one and against other child
 * devices. The channel always returns to operating state, and any warnings close it and are shown
 * one by one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Localization;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.Link;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.RemoteLink;
using GalraDor.TaurusConfigurator.Services.Communication.BaseInterface;
using GalraDor.TaurusConfigurator.Services.Tasks.Parameters;

namespace GalraDor.TaurusConfigurator.Services.Tasks.ChildDevices
{
	public class LinkChildDeviceTask : TableEditorTaskBase
	{
		private readonly ChildDeviceViewModel _device;
		/// <summary>
		/// Only WakeUpOnExpander uses RemoteLink; the other three modes use Link. This ID must
		/// match the procedure started in BackgroundAction, because the wait below listens for it.
		/// </summary>
		private readonly ProcedureID _procedureID;
		private readonly ChildDeviceLinkMode _linkMode;

		#region INITIALIZATION

		public LinkChildDeviceTask(ChildDeviceViewModel device, ChildDeviceLinkMode linkMode, Channel communicationChannel,
			IApplicationParameters applicationParams) : base(communicationChannel, applicationParams,
			ConnectionMode.FailOnMissingConnection, device.System)
		{
			Debug.Assert(device != null);
			_device = device;
			_linkMode = linkMode;
			if (linkMode == ChildDeviceLinkMode.WakeUpOnExpander)
				_procedureID = ProcedureID.RemoteLink;
			else
				_procedureID = ProcedureID.Link;

			_dbgUtils = new DebugUtilities(nameof(LinkChildDeviceTask));
		}

		#endregion INITIALIZATION

		#region PROPERTIES

		public override string Title
		{
			get
			{
				// An unlisted mode leaves this empty, so the title still formats with a blank mode
				// text.
				string modeString = string.Empty;
				switch (_linkMode)
				{
					case ChildDeviceLinkMode.SwitchOnCoordinator:
						modeString = GettextHelper.Catalog.GetString("switch on coordinator");
						break;
					case ChildDeviceLinkMode.WakeUpOnCoordinator:
						modeString = GettextHelper.Catalog.GetString("wake-up on coordinator");
						break;
					case ChildDeviceLinkMode.SwitchOnExpander:
						modeString = GettextHelper.Catalog.GetString("switch on expander");
						break;
					case ChildDeviceLinkMode.WakeUpOnExpander:
						modeString = GettextHelper.Catalog.GetString("wake-up on expander");
						break;
				}

				return GettextHelper.Catalog.GetString("Linking child device ({0})...", modeString);
			}
		}

		#endregion PROPERTIES

		#region METHODS

		protected override void BackgroundAction()
		{
			var invalidMessages = new List<string>();

			TryReportProgress(value: 1, max: 7, GettextHelper.Catalog.GetString("Checking identification data..."));
			CheckIdentificationData(checkSystemIdentifier: 1, controlCoordinatorEnabled: true);

			AbortOtherProcedures();

			SystemViewModel system = _device.System;
			NetworkDeviceViewModel networkDevice = _dataContext.GetNetworkDevice(_device);
			CoordinatorViewModel coordinator = _dataContext.GetCoordinator(system);

			// The tables are chosen by the network device's expander number and the rows by the
			// device model; both are needed for the read-back after linking.
			TableID indexTableID = TableHelper.GetChildDeviceIndexTableID(networkDevice.ExpanderNumber);
			TableID detailsTableID = TableHelper.GetChildDeviceDetailsTableID(networkDevice.ExpanderNumber);

			ushort indexRowIndex = DeviceModelHelper.GetLocalRowIndex_IndexTable(_device.Model);
			ushort detailsRowIndex = DeviceModelHelper.GetLocalRowIndex_DetailsTable(_device.Model);
			try
			{
				// Captured before linking so a device that answers with a different unique ID can
				// be detected afterwards.
				bool hasUniqueID = _device.HasUniqueID;
				string uniqueID = _device.UniqueIDString;

				// Entered inside the try so the finally block restores operating state even if the
				// rewrite or the link throws.
				CommunicationChannel.EnterConfigurationState();

				TryReportProgress(value: 2, max: 7, GettextHelper.Catalog.GetString("Preparing child device data..."));
				RewriteChildDeviceTables(coordinator);
				Task.Delay(REMOTE_OPERATION_DELAY).Wait();

				TryReportProgress(value: 3, max: 7, GettextHelper.Catalog.GetString("Linking child device..."));
				// SwitchOnExpander still uses Link with the wake-up flag false, like
				// SwitchOnCoordinator; only the wake-up modes pass true.
				switch (_linkMode)
				{
					case ChildDeviceLinkMode.SwitchOnCoordinator:
					case ChildDeviceLinkMode.SwitchOnExpander:
						CommunicationChannel.StartProcedure_Link(_device.ExpanderNumber.Value, _device.DeviceNumber.Value, false);
						break;
					case ChildDeviceLinkMode.WakeUpOnCoordinator:
						CommunicationChannel.StartProcedure_Link(_device.ExpanderNumber.Value, _device.DeviceNumber.Value, true);
						break;
					case ChildDeviceLinkMode.WakeUpOnExpander:
						CommunicationChannel.StartProcedure_RemoteLink(_device.ExpanderNumber.Value, _device.DeviceNumber.Value, true);
						break;
					default:
						throw new System.ApplicationException(GettextHelper.Catalog.GetString("Invalid link mode"));
				}
				var status = CommunicationChannel.WaitUntilProcedureStep(_procedureID, CancellationToken,
					stepCallback: (psd) =>
					{
						// The dip-switch prompt is added only in switch modes while Link waits for
						// the link to start; every step message is shown at progress 4 of 7.
						string message = psd.InternalMessage;
						var linkPsd = psd as ProcedureStateData_Link;
						if (linkPsd != null &&
							linkPsd.InternalState == ProcedureInternalState_Link.WaitLinkStarted &&
							(_linkMode == ChildDeviceLinkMode.SwitchOnCoordinator || _linkMode == ChildDeviceLinkMode.SwitchOnExpander))
						{
							message = GettextHelper.Catalog.GetString("Please move dip-switch to link position. {0}", message);
						}

						TryReportProgress(value: 4, max: 7, message);
					}
				);
				// Aborted is not an error: the flag becomes false, the rows are still read, but
				// nothing is applied. Any other non-success result throws.
				bool switchSucceded;
				var linkStatus = status as ProcedureStateData_Link;
				if (linkStatus != null)
				{
					if (linkStatus.Result == ProcedureResult_Link.Success)
						switchSucceded = true;
					else if (linkStatus.Result == ProcedureResult_Link.Aborted)
						switchSucceded = false;
					else
						throw new ProcedureException_Link(linkStatus.Result);
				}
				else
				{
					var remoteLinkStatus = status as ProcedureStateData_RemoteLink;
					if (remoteLinkStatus != null)
					{
						if (remoteLinkStatus.Result == ProcedureResult_RemoteLink.Success)
							switchSucceded = true;
						else if (remoteLinkStatus.Result == ProcedureResult_RemoteLink.Aborted)
							switchSucceded = false;
						else
							throw new ProcedureException_RemoteLink(remoteLinkStatus.Result);
					}
					else
					{
						throw new System.ApplicationException(GettextHelper.Catalog.GetString("Invalid procedure state data"));
					}
				}

				TryReportProgress(value: 5, max: 7, GettextHelper.Catalog.GetString("Reading back child device data..."));
				// These reads run even after an aborted link.
				var indexData = CommunicationChannel.ReadTableRow(indexTableID, indexRowIndex);
				var detailsData = CommunicationChannel.ReadTableRow(detailsTableID, detailsRowIndex);

				TryReportProgress(value: 6, max: 7, GettextHelper.Catalog.GetString("Updating child device data..."));
				if (switchSucceded)
				{
					PlatformServices.Dispatcher.InvokeOnUI(() =>
					{
						_device.SetData(indexData, detailsData);
						_dataContext.UpdateChildDevice(_device, updateDatabaseProperties: true, touchModificationDate: true);
					});
					// The comparison is made only if the device already had a unique ID before
					// linking.
					if (hasUniqueID && !_device.UniqueIDString.Equals(uniqueID))
					{
						string message = GettextHelper.Catalog.GetString("Linked child device with UniqueID='{0}' instead of expected '{1}'",
							_device.UniqueIDString, uniqueID);
						invalidMessages.Add(message);
					}

					// A warning is added for each other child device in the same system with the
					// same unique ID but a different address.
					var otherDevices = _dataContext.GetDevices(system);
					foreach (DeviceViewModel otherDevice in otherDevices)
					{
						if (DeviceIdentifierHelper.IsChildDevice(otherDevice.Identifier) &&
							otherDevice.HasUniqueID &&
							otherDevice.UniqueIDString.Equals(_device.UniqueIDString) &&
							!otherDevice.Address.Equals(_device.Address))
						{
							var otherNetworkDevice = _dataContext.GetNetworkDevice((ChildDeviceViewModel)otherDevice);

							string message = GettextHelper.Catalog.GetString("Linked child device with UniqueID='{0}', same as device '{1}'",
								_device.UniqueIDString, otherDevice.Address);
							invalidMessages.Add(message);
						}
					}
				}
			}
			finally
			{
				// Runs on both success and exception, always passing success: true.
				UpdateLastModifications(system, success: true);
				CommunicationChannel.EnterOperatingState();
			}

			// Reached only when no exception escaped; the channel is closed before the warnings
			// are shown.
			if (invalidMessages.Count > 0)
			{
				CommunicationChannel.Close();
				foreach (string message in invalidMessages)
				{
					_dialogService.ShowWarning(message, "");
				}
			}
		}

		#endregion METHODS
	}
}
