/*
 * BackgroundAction runs a status-monitoring session on the connected device. It reads
 * identification data, decides whether link quality and data analysis are enabled (together with a
 * log file), loads the stored event log, then loops until cancellation. Each pass sends at most
 * one queued child message, reads at most one new event, and polls the virtual table row of one
 * monitored item, moving round-robin through the item list. Row bytes are decoded into status
 * values and pushed to the view model through the UI dispatcher. When analysis is on, samples are
 * written to the log no more often than the sampling timespan per device. SendMessageToOneChild
 * hands a message to the loop through the shared _messageToSend field, and on exit the log is
 * closed and every item's status is reset to unknown.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using GetText;

using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.KnowledgeBase;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.NetworkDevices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using GalraDor.TaurusConfigurator.Services.KnowledgeBase;
using GalraDor.TaurusConfigurator.Services.Logging;

namespace GalraDor.TaurusConfigurator.Services.Tasks
{
    /// <summary>
    /// Task that handles monitoring devices' status
    /// </summary>
    public class StatusMonitorTask : EventsTaskBase
    {
        #region Fields

        /// <summary>
        /// Pause in milliseconds between loop passes. The same value is also passed as the delay
        /// argument to ReadEvents and EnterAnalysisMode.
        /// </summary>
        private const int READ_DELAY_MS = 10;

        /// <summary>
        /// The session's view model: it supplies the coordinator, the items to poll and the
        /// event-count setting, and receives the decoded link quality values.
        /// </summary>
        private readonly IStatusMonitorViewModel _statusMonitorVM;
        private readonly IApplicationParameters _applicationParams;
        /// <summary>
        /// Created in the constructor, but opened only when analysis is enabled in
        /// BackgroundAction. It is closed under that same condition.
        /// </summary>
        private readonly ILogFileWriter _logFileWriter;

        // status monitoring features
        private bool _linkQualityAnalysisEnabled;
        /// <summary>
        /// Set together with _linkQualityAnalysisEnabled and only in the same branch, so the two
        /// flags always have the same value within a run.
        /// </summary>
        private bool _dataAnalysisEnabled;

        // current message to be send
        private ChildRadioMessage _messageToSend;

        #endregion

        #region Properties

        /// <inheritdoc/>
        public override string Title
        {
            // Progress title, translated through the GetText catalog.
            get { return GettextHelper.Catalog.GetString("Monitoring status..."); }
        }

        /// <summary>
        /// Stays true from a successful SendMessageToOneChild call until the background loop has
        /// attempted the send and cleared the field.
        /// </summary>
        public bool SendingMessage
        {
            get { return (_messageToSend != null); }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised through the UI dispatcher after each send attempt, including one whose
        /// DeviceCommandFailed answer was discarded.
        /// </summary>
        public event EventHandler MessageToChildSent;

        #endregion

        #region Constructors, destructors and cleaners

        /// <summary>
        /// Constructor
        /// </summary>
        public StatusMonitorTask(IStatusMonitorViewModel statusMonitorVM, Channel communicationChannel, IApplicationParameters applicationParams) : base(statusMonitorVM, communicationChannel, applicationParams)
        {
            // Debug-only check. Release builds do not reject a null view model here.
            System.Diagnostics.Debug.Assert(statusMonitorVM != null);

            _statusMonitorVM = statusMonitorVM;

            _applicationParams = applicationParams;
            // One writer per task instance, so each monitoring session has its own log handle.
            _logFileWriter = LogFileHelper.CreateWriter();

            _linkQualityAnalysisEnabled = false;
            _dataAnalysisEnabled = false;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Queues a single message for the background loop and returns false if one is already
        /// pending. On a redundant slave the loop never sends, so a queued message stays pending
        /// and every later call returns false.
        /// </summary>
        public bool SendMessageToOneChild(ChildRadioMessage message)
        {
            // only one message at a time...
            if (_messageToSend != null)
                return false;
            else
            {
                _messageToSend = message;

                return true;
            }
        }

        #endregion

        protected override void BackgroundAction()
        {
            // Round-robin position in items. It advances by one device per loop pass and wraps to
            // 0 at items.Count.
            int I = 0;

            var eventPointers = default(EventPointers);
            // Index of the last event already read. The loop compares it with the device's
            // LastEventIndex to find new events.
            ushort previousEventIndex = 0;
            IList<DeviceStatusMonitorItem> items;
            DeviceStatusMonitorItem item;

            // Progress phase counter and total for TryReportProgress. The total is raised below
            // for network devices and again when link quality analysis is enabled.
            int copPhaseN = 4;
            int copPhaseI = 1;

            _dbgUtils.PrintInfo("> StatusMonitorTask: STARTED");

            // check Frequency Band and read identification data  
            TryReportProgress(copPhaseI++, copPhaseN, GettextHelper.Catalog.GetString("Checking identification data..."));
            // CheckFrequencyBand returns the identification data. For a redundant network device,
            // the data is read again through the redundancy-specific request.
            var identificationData = CheckFrequencyBand();
            if (DeviceIdentifierHelper.IsRedundantNetworkDevice(identificationData.Identifier))
                identificationData = CommunicationChannel.ReadIdentificationData_Redundancy();

            // check if coordinator supports enhanced features and enable status monitoring features
            if (!_statusMonitorVM.IsConnectedToRedundantSlave &&
                KnowledgeBase.FirmwareFeatureHelper.HasFeature(_statusMonitorVM.Coordinator, FirmwareFeature.EnhancedFeatures) &&
                _statusMonitorVM.Coordinator.Identifier == identificationData.Identifier)
            {
                _linkQualityAnalysisEnabled = true;
                _dataAnalysisEnabled = true;

                // The log path is refreshed from the system ID before opening, so the file is
                // chosen per system.
                _applicationParams.RefreshLogFilePath( _statusMonitorVM.System.SystemID);
                // The log file stays open for the whole run and is closed in the finally block,
                // or when setup fails before the loop, under the same flag.
                _logFileWriter.Open(_applicationParams.LogFilePath);
            }

            // Number 1 marks the case that has an event log to read. Every event-related branch
            // below tests this same value.
            if (identificationData.Number == 1)
                // network device
                copPhaseN = _linkQualityAnalysisEnabled ? 8 : 6;

            if( _statusMonitorVM.IsConnectedToRedundantSlave)
                _dbgUtils.PrintInfo("> StatusMonitorTask: IdentificationData { Number=" + identificationData.Number + ", Redundant slave }");
            else
                _dbgUtils.PrintInfo("> StatusMonitorTask: IdentificationData { Number=" + identificationData.Number + " }");

            // If any setup step throws, this catch closes the log opened above and rethrows. The
            // second try's finally is then never reached, so the log is not closed twice.
            try
            {
            // check system's validity
            ValidateSystem();

            // get device items to read status from
            TryReportProgress(copPhaseI++, copPhaseN, GettextHelper.Catalog.GetString("Initializing devices'status..."));

            // Which item set is polled depends on whether the connected device's expander number
            // is 1.
            if (_statusMonitorVM.Device.ExpanderNumber == 1)
                items = _statusMonitorVM.GetItems(false);
            else
                items = _statusMonitorVM.GetItems(true);

            // check devices' status
            if (_statusMonitorVM.IsConnectedToRedundantSlave)
            {
                // The communication channel is closed while the warning is shown and reopened
                // before polling continues.
                CloseCommunicationChannel();
                _dialogService.ShowWarning(GettextHelper.Catalog.GetString("Full status monitoring is available when connected to redundant master. Only events monitoring is available on redundant slave."), "");
                ReopenCommunicationChannel();
            }
            else if (!_statusMonitorVM.AllDevicesProgrammed)
            {
                CloseCommunicationChannel();
                _dialogService.ShowWarning(GettextHelper.Catalog.GetString("Some devices have to be programmed or linked, status data is not available for these devices."), "");
                ReopenCommunicationChannel();
            }

            AbortOtherProcedures();

            // Link quality analysis mode is entered only after setup has succeeded. It is left
            // after the loop ends on cancellation.
            if (_linkQualityAnalysisEnabled)
            {
                TryReportProgress(copPhaseI++, copPhaseN, GettextHelper.Catalog.GetString("Enabling link quality analysis..."));

                CommunicationChannel.EnterAnalysisMode(AnalysisMode.LinkQualityAnalysis, READ_DELAY_MS);
            }
            }
            catch
            {
                if (_linkQualityAnalysisEnabled)
                    _logFileWriter.Close();
                throw;
            }

            try
            {
                if (identificationData.Number == 1)
                {
                    // initialize events
                    TryReportProgress(copPhaseI++, copPhaseN, GettextHelper.Catalog.GetString("Initializing event log..."));
                    // Events are cleared first, so the list shows only what this session reads.
                    ClearEvents();

                    // get event pointers
                    eventPointers = CommunicationChannel.ReadEventPointers();
                    // Polling starts from the device's current last index, so the loop reads only
                    // events logged after this point.
                    previousEventIndex = eventPointers.LastEventIndex;

                    TryReportProgress(copPhaseI++, copPhaseN, GettextHelper.Catalog.GetString("Reading previous event log..."));
                    // A negative PreviousEventsCount means read every stored event. Otherwise only
                    // the last N events are read.
                    if (_statusMonitorVM.PreviousEventsCount < 0)
                    {
                        // 1) retrieve all available events
                        if (eventPointers.FirstEventIndex < eventPointers.LastEventIndex)
                        {
                            // from first event until last one
                            ReadEvents(eventPointers.FirstEventIndex, eventPointers.LastEventIndex, READ_DELAY_MS);
                        }
                        else if (eventPointers.FirstEventIndex == eventPointers.LastEventIndex)
                        {
                            // only one event at last event index position
                            ReadEvent(eventPointers.LastEventIndex);
                        }
                        else
                        {
                            // from first event until the end of event log
                            ReadEvents(eventPointers.FirstEventIndex, (ushort)(eventPointers.EventLogCapacity - 1), READ_DELAY_MS);

                            // from the beginning until last event index position
                            ReadEvents(0, eventPointers.LastEventIndex, READ_DELAY_MS);
                        }
                    }
                    else
                    {
                        // 2) retrieve the last N events (some events shall have already been retrieved)
                        ushort startIndex;
                        // The wrap is needed when N is more than Last + 1. Example: capacity 100,
                        // Last 5, N 10: the jump is 10 - 5 - 1 = 4, so the start is 96. The reads
                        // cover 96..99 (4 events), then 0..5 (6 events), which totals 10.
                        if (eventPointers.LastEventIndex + 1 < _statusMonitorVM.PreviousEventsCount)
                        {
                            int eventIndexJump = _statusMonitorVM.PreviousEventsCount - eventPointers.LastEventIndex - 1;
                            startIndex = (ushort)(eventPointers.EventLogCapacity - eventIndexJump);

                            // from (EVENT_LOG_CAPACITY - N + LAST_EVENT_INDEX + 1, which is the event index for the first event to retrieve) until the end of event log
                            ReadEvents(startIndex, (ushort)(eventPointers.EventLogCapacity - 1), READ_DELAY_MS);

                            // from the beginning until last event index position
                            startIndex = 0;
                        }
                        else
                        {
                            // No wrap is needed. Example: Last 50, N 10 gives start 41, so the
                            // read covers 41..50, which is 10 events. With N equal to Last + 1 the
                            // start is 0.
                            startIndex = (ushort)(eventPointers.LastEventIndex - _statusMonitorVM.PreviousEventsCount + 1);
                        }

                        // from (LAST_EVENT_INDEX - N + 1, which is the event index for the first event to retrieve) until last event index position
                        ReadEvents(startIndex, eventPointers.LastEventIndex, READ_DELAY_MS);
                    }
                }
                else
                    // clear events (empty list + raise notification)
                    ClearEvents();

                // Each pass does the work below in order: send a pending message, read one new
                // event, poll one item, then wait READ_DELAY_MS.
                TryReportProgress(copPhaseI++, copPhaseN, GettextHelper.Catalog.GetString("Reading event log / Updating devices'status..."));
                while (!CancellationToken.IsCancellationRequested)
                {
                    // Messages are never sent on a redundant slave, which offers only event
                    // monitoring.
                    if (!_statusMonitorVM.IsConnectedToRedundantSlave && _messageToSend != null)
                    {
                        _dbgUtils.PrintInfo("StatusMonitorTask: Send message to one child");
                        try
                        {
                            CommunicationChannel.SendToOneChild(_messageToSend);
                        }
                        catch( InvalidAnswerException ex )
                        {
                            // A DeviceCommandFailed answer means the master got no reply from the
                            // child. That message is dropped and the loop continues. Any other
                            // invalid answer is rethrown and ends the session through the finally
                            // block.
                            if (ex.AnswerCode == AnswerCode.DeviceCommandFailed)
                            {
                                // when no answer is received from child, a device command failed message is sent by master
                                // -> discard this message
                            }
                            else
                                throw ex;
                        }

                        // Clearing the field lets SendMessageToOneChild accept the next message.
                        _messageToSend = null;

                        PlatformServices.Dispatcher.CheckBeginInvokeOnUI(() =>
                        {
                            MessageToChildSent?.Invoke(this, EventArgs.Empty);
                        });
                    }

                    // At most one event is read per pass. If several arrive at once, later passes
                    // catch up one index at a time until previousEventIndex reaches
                    // LastEventIndex.
                    if (identificationData.Number == 1)
                    {
                        eventPointers = CommunicationChannel.ReadEventPointers();
                        if (previousEventIndex != eventPointers.LastEventIndex)
                        {
                            // increment event index (cycling)
                            previousEventIndex++;
                            // The index wraps at the log capacity. Example: capacity 100, previous
                            // 99: it becomes 100, which is reset to 0, and event 0 is read.
                            if (previousEventIndex >= eventPointers.EventLogCapacity)
                                previousEventIndex = 0;

                            ReadEvent(previousEventIndex);
                        }

                        // Checked again here so a cancellation that arrives during the event reads
                        // skips the device row read.
                        if (CancellationToken.IsCancellationRequested)
                        {
                            // break out of the while loop
                            break;
                        }
                    }

                    // On a redundant slave, or with no items, no device rows are polled and only
                    // events are monitored.
                    if (!_statusMonitorVM.IsConnectedToRedundantSlave && items.Count > 0)
                    {
                        _dbgUtils.PrintInfo("> StatusMonitorTask: items[ " + I + " / " + items.Count + " ]");
                        
                        // get row and update corresponding device status
                        item = items[I];
                        // The row layout depends on the item type. It is decoded by
                        // _ReadUpdateNetworkDeviceStatus or _ReadUpdateChildDeviceStatus.
                        byte[] rowData = CommunicationChannel.ReadVirtualTableRow(item.TableID, item.RowIndex);
                        if (item is NetworkDeviceStatusMonitorItem ndItem)
                        {
                            // network device
                            byte[] lqaRowData = null;

                            // read link quality assessment data
                            if (_linkQualityAnalysisEnabled)
                            {
                                // The link quality assessment row is read at the same RowIndex as
                                // the device's status row.
                                lqaRowData = CommunicationChannel.ReadVirtualTableRow(VirtualTableID.LinkQualityAssessment, item.RowIndex);
                            }

                            _ReadUpdateNetworkDeviceStatus(ndItem, rowData, lqaRowData, identificationData);
                        }
                        else if (item is ChildDeviceStatusMonitorItem cdItem)
                        {
                            // child device
                            _ReadUpdateChildDeviceStatus(cdItem, rowData, identificationData);
                        }
                        else
                        {
                            // unknown row
                        }

                        // updates indexes
                        I++;
                        if (I >= items.Count)
                        {
                            I = 0;
                        }
                    }

                    if (CancellationToken.IsCancellationRequested)
                    {
                        break;
                    }

                    // wait a little bit before next cycle
                    Task.Delay(READ_DELAY_MS).Wait();
                }

                // Reached only when the loop ends by cancellation. If the loop throws, analysis
                // mode is not exited here.
                if (_linkQualityAnalysisEnabled)
                {
                    TryReportProgress(copPhaseI++, copPhaseN, GettextHelper.Catalog.GetString("Disabling link quality analysis..."));
                    CommunicationChannel.ExitAnalysisMode(AnalysisMode.LinkQualityAnalysis);
                }
            }
            finally
            {
                // The log is closed under the same flag that opened it.
                if( _linkQualityAnalysisEnabled)
                {
                    _logFileWriter.Close();
                }

                // On any exit, statuses and link quality values are reset to unknown, so the UI
                // does not show stale live data.
                _RestoreUnknownDeviceStatus(items);
                _statusMonitorVM.RestoreUnknownNetworkDeviceLinkQualityValues();

                _dbgUtils.PrintInfo("> StatusMonitorTask: TERMINATED");
            }
        }

        /// <summary>
        /// Decodes one network device status row and applies it on the UI thread. When link quality
        /// analysis is on and the sampling timespan has passed for this device, it also writes the
        /// link quality log entries.
        /// </summary>
        private void _ReadUpdateNetworkDeviceStatus(NetworkDeviceStatusMonitorItem ndItem, byte[] rowData, byte[] lqaRowData, IdentificationData identificationData)
        {
            System.Diagnostics.Debug.Assert(ndItem != null);
            System.Diagnostics.Debug.Assert(rowData != null);
            System.Diagnostics.Debug.Assert(identificationData != null);

            DateTime timestamp = DateTime.Now;
            var networkDevice = ndItem.Device;
            RedundantNetworkDeviceStatusViewModel redundantStatus = null;
            // Only a redundant network device whose status is a
            // RedundantNetworkDeviceStatusViewModel gets the extra status and flag bytes decoded.
            if (DeviceIdentifierHelper.IsRedundantNetworkDevice(networkDevice.Identifier))
                redundantStatus = networkDevice.Status as RedundantNetworkDeviceStatusViewModel;

            // The status is a big-endian 16-bit value in bytes 0 and 1. Example: 0x01 and 0x02
            // give 0x0102.
            NetworkDeviceStatus status = (NetworkDeviceStatus)((rowData[0] << 8) | rowData[1]);
            NetworkDeviceStatus otherStatus = NetworkDeviceStatus.Unknown;
            if (redundantStatus != null)
            {
                // The other status of a redundant device is stored big-endian in bytes 18 and 19.
                otherStatus = (NetworkDeviceStatus)((rowData[18] << 8) | rowData[19]);
            }

            NetworkDeviceExtendedStatus extendedStatus = 0;

            // The last event timestamp starts at byte offset 2 of the row.
            DateTime lastEventTimestamp = TimestampHelper.TryGetTimestamp(rowData, 2);
            LinkQuality linkQuality_PrimaryPath = LinkQuality.Unknown;
            LinkQuality linkQuality_BackupPath = LinkQuality.Unknown;
            RedundancyStatusFlags redundancyStatusFlags = 0;
            if (redundantStatus != null)
            {
                // The redundancy status flags are taken from byte 20.
                redundancyStatusFlags = (RedundancyStatusFlags)rowData[20];
            }

            // Path link qualities are read from bytes 8 and 9 only when the expander number of
            // _eventsVM's device is 1. Otherwise they stay Unknown.
            if ( _eventsVM.Device.ExpanderNumber == 1)
            {
                linkQuality_PrimaryPath = (LinkQuality)rowData[8];
                linkQuality_BackupPath = (LinkQuality)rowData[9];
            }
            

            // The extended status (bytes 10 and 11, big-endian) is read only for PCI protocol
            // version 0.12.0 or later. Older versions get 0.
            if (identificationData.PCIProtocolVersion >= new Version(0, 12, 0))
            {
                extendedStatus = (NetworkDeviceExtendedStatus)((rowData[10] << 8) | rowData[11]);
            }
            else
            {
                extendedStatus = 0;
            }


            // All view model updates for this device are made together in one UI dispatch.
            PlatformServices.Dispatcher.InvokeOnUI(() =>
            {
                networkDevice.Status.SetStatusData(status, lastEventTimestamp, linkQuality_PrimaryPath, linkQuality_BackupPath, extendedStatus);
                _statusMonitorVM.TryUpdateNetworkDeviceLinkQualityValues(networkDevice);

                if (redundantStatus != null)
                {
                    redundantStatus.SetOtherStatusData(otherStatus);
                    redundantStatus.SetRedundancyStatusFlags(redundancyStatusFlags);
                }
            });

            // handle link quality data logging
            if (_linkQualityAnalysisEnabled && timestamp > networkDevice.Status.LastLinkQualityTimestamp + LogFileHelper.SAMPLING_TIMESPAN)
            {
                byte _expanderNumber = networkDevice.ExpanderNumber.Value;
                networkDevice.Status.LastLinkQualityTimestamp = timestamp;

                var deviceStatus = networkDevice.Status;
                // This post-increment advances LastEpoch before the entry is built, so the entry
                // records the incremented epoch.
                int epoch = deviceStatus.LastEpoch++;

                // write device link quality entry
                byte expanderNumber_primaryPath = rowData[12];
                // Bytes 12 and 13 hold the expander numbers of the primary and secondary paths.
                // Bytes 14 to 17 hold the background noise values.
                byte expanderNumber_secondaryPath = rowData[13];
                var deviceLinkQualityEntry = new NetworkDeviceLinkQualityLogEntry()
                {
                    Timestamp = timestamp,
                    Epoch = networkDevice.Status.LastEpoch,
                    ExpanderNumber = _expanderNumber,
                    BackgroundNoise_FieldChannelA = (sbyte)rowData[14],
                    BackgroundNoise_FieldChannelB = (sbyte)rowData[15],
                    BackgroundNoise_NetworkChannelA = (sbyte)rowData[16],
                    BackgroundNoise_NetworkChannelB = (sbyte)rowData[17]
                };
                // Values 0 and 0xFF mean no path. Expander numbers are 1-based indexes into the
                // LQA row, so expander 3 reads lqaRowData[2].
                if ((expanderNumber_primaryPath != 0) && (expanderNumber_primaryPath != 0xFF))
                {
                    deviceLinkQualityEntry.ExpanderNumber_PrimaryPath = expanderNumber_primaryPath;
                    deviceLinkQualityEntry.RSSI_PrimaryPath = (sbyte)lqaRowData[expanderNumber_primaryPath - 1];
                }
                if ((expanderNumber_secondaryPath != 0) && (expanderNumber_secondaryPath != 0xFF))
                {
                    deviceLinkQualityEntry.ExpanderNumber_SecondaryPath = expanderNumber_secondaryPath;
                    deviceLinkQualityEntry.RSSI_SecondaryPath = (sbyte)lqaRowData[expanderNumber_secondaryPath - 1];
                }

                _logFileWriter.WriteNetworkDeviceLinkQualityEntry(deviceLinkQualityEntry);


                // write network link quality entry
                if (lqaRowData != null)
                {
                    var networkLinkQualityEntry = new NetworkLinkQualityLogEntry()
                    {
                        Timestamp = timestamp,
                        Epoch = networkDevice.Status.LastEpoch,
                        ExpanderNumber = _expanderNumber,
                    };

                    // The first 16 LQA bytes are signed RSSI values, one per slot. A value of -128
                    // is treated as no reading and that slot is left unset.
                    for (int I = 0; I < 16; I++)
                    {
                        sbyte rssi = (sbyte)lqaRowData[I];
                        if (rssi != -128)
                        {
                            networkLinkQualityEntry[I] = rssi;
                        }
                    }

                    _logFileWriter.WriteNetworkLinkQualityEntry(networkLinkQualityEntry);
                }
            }
        }

        /// <summary>
        /// Decodes one child device status row, applies it on the UI thread, and writes link
        /// quality and analog data log entries, each throttled by its own timestamp.
        /// </summary>
        private void _ReadUpdateChildDeviceStatus(ChildDeviceStatusMonitorItem cdItem, byte[] rowData, IdentificationData identificationData)
        {
            System.Diagnostics.Debug.Assert(cdItem != null);
            System.Diagnostics.Debug.Assert(rowData != null);
            System.Diagnostics.Debug.Assert(identificationData != null);

            DateTime timestamp = DateTime.Now;
            var childDevice = cdItem.Device;

            // Row layout: bytes 0-1 status (big-endian), 2-6 analog values, 7-10 extended status,
            // timestamp from 11, 17 link quality, 18 RSSI, 19-20 noise, 21 battery and efficiency.
            ChildDeviceStatus status = (ChildDeviceStatus)((rowData[0] << 8) | rowData[1]);
            byte[] analogValues = new byte[5];
            // The analog and extended bytes are copied into new arrays, so the UI update receives
            // arrays separate from rowData.
            Array.Copy(rowData, 2, analogValues, 0, 5);
            byte[] extendedStatus = new byte[4];
            Array.Copy(rowData, 7, extendedStatus, 0, 4);

            DateTime lastEventTimestamp = TimestampHelper.TryGetTimestamp(rowData, 11);
            LinkQuality linkQuality = (LinkQuality)rowData[17];
            sbyte rssi = (sbyte)rowData[18];
            // Byte 21 packs battery A in bits 7-5, battery B in bits 4-2, and efficiency in bits
            // 1-0. Example: 0x9D gives 4, 7 and 1.
            ChildDeviceBatteryEstimation batteryAEstimation = (ChildDeviceBatteryEstimation)((rowData[21] >> 5) & 0x07);
            ChildDeviceBatteryEstimation batteryBEstimation = (ChildDeviceBatteryEstimation)((rowData[21] >> 2) & 0x07);
            ChildDeviceEfficiency efficiency = (ChildDeviceEfficiency)(rowData[21] & 0x03);


            PlatformServices.Dispatcher.InvokeOnUI(() =>
            {
                childDevice.Status.SetStatusData(status, lastEventTimestamp, linkQuality, rssi);
                childDevice.Status.SetAnalogValues(analogValues);
                childDevice.Status.SetExtendedStatus(extendedStatus);
                childDevice.Status.SetBatteryEstimationData(batteryAEstimation, batteryBEstimation, efficiency);
            });

            // handle link quality data logging
            if (_linkQualityAnalysisEnabled && timestamp > childDevice.Status.LastLinkQualityTimestamp + LogFileHelper.SAMPLING_TIMESPAN)
            {
                childDevice.Status.LastLinkQualityTimestamp = timestamp;

                var deviceStatus = childDevice.Status;
                // LastEpoch is advanced only when a link quality entry is logged. A data entry
                // written in the same call carries that same new epoch.
                int epoch = deviceStatus.LastEpoch++;

                var entry = new ChildDeviceLinkQualityLogEntry()
                {
                    Timestamp = timestamp,
                    Epoch = childDevice.Status.LastEpoch,
                    ExpanderNumber = (byte)childDevice.ExpanderNumber,
                    DeviceNumber = (byte)childDevice.DeviceNumber,
                    RSSI = rssi,
                    BackgroundNoise_ChannelA = (sbyte)rowData[19],
                    BackgroundNoise_ChannelB = (sbyte)rowData[20]
                };

                _logFileWriter.WriteChildDeviceLinkQualityEntry(entry);
            }

            // handle data logging
            if (_dataAnalysisEnabled && timestamp > childDevice.Status.LastDataTimestamp + LogFileHelper.SAMPLING_TIMESPAN)
            {
                childDevice.Status.LastDataTimestamp = timestamp;

                var entry = new ChildDeviceDataLogEntry()
                {
                    Timestamp = timestamp,
                    Epoch = childDevice.Status.LastEpoch,
                    ExpanderNumber = (byte)childDevice.ExpanderNumber,
                    DeviceNumber = (byte)childDevice.DeviceNumber,
                    AnalogValue1 = analogValues[0],
                    AnalogValue2 = analogValues[1],
                    AnalogValue3 = analogValues[2],
                    AnalogValue4 = analogValues[3],
                    AnalogValue5 = analogValues[4]
                };

                _logFileWriter.WriteChildDeviceDataEntry(entry);
            }
        }

        /// <summary>
        /// Resets each item's status to unknown on the UI thread. Child devices also have their
        /// analog values cleared, and items of any other type are left unchanged.
        /// </summary>
        private void _RestoreUnknownDeviceStatus(IEnumerable<DeviceStatusMonitorItem> items)
        {
            PlatformServices.Dispatcher.InvokeOnUI(() =>
            {
                foreach (var item in items)
                {
                    if (item is NetworkDeviceStatusMonitorItem ndItem)
                    {
                        ndItem.Device.Status.RestoreUnknownStatusData();
                    }
                    else if (item is ChildDeviceStatusMonitorItem cdItem)
                    {
                        cdItem.Device.Status.RestoreUnknownStatusData();
                        cdItem.Device.Status.ClearAnalogValues();
                    }
                }
            });
        }
    }
}
