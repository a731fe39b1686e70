/*
 * Downloads the device's event history into the events view model after checking the connected
 * system. This method reports steps 1 to 3 of 4: the identification and system check, clearing the
 * local list, then reading the log pointers and the events between them. A per-channel delay paces
 * the reads, and they stop early on cancellation, leaving any events already read in the list.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;

namespace GalraDor.TaurusConfigurator.Services.Tasks
{
    public class DownloadEventsTask : EventsTaskBase
    {
		/// <summary>
		/// Pause after each event read: 10 ms on a DirectChannel, 100 ms on any other channel.
		/// </summary>
		private const int READ_DELAY_MS_DIRECT = 10;	// 10 Millisecond;
        private const int READ_DELAY_MS_INDIRECT = 100;	// 100 Millisecond;

        private readonly int _readDelayMs;

		public override string Title => GettextHelper.Catalog.GetString("Downloading events...");

		public DownloadEventsTask(IEventsMonitorViewModel eventsVM, Channel communicationChannel, IApplicationParameters applicationParams)
			: base(eventsVM, communicationChannel, applicationParams)
		{
            // Direct channel
			if (communicationChannel is DirectChannel)
                _readDelayMs = READ_DELAY_MS_DIRECT;
			else
				_readDelayMs = READ_DELAY_MS_INDIRECT;
		}

        protected override void BackgroundAction()
        {
            _dbgUtils.PrintInfo($"> {nameof(DownloadEventsTask)}: STARTED");

            TryReportProgress(1, 4, GettextHelper.Catalog.GetString("Reading identification data..."));
            var identificationData = CheckIdentificationData(1);
            _dbgUtils.PrintInfo($"> {nameof(DownloadEventsTask)}: {nameof(IdentificationData)} {{ {nameof(identificationData.Number)}={ identificationData.Number.ToString() } }}");
            ValidateSystem();

            TryReportProgress(2, 4, GettextHelper.Catalog.GetString("Initializing event log..."));
            ClearEvents();

            var eventPointers = CommunicationChannel.ReadEventPointers();

            TryReportProgress(3, 4, GettextHelper.Catalog.GetString("Reading events history..."));

            // The log is circular. If first is before last, one range is read; equal pointers read
            // a single event. If first is after last, the log has wrapped, so the tail up to
            // EventLogCapacity - 1 is read, then 0 to last. Example: capacity 100, first 90, last
            // 5 reads 90-99 then 0-5, 16 events.
            if (eventPointers.FirstEventIndex < eventPointers.LastEventIndex)
                ReadEvents(eventPointers.FirstEventIndex, eventPointers.LastEventIndex, _readDelayMs);
            else if (eventPointers.FirstEventIndex == eventPointers.LastEventIndex)
                ReadEvent(eventPointers.LastEventIndex);
            else
            {
                ReadEvents(eventPointers.FirstEventIndex, (ushort)(eventPointers.EventLogCapacity - 1), _readDelayMs);
                ReadEvents(0x00, eventPointers.LastEventIndex, _readDelayMs);
            }

            _dbgUtils.PrintInfo($"> {nameof(DownloadEventsTask)}: TERMINATED");
        }
    }
}
