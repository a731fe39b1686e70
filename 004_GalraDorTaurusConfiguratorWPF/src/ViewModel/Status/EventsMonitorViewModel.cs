/*
 * Adapts a shared StatusViewModel into an events monitor for one system and one network device.
 * The constructor chooses the device set. For expander 1 it takes every device of the system and
 * uses the device itself as the coordinator, which is null if the device is not a
 * CoordinatorViewModel. For any other expander it keeps only the devices on that expander and
 * takes the first coordinator found in the system. Event calls and the redundant-slave flag pass
 * straight through to the StatusViewModel, so events added here land in its shared list.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.DataTypes.Events;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Services.Tasks;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Status;

public class EventsMonitorViewModel : IEventsMonitorViewModel
{
    protected readonly StatusViewModel _StatusVM;
    /// <summary>
    /// Holds a deferred LINQ query over _StatusVM.Devices, so each enumeration reflects that
    /// collection's current contents rather than a snapshot taken at construction.
    /// </summary>
    protected readonly IEnumerable<DeviceViewModel> _Devices;

    public SiteViewModel? Site
    {
        get;
        private set;
    }
    public SystemViewModel? System
    {
        get;
        private set;
    }
    public NetworkDeviceViewModel? Device
    {
        get;
        private set;
    }
    public CoordinatorViewModel? Coordinator
    {
        get;
        private set;
    }
    public bool IsConnectedToRedundantSlave
    {
        get => _StatusVM.IsConnectedToRedundantSlave;
        set => _StatusVM.IsConnectedToRedundantSlave = value;
    }
    public IBackgroundTask? BackgroundTask
    {
        get;
        set;
    }
    public int PreviousEventsCount => _StatusVM.PreviousEventsCount;

    public EventsMonitorViewModel(StatusViewModel statusVM, SystemViewModel? system, NetworkDeviceViewModel? device)
    {
        // These asserts only fire in debug builds; in a release build a null device reaches the
        // ExpanderNumber check and throws NullReferenceException there.
        Debug.Assert(statusVM != null);
        Debug.Assert(system != null);
        Debug.Assert(device != null);
        _StatusVM = statusVM;

        Site = _StatusVM.CurrentSite;
        System = system;
        Device = device;
        if (Device.ExpanderNumber == 1)
        {            
            _Devices = _StatusVM.Devices
                .Where(d => d.System.Equals(System));
            Coordinator = Device as CoordinatorViewModel;
        }
        else
        {
            // The result is sorted by device number within the expander; for example, devices 7, 2
            // and 5 on expander 3 enumerate as 2, 5, 7.
            _Devices = _StatusVM.Devices
                .Where(d => d.System.Equals(System) && (d.Address.ExpanderNumber == Device.ExpanderNumber))
                .OrderBy(d => d.Address.ExpanderNumber)
                .ThenBy(d => d.Address.DeviceNumber);

            // The as-cast yields null for any matching device that is not a CoordinatorViewModel,
            // so Coordinator can still end up null.
            IEnumerable<CoordinatorViewModel> coordinatorsVM = _StatusVM.Devices.Where(d => d.System.Equals(System) && d.Identifier.IsCoordinator()).Select(d => d as CoordinatorViewModel)!;
            // If the system has no coordinator, Coordinator is left null.
            if (coordinatorsVM.Count() > 0) Coordinator = coordinatorsVM.First();
        }
        BackgroundTask = null;
    }

    public void ClearEvents()
    {
        _StatusVM.ClearEvents();
    }
    public void AddEvent(Event newEvent)
    {
        _StatusVM.AddEvent(newEvent);
    }
    /// <summary>
    /// Events are forwarded one at a time, so the StatusViewModel sees the same sequence of calls
    /// as repeated AddEvent calls in input order.
    /// </summary>
    public void AddEvents(IEnumerable<Event> newEvents)
    {
        foreach (Event e in newEvents)
        {
            _StatusVM.AddEvent(e);
        }
    }
}
