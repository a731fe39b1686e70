/*
 * Sets up a maintenance report wizard over a StatusViewModel context. It captures the context's
 * devices and keeps only the floors that hold at least one of them. It also exposes three section
 * toggles, and changes to them go through SetProperty. Events, the current system and the
 * discovery check are read from the context each time they are accessed.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Events;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Services;
using System.Collections.Generic;
using System.Linq;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Status;

public class MaintenanceReportWizardViewModel : BaseReportWizardViewModel<StatusViewModel>
{
    private bool _includeEventsLog;
    private bool _includeNetworkPaths;
    private bool _includeDiscoveryReport;

    /// <summary>
    /// With a compact product name N, the prefix is "N_MaintenanceReport".
    /// </summary>
    protected override string ReportPrefix => ApplicationDataHelper.ProductNameCompact + "_" + "MaintenanceReport";

    public SystemViewModel? System => Context.CurrentSystem;
    public IEnumerable<DeviceViewModel> Devices
    {
        get;
        private set;
    }
    public IEnumerable<FloorViewModel> Floors
    {
        get;
        private set;
    }
    public IEnumerable<Event> Events => Context.Events;
    public bool IncludeEventsLog
    {
        get => _includeEventsLog;
        set => SetProperty(ref _includeEventsLog, value);
    }
    public bool IncludeNetworkPaths
    { 
        get => _includeNetworkPaths;
        set => SetProperty(ref _includeNetworkPaths, value);
    }
    /// <summary>
    /// The current system is passed with the null-forgiving operator, so a null CurrentSystem
    /// reaches HasDiscoveryData unchecked.
    /// </summary>
    public bool HasDiscoveryReport => Context.HasDiscoveryData(Context.CurrentSystem!);
    public bool IncludeDiscoveryReport
    { 
        get => _includeDiscoveryReport;
        set => SetProperty(ref _includeDiscoveryReport, value);
    }

    public MaintenanceReportWizardViewModel(StatusViewModel context) : base(context)
    {
        {
            Devices = context.GetDevices();
            // Devices without a FloorID are skipped and Distinct collapses repeats, so devices on
            // floors 2, 2 and 5 give {2, 5}. Both this query and Floors are deferred and run again
            // each time Floors is enumerated.
            IEnumerable<int> floorIdentifiers = Devices.Where(d => d.FloorID.HasValue).Select(d => d.FloorID!.Value).Distinct();
            Floors = context.Floors.Where(f => floorIdentifiers.Contains(f.FloorID));
        }
        // The defaults turn the events log and network paths on and the discovery report off. They
        // are set through the properties, so SetProperty runs for each.
        IncludeEventsLog = true;
        IncludeNetworkPaths = true;
        IncludeDiscoveryReport = false;
    }
}
