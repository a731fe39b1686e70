/*
 * Hosts the status screen: the scope constructor resolves services and a StatusViewModel from an
 * Autofac lifetime scope, subscribes to the view model's request events, and answers each one by
 * opening a modal dialog owned by the main window or by starting a background task. A
 * SiteFloorsControl created in code shares the grid with the events view. The status and events
 * toggle buttons switch which of the two is visible and which bottom-bar buttons are shown. Bar
 * height follows the interaction mode, and labels and tooltips come from the gettext catalog.
 */
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.KnowledgeBase;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.Services.Communication;
using GalraDor.TaurusConfigurator.Services.KnowledgeBase;
using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using GalraDor.TaurusConfigurator.WPF.Services;
using GalraDor.TaurusConfigurator.WPF.Services.Communication;
using GalraDor.TaurusConfigurator.WPF.View.Dialogs;
using GalraDor.TaurusConfigurator.WPF.View.Status;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Status;
using Autofac;
using System;
using System.Windows;
using System.Windows.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View;

/// <summary>
/// Interaction logic for StatusControl.xaml
/// </summary>
public partial class StatusControl : AdaptableUserControl
{
    /// <summary>
    /// Parent scope for the dialog handlers, which open child scopes tagged AppLifetimeScope.Dialog
    /// from it.
    /// </summary>
    private readonly ILifetimeScope _iocScope;
    private readonly ICommunicationService _communicationService;
    private readonly IBackgroundTaskService _taskService;
    private readonly StatusViewModel _statusVM;
    /// <summary>
    /// Set only by the scope constructor; the two toggle handlers show or collapse it against
    /// eventsControl.
    /// </summary>
    private Control _statusControl;

    /// <summary>
    /// Builds the XAML and localizes it, but leaves the service and view-model fields unset.
    /// </summary>
    public StatusControl()
        : base(true)
    {
        InitializeComponent();
        ApplyLocalization();
    }

    /// <summary>
    /// The chained this() runs InitializeComponent and ApplyLocalization first, so grid and the
    /// named buttons exist before the handlers and the floor control are wired.
    /// </summary>
    public StatusControl(ILifetimeScope iocScope)
        : this()
    {
        Debug.Assert(iocScope != null);
        _iocScope = iocScope;
        _communicationService = iocScope.Resolve<ICommunicationService>();
        _taskService = iocScope.Resolve<IBackgroundTaskService>();

        // Each Request* event below is handled by one method of this control, which turns the
        // view-model request into a dialog or a background task.
        _statusVM = iocScope.Resolve<StatusViewModel>();
        _statusVM.PropertyChanged += Status_PropertyChanged;
        _statusVM.RequestShowDeviceInfo += Status_RequestShowDeviceInfo;
        _statusVM.RequestShowDeviceValues += Status_RequestShowDeviceValues;
        _statusVM.RequestShowDeviceCommands += Status_RequestShowDeviceCommands;
        _statusVM.RequestShowNetworkMap += Status_RequestShowNetworkMap;
        _statusVM.RequestStartStatusMonitor += Status_RequestStartStatusMonitor;
        _statusVM.RequestGenerateReport += Status_RequestGenerateReport;
        _statusVM.RequestStartDownloadEventLog += Status_RequestStartDownloadEventLog;
        _statusVM.RequestStartClearEventLog += Status_RequestStartClearEventLog;

        // Added in code rather than in XAML, placed in grid row 0, and visible until the events
        // tab is chosen.
        _statusControl = new SiteFloorsControl();
        Grid.SetRow(_statusControl, 0);
        grid.Children.Add(_statusControl);
    }

    /// <summary>
    /// Laptop mode gets a 38-unit bottom row and every other mode gets 54; the icon size is
    /// adjusted for the same mode.
    /// </summary>
    protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
    {
        // Bottom bar
        if (interactionMode == InteractionMode.Laptop)
        {
            bottomRow.Height = new GridLength(38);
        }
        else
        {
            bottomRow.Height = new GridLength(54);
        }
        BottomBarHelper.SetIconSize(bottomBar, interactionMode);
    }

    private void Status_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            // Losing the coordinator selection forces the status tab back on; checking
            // statusButton raises StatusButton_Checked, which unchecks eventsButton and swaps the
            // views.
            case nameof(StatusViewModel.IsCoordinatorSelected):
                if (!_statusVM.IsCoordinatorSelected)
                {
                    statusButton.IsChecked = true;
                }
                break;
        }
    }

    private void Status_RequestShowDeviceInfo(object sender, DeviceViewModel device)
    {
        Debug.WriteLine("StatusControl: Status_RequestShowDeviceInfo()");

        // The child scope is disposed after ShowDialog returns, so components resolved for this
        // dialog live only while it is open.
        using (var iocScope = _iocScope.BeginLifetimeScope(AppLifetimeScope.Dialog))
        {
            var dialog = iocScope.Resolve<DeviceInfoDialog>();
            dialog.Device = device;
            dialog.Owner = Application.Current.MainWindow;
            dialog.ShowDialog();
        }
    }

    private void Status_RequestShowDeviceValues(object sender, DeviceViewModel device)
    {
        Debug.WriteLine("StatusControl: Status_RequestShowDeviceValues()");

        using (var iocScope = _iocScope.BeginLifetimeScope(AppLifetimeScope.Dialog))
        {
            var dialog = iocScope.Resolve<DeviceValuesDialog>();
            dialog.Device = device;
            dialog.Owner = Application.Current.MainWindow;
            dialog.ShowDialog();
        }
    }

    private void Status_RequestShowDeviceCommands(object sender, DeviceViewModel device)
    {
        Debug.WriteLine("StatusControl: Status_RequestShowDeviceCommands()");

        using (_iocScope.BeginLifetimeScope(AppLifetimeScope.Dialog))
        {
            // The view model needs to be instantiated manually
            // It has a parent view model (_statusVM), which is incompatible with Autofac
            var vm = new DeviceCommandViewModel(_statusVM, device);
            // The dialog receives the parent scope and the hand-built view model instead of being
            // resolved from the container.
            var dialog = new DeviceCommandDialog(_iocScope, vm)
            {
                Owner = Application.Current.MainWindow
            };
            dialog.ShowDialog();
        }
    }

    private void Status_RequestShowNetworkMap(object sender, NetworkDeviceViewModel device)
    {
        Debug.WriteLine("StatusControl: Status_RequestShowNetworkMap()");

        AdaptableDialog dialog;
        // Firmware with the link quality analysis feature gets the link quality dialog; all other
        // devices get the logical diagram.
        if (device.HasFeature(FirmwareFeature.Feature_NetworkDevice_LinkQualityAnalysis))
        {
            dialog = new NetworkLinkQualityDialog(_statusVM);
        }
        else
        {
            dialog = new LogicalDiagramDialog(_statusVM);
        }
        // ShowDialog blocks until the dialog closes; with the main window as owner, the dialog
        // stays above it.
        dialog.Owner = Application.Current.MainWindow;
        dialog.ShowDialog();
    }

    private void Status_RequestStartStatusMonitor(object sender, StatusMonitorViewModel statusMonitorVM)
    {
        Debug.WriteLine("StatusControl: Status_RequestStartStatusMonitor()");

        // Nothing is shown; the handler only starts monitoring and returns.
        using (var iocScope = _iocScope.BeginLifetimeScope(AppLifetimeScope.Dialog))
        {
            // Start as a background task
            statusMonitorVM.BackgroundTask = _taskService.StartStatusMonitoring(statusMonitorVM);
        }
    }

    private void Status_RequestGenerateReport(object sender, EventArgs e)
    {
        Debug.WriteLine("StatusControl: Design_RequestGenerateReport()");

        using (var iocScope = _iocScope.BeginLifetimeScope(AppLifetimeScope.Dialog))
        {
            // The wizard is resolved from the dialog scope, so its dependencies are disposed with
            // that scope when it closes.
            var wizard = iocScope.Resolve<MaintenanceReportWizard>();
            wizard.Owner = Application.Current.MainWindow;
            wizard.ShowDialog();
        }
    }

    private void Status_RequestStartDownloadEventLog(object sender, EventsMonitorViewModel eventsMonitorVM)
    {
        Debug.WriteLine("StatusControl: Status_RequestStartDownloadEventLog()");

        // Only a TargetEndpointException thrown while starting the download is caught and shown as
        // an error with an empty second argument; any other exception propagates out of the
        // handler.
        try
        {
            using (var iocScope = _iocScope.BeginLifetimeScope(AppLifetimeScope.Dialog))
            {
                // Start as a background task
                eventsMonitorVM.BackgroundTask = _taskService.StartDownloadEvents(eventsMonitorVM);
            }
        }
        catch (TargetEndpointException ex)
        {
            DialogHelper.ShowError(ex.Message, "");
        }
    }

    private void Status_RequestStartClearEventLog(object sender, EventsMonitorViewModel eventsMonitorVM)
    {
        Debug.WriteLine("StatusControl: Status_RequestStartClearEventLog()");

        // Same handling as the download: an endpoint failure while starting becomes an error
        // dialog.
        try
        {
            using (var iocScope = _iocScope.BeginLifetimeScope(AppLifetimeScope.Dialog))
            {
                // Start as a background task
                eventsMonitorVM.BackgroundTask = _taskService.StartClearEvents(eventsMonitorVM);
            }
        }
        catch (TargetEndpointException ex)
        {
            DialogHelper.ShowError(ex.Message, "");
        }
    }

    /// <summary>
    /// The null check skips the update when the handler runs before eventsButton has been connected
    /// during XAML loading.
    /// </summary>
    private void StatusButton_Checked(object sender, RoutedEventArgs e)
    {
        if (eventsButton != null)
        {
            // Unchecking the other toggle keeps the two tabs mutually exclusive; the status tab
            // shows the report and help buttons and hides the event-log and export buttons.
            eventsButton.IsChecked = false;
            _statusControl.Visibility = Visibility.Visible;
            eventsControl.Visibility = Visibility.Collapsed;
            downloadEventsButton.Visibility = Visibility.Collapsed;
            clearEventsButton.Visibility = Visibility.Collapsed;
            generateReportButton.Visibility = Visibility.Visible;
            exportToExcelButton.Visibility = Visibility.Collapsed;
            exportToPDFButton.Visibility = Visibility.Collapsed;
            showHelpButton.Visibility = Visibility.Visible;
        }
    }

    private void EventsButton_Checked(object sender, RoutedEventArgs e)
    {
        // Mirror of StatusButton_Checked: shows the events view with download, clear and export
        // buttons, and hides report and help.
        if (statusButton != null)
        {
            statusButton.IsChecked = false;
            _statusControl.Visibility = Visibility.Collapsed;
            eventsControl.Visibility = Visibility.Visible;
            downloadEventsButton.Visibility = Visibility.Visible;
            clearEventsButton.Visibility = Visibility.Visible;
            generateReportButton.Visibility = Visibility.Collapsed;
            exportToExcelButton.Visibility = Visibility.Visible;
            exportToPDFButton.Visibility = Visibility.Visible;
            showHelpButton.Visibility = Visibility.Collapsed;
        }
    }

    private void ShowHelpButton_Click(object sender, RoutedEventArgs e)
    {
        Debug.WriteLine("StatusControl: ShowHelpButton_Click()");

        // Created directly rather than resolved from the container, and shown modally over the
        // main window.
        var dialog = new HelpDialog
        {
            Owner = Application.Current.MainWindow
        };
        dialog.ShowDialog();
    }

    /// <summary>
    /// Runs from the constructor and can be called again by the base class; each English text is
    /// the lookup key for Catalog.GetString, and the $ prefixes have no holes, so the keys are the
    /// plain strings.
    /// </summary>
    protected override void ApplyLocalization()
    {
        systemLabel.Text = Catalog.GetString($"System:");
        deviceLabel.Text = Catalog.GetString($"Device:");
        statusButton.ToolTip = Catalog.GetString($"Status");
        eventsButton.ToolTip = Catalog.GetString($"Events");
        previousEventsLabel.Text = Catalog.GetString($"Previous events:");
        startButton.ToolTip = Catalog.GetString($"Start");
        stopButton.ToolTip = Catalog.GetString($"Stop");
        downloadEventsButton.ToolTip = Catalog.GetString($"Download events");
        clearEventsButton.ToolTip = Catalog.GetString($"Clear events");
        generateReportButton.ToolTip = Catalog.GetString($"Generate report");
        exportToExcelButton.ToolTip = Catalog.GetString($"Export to Excel");
        exportToPDFButton.ToolTip = Catalog.GetString($"Export to PDF");
        showHelpButton.ToolTip = Catalog.GetString($"Show Help");
    }
}
