/*
 * Downloads the connected unit's event history into the event monitor in the background. After the
 * identification and system-code checks, it empties the monitor and reads the event pointers from
 * the unit. It then reads each logged event in index order, pausing between reads. The pointers
 * describe a circular log, so the read range is split in two when it wraps past the end.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.Models;
using GetText;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using GalraDor.TaurusConfigurator.Data.DataTypes;

namespace GalraDor.TaurusConfigurator.Services.Tasks
{
    public class DownloadEventsTask : EventsTaskBase
    {
        /// <summary>
        /// This is the pause after each event read by ReadEvents. With 500 events it adds at least
        /// 5 s on a direct channel and 50 s on any other channel.
        /// </summary>
        private const int READ_DELAY_MS_DIRECT = 10;
        private const int READ_DELAY_MS_INDIRECT = 100;

        private readonly int _readDelayMs;

        public override string Title
        {
            get { return GettextHelper.Catalog.GetString("Downloading events..."); }
        }

        public DownloadEventsTask(IEventsMonitorViewModel eventsVM, Channel communicationChannel, IApplicationParameters applicationParams)
            : base(eventsVM, communicationChannel, applicationParams)
        {
            // Any channel that is not a DirectChannel gets the longer delay.
            if (communicationChannel is DirectChannel)
                _readDelayMs = READ_DELAY_MS_DIRECT;

            else
                _readDelayMs = READ_DELAY_MS_INDIRECT;
        }

        protected override void BackgroundAction()
        {
            _dbgUtils.PrintInfo("> DownloadEventsTask: STARTED");

            //-> Legge l'id del sistema
            TryReportProgress(1, 4, GettextHelper.Catalog.GetString("Reading identification data..."));
            IdentificationData id = CheckIdentificationData(modelsCount: 1, greaterOrEqual: true);
            _dbgUtils.PrintInfo($"> DownloadEventsTask: IdentificationData {{ Number={id.Number} }}");

            //-> Model validation
            ValidateSystem();

            //-> Reset del log
            TryReportProgress(2, 4, GettextHelper.Catalog.GetString("Initializing event log..."));
            // The monitor is emptied before the download, so it shows only the events read below.
            ClearEvents();

            //-> Legge il numero di eventi
            EventPointers eventPointers = CommunicationChannel.ReadEventPointers();

            //-> Download del log
            TryReportProgress(3, 4, GettextHelper.Catalog.GetString("Reading events history..."));
            // When the first index is below the last, the events form one contiguous run; for
            // example, indexes 3 to 40 read 41 events.
            if (eventPointers.FirstEventIndex < eventPointers.LastEventIndex)
            {
                ReadEvents(eventPointers.FirstEventIndex, eventPointers.LastEventIndex, _readDelayMs);
            }
            else if (eventPointers.FirstEventIndex == eventPointers.LastEventIndex)
            {
                // Equal indexes read exactly one event, with no cancellation check and no delay.
                ReadEvent(eventPointers.LastEventIndex);
            }
            else
            {
                // The log has wrapped. For example, with capacity 100, first 90 and last 5, this
                // reads 90 to 99 and then 0 to 5, keeping the order from the first index round to
                // the last.
                ReadEvents(eventPointers.FirstEventIndex, (ushort)(eventPointers.EventLogCapacity - 1), _readDelayMs);
                ReadEvents(0, eventPointers.LastEventIndex, _readDelayMs);
            }

            _dbgUtils.PrintInfo("> DownloadEventsTask: TERMINATED");
        }
    }
}
