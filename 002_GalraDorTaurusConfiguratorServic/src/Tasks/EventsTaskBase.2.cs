/*
 * Shared steps for event tasks that run against a connected panel and fill an events monitor view
 * model. Subclasses call ValidateSystem to compare the panel's system code with the monitored
 * system, then ClearEvents to empty the view model. They then call ReadEvents or ReadEvent to
 * fetch entries by index. View model changes are marshalled to the UI thread, and entries with an
 * undefined event type are logged and skipped. The constructor passes FailOnMissingConnection and
 * the monitored system to the base task.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using System;
using System.Threading.Tasks;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Services.Tasks
{
    public abstract class EventsTaskBase : BackgroundTaskBase
    {
        protected readonly IEventsMonitorViewModel _eventsVM;

        public EventsTaskBase(IEventsMonitorViewModel downloadEventsVM, Channel communicationChannel, IApplicationParameters applicationParams)
            : base(communicationChannel, applicationParams, ConnectionMode.FailOnMissingConnection, downloadEventsVM.System)
        {
            Debug.Assert(downloadEventsVM != null);
            _eventsVM = downloadEventsVM;
        }

        /// <summary>
        /// When connected to a redundant slave, the inherited last-modifications check is skipped
        /// and treated as passed.
        /// </summary>
        protected override bool CheckLastModifications()
        {
            if (_eventsVM.IsConnectedToRedundantSlave)
                return true;

            return base.CheckLastModifications();
        }

        protected void ValidateSystem()
        {
            // The panel's system code is extracted from row 0 of the system-information table. A
            // mismatch with the monitored system throws a localized error.
            var systemTypeIDTableRow = CommunicationChannel.ReadTableRow(TableID.SystemInformation, 0x0000);
            var deviceID = SystemModelHelper.GetSystemCode(systemTypeIDTableRow);
            if (_eventsVM.System.SystemCode != deviceID)
                throw new Exception(GettextHelper.Catalog.GetString("Wrong system"));
        }

        protected void ClearEvents()
        {
            PlatformServices.Dispatcher.InvokeOnUI(() =>
            {
                _eventsVM.ClearEvents();
            });
        }

        protected void ReadEvents(ushort firstEventIndex, ushort lastEventIndex, int readDelayMs)
        {
			Data.DataTypes.Events.Event currentEvent;
			for (ushort i = firstEventIndex; i <= lastEventIndex; i++)
            {
                // Cancellation is checked before each read and again before the delay, so a cancel
                // stops without another device read or wait; events already added stay.
                if (CancellationToken.IsCancellationRequested)
                    return;
                currentEvent = CommunicationChannel.ReadEvent(i);
                if (Data.DataTypes.EventTypeHelper.IsDefined(currentEvent.EventType))
                {
                    PlatformServices.Dispatcher.InvokeOnUI(() =>
                    {
                        _eventsVM.AddEvent(currentEvent);
                    });
                }
                else
                {
                    // Undefined event types are not added; their type and subtype are logged as
                    // two-digit uppercase hex.
                    var msg = string.Format("> {0}: event discarded - type 0x{1}, subtype 0x{2}", nameof(EventsTaskBase),
                        currentEvent.EventType.ToString("X").PadLeft(2, '0'),
                        currentEvent.EventSubtype.ToString("X").PadLeft(2, '0'));

                    _dbgUtils.PrintInfo(msg);
                }
                if (CancellationToken.IsCancellationRequested)
                    return;
                // The blocking wait paces the reads on this background thread.
                Task.Delay(readDelayMs).Wait();
            }
        }

        /// <summary>
        /// Single-index version of the loop body, without cancellation checks or delay.
        /// </summary>
        protected void ReadEvent(ushort eventIndex)
        {
            var currentEvent = CommunicationChannel.ReadEvent(eventIndex);
            if (Data.DataTypes.EventTypeHelper.IsDefined(currentEvent.EventType))
            {
                PlatformServices.Dispatcher.InvokeOnUI(() =>
                {
                    _eventsVM.AddEvent(currentEvent);
                });
            }
            else
            {
                var msg = string.Format("> {0}: event discarded - type 0x{1}, subtype 0x{2}", nameof(EventsTaskBase),
                    currentEvent.EventType.ToString("X").PadLeft(2, '0'),
                    currentEvent.EventSubtype.ToString("X").PadLeft(2, '0'));

                _dbgUtils.PrintInfo(msg);
            }
        }
    }
}
