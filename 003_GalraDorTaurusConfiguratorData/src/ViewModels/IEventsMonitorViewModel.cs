/*
 * Base contract for monitors that hold events for a site, system and network device. Events can be
 * cleared or added one or many at a time, and an earlier-events count is exposed.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Events;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using System.Collections.Generic;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    public interface IEventsMonitorViewModel
    {
        /// <summary>
        /// Current site.
        /// </summary>
        SiteViewModel Site { get; }

        /// <summary>
        /// Current system.
        /// </summary>
        SystemViewModel System { get; }

        /// <summary>
        /// Current network device.
        /// </summary>
        NetworkDeviceViewModel Device { get; }

        /// <summary>
        /// Coordinator device.
        /// </summary>
        CoordinatorViewModel Coordinator { get; }

        int PreviousEventsCount { get; }

        void ClearEvents();

        void AddEvent(Event newEvent);

        /// <summary>
        /// Batch form of AddEvent that accepts any enumerable of events.
        /// </summary>
        void AddEvents(IEnumerable<Event> newEvents);
    }
}
