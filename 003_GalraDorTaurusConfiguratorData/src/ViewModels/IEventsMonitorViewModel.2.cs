/*
 * Event monitor state: read-only site, system, device and coordinator, a settable redundant-slave
 * flag, a count of previous events, and methods to clear events or add them singly or in batches.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Events;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using System.Collections.Generic;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    public interface IEventsMonitorViewModel
    {
        SiteViewModel Site
        { get; }

        SystemViewModel System
        { get; }

        NetworkDeviceViewModel Device
        { get; }

        CoordinatorViewModel Coordinator
        { get; }

        bool IsConnectedToRedundantSlave
        { get; set; }

        int PreviousEventsCount { get; }

        void ClearEvents();

        void AddEvent(Event newEvent);

        void AddEvents(IEnumerable<Event> newEvents);
    }
}
