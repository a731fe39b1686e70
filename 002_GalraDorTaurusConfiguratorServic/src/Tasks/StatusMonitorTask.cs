/*
 * Runs a background loop that keeps a status screen in step with the alarm control unit. It checks
 * identification data, validates the system and picks the status items to poll. When
 * identification Number is 1, it loads the stored event log once and then follows the log one new
 * entry per pass. Each pass first sends any message queued by SendMessageToOneChild, then reads
 * one device's virtual table row, decodes it and posts the values to the UI thread. When the loop
 * ends by cancellation or error, every polled device and the link quality values are set back to
 * unknown.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Localization;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using GalaSoft.MvvmLight.Threading;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;


namespace GalraDor.TaurusConfigurator.Services.Tasks
{
	public class StatusMonitorTask : EventsTaskBase
	{
		#region Constants

		/// <summary>
		/// Used both as the pause between loop passes and as the delay argument for each ReadEvents
		/// call.
		/// </summary>
		private const int READ_DELAY_MS = 10;

		#endregion

		#region Fields

		readonly IStatusMonitorViewModel _statusMonitorVM;
		/// <summary>
		/// Single-slot mailbox: it is set by SendMessageToOneChild from the caller's thread and
		/// cleared by the background loop once the message has been handed to the channel.
		/// </summary>
		ChildRadioMessage _messageToSend;

		#endregion

		#region Properties

		public override string Title => GettextHelper.Catalog.GetString("Monitoring status...");
		/// <summary>
		/// Stays true from the moment a message is accepted until the loop has sent it.
		/// </summary>
		public bool SendingMessage => _messageToSend != null;

		#endregion

		#region Events

		/// <summary>
		/// Raised on the UI thread after each send, including when the device answers
		/// DeviceCommandFailed.
		/// </summary>
		public event EventHandler MessageToChildSent;

		#endregion

		#region Constructors

		public StatusMonitorTask(IStatusMonitorViewModel statusMonitorVM,
			Channel communicationChannel, IApplicationParameters applicationParams)
			: base(statusMonitorVM, communicationChannel, applicationParams)
		{
			Debug.Assert(statusMonitorVM != null);
			_statusMonitorVM = statusMonitorVM;
		}

		#endregion

		#region Methods

		/// <summary>
		/// There is no queue, so a second message is refused with false while the first is still
		/// pending.
		/// </summary>
		public bool SendMessageToOneChild(ChildRadioMessage message)
		{
			if (_messageToSend != null)
				return false;
			else
			{
				_messageToSend = message;
				return true;
			}
		}

		protected override void BackgroundAction()
		{
			int nextDeviceIndex = 0;
			EventPointers eventPointers;
			ushort localLastEventIndex = 0;
			IList<DeviceStatusMonitorItem> statusItems;
			DeviceStatusMonitorItem item;
			// The total is 4, or 6 when identification Number is 1, so the progress steps in the
			// event-log branch fit inside the count.
			int numberOfStepsPlusEventReading = 4;
			int stepNumber = 1;

			_dbgUtils.PrintInfo("> StatusMonitorTask: STARTED");

			TryReportProgress(stepNumber++, numberOfStepsPlusEventReading, GettextHelper.Catalog.GetString("Checking identification data..."));
			IdentificationData identificationData = CheckFrequencyBand();
			if (identificationData.Number == 1)
			{
				numberOfStepsPlusEventReading = 6; // step 5 is "Reading event log..."
			}
			_dbgUtils.PrintInfo("> StatusMonitorTask: IdentificationData { Number=" + identificationData.Number + " }");

			// Validate system and update network ID
			ValidateSystem();

			TryReportProgress(stepNumber++, numberOfStepsPlusEventReading, GettextHelper.Catalog.GetString("Initializing devices'status..."));
			if (_eventsVM.Device.ExpanderNumber == 1)
				statusItems = _statusMonitorVM.GetItems(false);
			else
				statusItems = _statusMonitorVM.GetItems(true);

			if (!_statusMonitorVM.AllDevicesProgrammed)
			{
				// Close communication channel to be immediately able to send commands
				CloseCommunicationChannel(true);

				_dialogService.ShowWarning(GettextHelper.Catalog.GetString("Some devices have to be programmed or linked, status data is not available for these devices."), "");

				// Reopen communication channel
				ReopenCommunicationChannel();
			}

			// Abort waiting operations
			AbortOtherProcedures();

			// The finally block resets device states even when the loop ends by an exception from
			// the channel, not only by cancellation.
			try
			{
				// European frequency band?
				if (identificationData.Number == 1)
				{
					TryReportProgress(stepNumber++, numberOfStepsPlusEventReading, GettextHelper.Catalog.GetString("Initializing event log..."));
					ClearEvents();
					eventPointers = CommunicationChannel.ReadEventPointers();
					localLastEventIndex = eventPointers.LastEventIndex;

					TryReportProgress(stepNumber++, numberOfStepsPlusEventReading, GettextHelper.Catalog.GetString("Reading previous event log..."));
					// A negative PreviousEventsCount means the whole stored log is read; otherwise
					// only that many entries ending at LastEventIndex are read.
					if (_statusMonitorVM.PreviousEventsCount < 0)
					{
						// Read all events
						if (eventPointers.FirstEventIndex < eventPointers.LastEventIndex)
						{
							ReadEvents(eventPointers.FirstEventIndex, eventPointers.LastEventIndex, READ_DELAY_MS);
						}
						else if (eventPointers.FirstEventIndex == eventPointers.LastEventIndex)
						{
							ReadEvent(eventPointers.LastEventIndex);
						}
						else
						{
							// First index above last means the circular log has wrapped, so the
							// tail up to capacity minus one is read first, then the head from 0.
							ReadEvents(eventPointers.FirstEventIndex, (ushort)(eventPointers.EventLogCapacity - 1), READ_DELAY_MS);
							ReadEvents(0, eventPointers.LastEventIndex, READ_DELAY_MS);
						}
					}
					else
					{
						ushort start;
						if (eventPointers.LastEventIndex + 1 < _statusMonitorVM.PreviousEventsCount)
						{
							// The range wraps past index 0. For example, with capacity 100, last
							// index 3 and count 10, diff is 6 and reading starts at 94, runs to
							// 99, then continues from 0 to 3.
							int diff = _statusMonitorVM.PreviousEventsCount - eventPointers.LastEventIndex - 1;
							start = (ushort)(eventPointers.EventLogCapacity - diff);
							ReadEvents(start, (ushort)(eventPointers.EventLogCapacity - 1), READ_DELAY_MS);
							start = 0;
						}
						else
						{
							// No wrap is needed here. For example, with last index 50 and count
							// 10, reading starts at 41 and ends at 50.
							start = (ushort)(eventPointers.LastEventIndex - _statusMonitorVM.PreviousEventsCount + 1);
						}
						ReadEvents(start, eventPointers.LastEventIndex, READ_DELAY_MS);
					}
				}
				else
				{
					ClearEvents();
				}

				TryReportProgress(stepNumber++, numberOfStepsPlusEventReading, GettextHelper.Catalog.GetString("Reading event log / Updating devices'status..."));

				while (!CancellationToken.IsCancellationRequested)
				{
					// Send a message (one time) to one child?
					if (_messageToSend != null)
					{
						_dbgUtils.PrintInfo("StatusMonitorTask: Send message to one child");

						try
						{
							CommunicationChannel.SendToOneChild(_messageToSend);
						}
						catch (InvalidAnswerException e)
						{
							// A device that rejects the command is not treated as a channel error;
							// any other answer code ends the loop through the finally block.
							if (e.AnswerCode != AnswerCode.DeviceCommandFailed)
								throw;
						}

						// The slot is cleared only after a send that succeeded or was rejected by
						// the device, which lets SendMessageToOneChild accept a new message.
						_messageToSend = null;

						DispatcherHelper.CheckBeginInvokeOnUI(() => MessageToChildSent?.Invoke(this, EventArgs.Empty));
					}

					if (identificationData.Number == 1)
					{
						eventPointers = CommunicationChannel.ReadEventPointers();
						if (localLastEventIndex != eventPointers.LastEventIndex)
						{
							// Advances at most one event per pass and wraps at capacity (99
							// becomes 100, then 0), so a burst of new events is read over several
							// passes.
							localLastEventIndex++;
							if (localLastEventIndex >= eventPointers.EventLogCapacity)
								localLastEventIndex = 0;
							ReadEvent(localLastEventIndex);
						}

						if (CancellationToken.IsCancellationRequested)
						{
							break;
						}
					}

					// Round-robin polling: one device per pass, with the index wrapping. With 3
					// items, the order is 0, 1, 2, 0 and so on.
					if (statusItems.Count > 0)
					{
						_dbgUtils.PrintInfo("> StatusMonitorTask: items[ " + nextDeviceIndex + " / " + statusItems.Count + " ]");

						// Get next item
						item = statusItems[nextDeviceIndex];

						// Read row data from virtual table...
						byte[] rowData = CommunicationChannel.ReadVirtualTableRow(item.TableID, item.RowIndex);
						if (item is NetworkDeviceStatusMonitorItem ndItem)
						{
							_ReadUpdateNetworkDeviceStatus(ndItem, rowData, identificationData);
						}
						else if (item is ChildDeviceStatusMonitorItem cdItem)
						{
							_ReadUpdateChildDeviceStatus(cdItem, rowData, identificationData);
						}
						else
						{
							// Unknown item type: Ignore
						}

						// Update index
						nextDeviceIndex++;
						if (nextDeviceIndex >= statusItems.Count)
							nextDeviceIndex = 0;
					}

					if (CancellationToken.IsCancellationRequested)
					{
						break;
					}

					Task.Delay(READ_DELAY_MS).Wait();
				}
			}
			finally
			{
				_RestoreUnknownDeviceStatus(statusItems);
				_statusMonitorVM.RestoreUnknownNetworkDeviceLinkQualityValues();

				_dbgUtils.PrintInfo("> StatusMonitorTask: TERMINATED");
			}
		}

		#endregion

		#region Privates

		private void _ReadUpdateNetworkDeviceStatus(NetworkDeviceStatusMonitorItem ndItem, byte[] rowData, IdentificationData identificationData)
		{
			Debug.Assert(ndItem != null);
			Debug.Assert(rowData != null);
			Debug.Assert(identificationData != null);

			NetworkDeviceViewModel networkDevice = ndItem.Device;
			NetworkDeviceStatus status;
			NetworkDeviceExtendedStatus extendedStatus;
			DateTime lastEventTimestamp;
			LinkQuality linkQuality_PrimaryPath = LinkQuality.QualityUnknown;
			LinkQuality linkQuality_BackupPath = LinkQuality.QualityUnknown;

			// Status
			status = (NetworkDeviceStatus)((UInt16)((rowData[0] << 8) | rowData[1]));

			// Last event's timestamp
			lastEventTimestamp = TimestampHelper.TryGetTimestamp(rowData, 2);

			// Extract link quality bytes only in case of "CPZ0436" (V_2) or upper FW versions (LQ is an 8-bit value here)
			if (_eventsVM.Device.ExpanderNumber == 1)
			{
				// Read as signed bytes, so 0xFF becomes -1. When the ExpanderNumber check fails,
				// both paths stay QualityUnknown.
				linkQuality_PrimaryPath = (LinkQuality)((sbyte)rowData[8]);
				linkQuality_BackupPath = (LinkQuality)((sbyte)rowData[9]);
			}

			// STM2 firmware V_3 or upper?
			if (identificationData.PCIProtocolVersion >= new Version(0, 12, 0))
			{
				// Extended device status
				extendedStatus = (NetworkDeviceExtendedStatus)((UInt16)((rowData[10] << 8) | rowData[11]));
			}
			else
			{
				extendedStatus = NetworkDeviceExtendedStatus.None;
			}

			// The decoded values are locals captured by the lambda, so the update posted to the UI
			// does not depend on later reads.
			DispatcherHelper.CheckBeginInvokeOnUI(() =>
			{
				networkDevice.SetStatusData(status, lastEventTimestamp, linkQuality_PrimaryPath, linkQuality_BackupPath, extendedStatus);
				networkDevice.SetExtendedStatus(extendedStatus);
				_statusMonitorVM.TryUpdateNetworkDeviceLinkQualityValues(networkDevice);
			});
		}

		private void _ReadUpdateChildDeviceStatus(ChildDeviceStatusMonitorItem cdItem, byte[] rowData, IdentificationData identificationData)
		{
			Debug.Assert(cdItem != null);
			Debug.Assert(rowData != null);
			Debug.Assert(identificationData != null);

			ChildDeviceViewModel childDevice = cdItem.Device;
			ChildDeviceStatus status;
			// These buffers are fresh for each call, so the copies handed to the UI lambda are not
			// overwritten by the next poll.
			byte[] analogValues = new byte[5];
			byte[] extendedStatus = new byte[4];
			DateTime lastEventTimestamp;
			LinkQuality linkQuality;
			byte rssi;

			// Retrieve status from row data
			status = (ChildDeviceStatus)((UInt16)((rowData[0] << 8) | rowData[1]));

			// Analog values
			Array.Copy(rowData, 2, analogValues, 0, 5);

			// Extended status
			Array.Copy(rowData, 7, extendedStatus, 0, 4);

			// Last event's timestamp
			lastEventTimestamp = TimestampHelper.TryGetTimestamp(rowData, 11);

			// LinkQuality, RSSI
			linkQuality = (LinkQuality)rowData[17];
			rssi = rowData[18];

			DispatcherHelper.CheckBeginInvokeOnUI(() =>
			{
				childDevice.SetStatusData(status, lastEventTimestamp, linkQuality, rssi);
				childDevice.SetAnalogValues(analogValues);
				childDevice.SetExtendedStatus(extendedStatus);
			});
		}

		/// <summary>
		/// Child devices also lose their analog values here, so no stale readings stay on screen
		/// after monitoring stops.
		/// </summary>
		private void _RestoreUnknownDeviceStatus(IEnumerable<DeviceStatusMonitorItem> items)
		{
			PlatformServices.Dispatcher.InvokeOnUI(() =>
			{
				foreach (DeviceStatusMonitorItem item in items)
				{
					if (item is NetworkDeviceStatusMonitorItem ndItem)
					{
						ndItem.Device.RestoreUnknownStatusData();
					}
					else if (item is ChildDeviceStatusMonitorItem cdItem)
					{
						cdItem.Device.RestoreUnknownStatusData();
						cdItem.Device.ClearAnalogValues();
					}
				}
			});
		}

		#endregion
	}
}
