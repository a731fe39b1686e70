/*
 * Shared steps for the event tasks, built on the background task base with
 * ConnectionMode.FailOnMissingConnection and the monitor's system as the target. Derived tasks
 * call ValidateSystem after the identification check, then ClearEvents, then ReadEvents or
 * ReadEvent. Every change to the monitor view model is marshalled onto the UI thread, while
 * channel reads stay on the background thread. Events whose type is not defined are logged and
 * dropped, not shown.
 */
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using System;
using GetText;
using System.Threading.Tasks;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Events;

namespace GalraDor.TaurusConfigurator.Services.Tasks
{
    public abstract class EventsTaskBase : BackgroundTaskBase
    {
        protected readonly IEventsMonitorViewModel _eventsVM;

        public EventsTaskBase(IEventsMonitorViewModel downloadEventsVM, Channel communicationChannel, IApplicationParameters applicationParams)
            : base(communicationChannel, applicationParams, ConnectionMode.FailOnMissingConnection, downloadEventsVM.System, null)
        {
            Debug.Assert(downloadEventsVM != null);
            _eventsVM = downloadEventsVM;
        }

        protected void ValidateSystem()
        {
            // Row 0 of the unit's System table carries the system code. A mismatch with the
            // monitor's system throws, which stops the calling task before it touches the event
            // list.
            byte[] tableRow = CommunicationChannel.ReadTableRow(TableID.System, 0);
            byte systemCode = SystemModelHelper.GetSystemCode(tableRow);

            if (_eventsVM.System.SystemCode != systemCode)
            {
                throw new Exception(GettextHelper.Catalog.GetString("Wrong system"));
            }
        }

        protected void ClearEvents()
        {
            // The view model's list is changed only on the UI thread.
            PlatformServices.Dispatcher.InvokeOnUI(() =>
            {
                _eventsVM.ClearEvents();
            });
        }

        /// <summary>
        /// Reads the inclusive range firstEventIndex..lastEventIndex one event at a time. A range
        /// of 5..5 reads one event, and a first index above the last reads none.
        /// </summary>
        protected void ReadEvents(ushort firstEventIndex, ushort lastEventIndex, int readDelayMs)
        {
            for (ushort i = firstEventIndex; i <= lastEventIndex; i++)
            {
                // Cancellation is checked before each read and again after it. A cancel during a
                // read therefore skips the pause, and events already added stay in the monitor.
                if (CancellationToken.IsCancellationRequested)
                    return;

                //-> Lettura evento
                Event currentEvent = CommunicationChannel.ReadEvent(i);

                //-> Aggiunta alla lista
                if (EventTypeHelper.IsDefined(currentEvent.EventType))
                {
                    // currentEvent is declared inside the loop, so each queued lambda adds its own
                    // event.
                    PlatformServices.Dispatcher.InvokeOnUI(() =>
                    {
                        _eventsVM.AddEvent(currentEvent);
                    });
                }
                else
                {
                    // The subtype is printed with at least two hex digits, so 7 shows as 0x07.
                    var message = $"> EventsTaskBase: event discarded - type 0x{currentEvent.EventType.ToString("X").PadLeft(2, '0')}, subtype 0x{currentEvent.EventSubtype.ToString("X").PadLeft(2, '0')}";
                    _dbgUtils.PrintInfo(message);
                }

                if (CancellationToken.IsCancellationRequested)
                    return;

                // Blocks the background thread for readDelayMs before the next read; a delay of 0
                // adds no pause.
                Task.Delay(readDelayMs).Wait();
            }
        }

        /// <summary>
        /// Single-index counterpart of ReadEvents, with the same type filter but no cancellation
        /// check and no pause.
        /// </summary>
        protected void ReadEvent(ushort eventIndex)
        {
            //-> Lettura evento
            Event currentEvent = CommunicationChannel.ReadEvent(eventIndex);

            //-> Aggiunta alla lista
            if (EventTypeHelper.IsDefined(currentEvent.EventType))
            {
                PlatformServices.Dispatcher.InvokeOnUI(() =>
                {
                    _eventsVM.AddEvent(currentEvent);
                });
            }
            else
            {
                var message = $"> EventsTaskBase: event discarded - type 0x{currentEvent.EventType.ToString("X").PadLeft(2, '0')}, subtype 0x{currentEvent.EventSubtype.ToString("X").PadLeft(2, '0')}";
                _dbgUtils.PrintInfo(message);
            }
        }
    }
}
