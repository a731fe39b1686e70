/*
 * Runs a status screen: the user picks a network device of the current system, then starts one of
 * three background jobs against it (status monitoring, event log download or event log clearing),
 * and the class decides which per-device dialogs may open. Each job start builds a small view
 * model and raises a request event so a listener can create the actual task. The class then
 * follows the task's Connected and Terminated events to move one shared TaskState from Connecting
 * to Active to Inactive. The CanExecute checks allow only one job at a time, which is why a single
 * state field serves all three. The selectable device list and the selection are rebuilt whenever
 * the current system or the network device collection changes.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.DataTypes.Events;
using GalraDor.TaurusConfigurator.Data.KnowledgeBase;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Services;
using FirmwareFeatureHelper = GalraDor.TaurusConfigurator.Services.KnowledgeBase.FirmwareFeatureHelper;
using GalraDor.TaurusConfigurator.Services.Tasks;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Status;
using Autofac;
using CommunityToolkit.Mvvm.ComponentModel;
using GalaSoft.MvvmLight.CommandWpf;
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel
{
    /// <summary>
    /// CurrentSystem, Devices, NetworkDevices, NetworkLinks, TrySet and _dataContext are not
    /// declared in this non-partial class, so they come from BaseContextViewModel.
    /// </summary>
    public class StatusViewModel : BaseContextViewModel
    {
        //Constants
        private const int DEFAULT_PREVIOUS_EVENTS_COUNT = 10;

        //Injected services
        private readonly IApplicationParameters _applicationParams;

        //View properties
        private NotifiableCollection<NetworkDeviceViewModel> _selectableNetworkDevices;
        private NetworkDeviceViewModel _selectedNetworkDevice;
        private int _previousEventsCount;
        /// <summary>
        /// Only AddEvent and ClearEvents change this list; the view reads it through the read-only
        /// Events wrapper.
        /// </summary>
        private readonly NotifiableCollection<Event> _events;
        /// <summary>
        /// This and the next two task fields are non-null only while their job runs. Each is set
        /// when a listener supplies a task and cleared in its Terminated handler, and any non-null
        /// one blocks starting another job.
        /// </summary>
        private StatusMonitorTask _statusMonitoringTask;
        private IBackgroundTask _downloadEventsTask;
        private IBackgroundTask _clearEventsTask;
        /// <summary>
        /// One state shared by all three jobs, exposed to the view only through the IsTask flags.
        /// </summary>
        private TaskState _taskState;
        private bool _isCoordinatorSelected;
        private bool _isConnectedToRedundantSlave;

        public override bool NotificationsEnabled
        {
            get
            {
                return base.NotificationsEnabled;
            }
            set
            {
                System.Diagnostics.Debug.WriteLine("StatusViewModel: NotificationsEnabled = " + value.ToString());
                if (NotificationsEnabled != value)
                {
                    base.NotificationsEnabled = value;
                    // Forwarded so the wrapped collections mute or resume their own change
                    // notifications together with this view model. The null checks guard against
                    // this setter running before the constructor has created them.
                    if (SelectableNetworkDevices != null)
                        SelectableNetworkDevices.NotificationsEnabled = value;
                    if (Events != null)
                        Events.NotificationsEnabled = value;

                    OnPropertyChanged("NotificationsEnabled");
                }
            }
        }
        /// <summary>
        /// Wraps a private list that UpdateSelectableNetworkDevices replaces wholesale; nothing
        /// else in this class edits it.
        /// </summary>
        public ReadOnlyNotifiableCollection<NetworkDeviceViewModel> SelectableNetworkDevices { get; private set; }
        public NetworkDeviceViewModel SelectedNetworkDevice
        {
            get => _selectedNetworkDevice;
            set
            {
                if (_selectedNetworkDevice != value)
                {
                    TrySet(nameof(SelectedNetworkDevice), ref _selectedNetworkDevice, value);

                    // Reads the field back rather than value, so the flag follows whatever TrySet
                    // actually stored. A device with expander number 1 counts as the coordinator,
                    // and a null selection clears the flag.
                    if (_selectedNetworkDevice != null)
                        IsCoordinatorSelected = _selectedNetworkDevice.ExpanderNumber == 1;
                    else
                        IsCoordinatorSelected = false;
                }
            }
        }
        public int PreviousEventsCount
        {
            get => _previousEventsCount;
            set => SetProperty(ref _previousEventsCount, value);
        }
        public ReadOnlyNotifiableCollection<Event> Events { get; private set; }
        public bool IsSelectionEnabled
        {
            get
            {
                // Stored on the shared data context rather than in this object.
                return _dataContext.IsSelectionEnabled;
            }
            set
            {
                if (IsSelectionEnabled != value)
                {
                    _dataContext.IsSelectionEnabled = value;

                    // The new value is stored even when notifications are off; only the
                    // PropertyChanged raise is skipped.
                    if (NotificationsEnabled)
                    {
                        OnPropertyChanged(nameof(IsSelectionEnabled));
                    }
                }
            }
        }
        public StatusMonitorTask StatusMonitoringTask
        {
            get => _statusMonitoringTask;
            set => SetProperty(ref _statusMonitoringTask, value);
        }
        public IBackgroundTask DownloadEventsTask
        {
            get => _downloadEventsTask;
            set => SetProperty(ref _downloadEventsTask, value);
        }
        public IBackgroundTask ClearEventsTask
        {
            get => _clearEventsTask;
            set => SetProperty(ref _clearEventsTask, value);
        }
        private TaskState TaskState
        {
            get => _taskState;
            set
            {
                // Raises notifications for the three derived flags instead of its own name, since
                // the property is private. Exactly one of those flags is true at any time.
                if (_taskState != value)
                {
                    _taskState = value;
                    OnPropertyChanged(nameof(IsTaskInactive));
                    OnPropertyChanged(nameof(IsTaskActive));
                    OnPropertyChanged(nameof(IsTaskConnecting));
                }
            }
        }
        public bool IsTaskActive
        {
            get => TaskState == TaskState.Active;
        }
        public bool IsTaskInactive
        {
            get => TaskState == TaskState.Inactive;
        }
        public bool IsTaskConnecting
        {
            get => TaskState == TaskState.Connecting;
        }
        /// <summary>
        /// Changed only through the SelectedNetworkDevice setter.
        /// </summary>
        public bool IsCoordinatorSelected
        {
            get => _isCoordinatorSelected;
            private set => SetProperty(ref _isCoordinatorSelected, value);
        }
        /// <summary>
        /// While true, ShowDeviceInfo, ShowDeviceValues, ShowDeviceCommands and the network map are
        /// all refused.
        /// </summary>
        public bool IsConnectedToRedundantSlave
        {
            get => _isConnectedToRedundantSlave;
            set => SetProperty(ref _isConnectedToRedundantSlave, value);
        }

        //View events
        public event EventHandler<StatusMonitorViewModel> RequestStartStatusMonitor;
        public event EventHandler<StatusMonitorViewModel> StatusMonitorStarted;
        public event EventHandler StatusMonitorStopped;
        public event EventHandler<EventsMonitorViewModel> RequestStartDownloadEventLog;
        public event EventHandler<EventsMonitorViewModel> RequestStartClearEventLog;
        public event EventHandler RequestGenerateReport;
        public event EventHandler RequestExportToExcel;
        public event EventHandler RequestExportToPDF;
        public event EventHandler<DeviceViewModel> RequestShowDeviceInfo;
        public event EventHandler<DeviceViewModel> RequestShowDeviceValues;
        public event EventHandler<DeviceViewModel> RequestShowDeviceCommands;

        //Commands
        public RelayCommand<bool> StartStatusMonitoring { get; private set; }
        public RelayCommand StopStatusMonitoring { get; private set; }
        public RelayCommand DownloadEventLog { get; private set; }
        public RelayCommand ClearEventLog { get; private set; }
        public RelayCommand GenerateReport { get; private set; }
        public RelayCommand ExportEventLogToExcel { get; private set; }
        public RelayCommand ExportEventLogToPDF { get; private set; }
        private void _StartStatusMonitoring(bool enableAnalyticMode = false)
        {
            Debug.WriteLine($"StatusViewModel: _StartStatusMonitoring(enableAnalyticMode={enableAnalyticMode})");

            var viewModel = new StatusMonitorViewModel(this, CurrentSystem, SelectedNetworkDevice);
            // Set before raising the request; if no listener fills in BackgroundTask, the state
            // falls back to Inactive below.
            TaskState = TaskState.Connecting;
            RequestStartStatusMonitor?.Invoke(this, viewModel);

            // BackgroundTask stays null unless a RequestStartStatusMonitor listener set it, and
            // null means nothing was started.
            if (viewModel.BackgroundTask != null)
            {
                // The cast requires the listener to supply a StatusMonitorTask. The handlers
                // attached next drive TaskState, and selection stays locked until termination.
                StatusMonitoringTask = (StatusMonitorTask)viewModel.BackgroundTask;
                StatusMonitoringTask.Connected += _HandleStatusMonitorConnection;
                StatusMonitoringTask.Terminated += _HandleStatusMonitorTermination;
                IsSelectionEnabled = false;
                // Raised only after the task is stored and wired, so StatusMonitorStarted
                // listeners see a non-null StatusMonitoringTask.
                StatusMonitorStarted?.Invoke(this, viewModel);
            }
            else
            {
                TaskState = TaskState.Inactive;
            }
        }
        /// <summary>
        /// Starting the monitor follows the same rule as the event log jobs: a coordinator must be
        /// selected and no job may be running. The flag argument plays no part in the decision.
        /// </summary>
        private bool _StartStatusMonitoring_CanExecute(bool enableAnalyticMode = false)
        {
            return _BackgroundEventTask_CanExecute();
        }
        /// <summary>
        /// Returns true only when a device is selected and none of the three job fields is set,
        /// which keeps the jobs mutually exclusive.
        /// </summary>
        private bool _BackgroundTask_CanExecute()
        {
            if (SelectedNetworkDevice == null)
                return false;
            if (StatusMonitoringTask != null)
                return false;
            if (DownloadEventsTask != null)
                return false;
            if (ClearEventsTask != null)
                return false;
            return true;
        }
        private bool _BackgroundEventTask_CanExecute()
        {
            if (!_BackgroundTask_CanExecute())
                return false;
            // Expander number 1 marks the coordinator, as in IsCoordinatorSelected; a null
            // expander number compares false and also blocks.
            if (!(SelectedNetworkDevice.ExpanderNumber == 1))
                return false;
            return true;
        }
        private void _StopStatusMonitoring()
        {
            System.Diagnostics.Debug.WriteLine("StatusViewModel: _StopStatusMonitoring()");
            // Only requests cancellation; the field is cleared and selection unlocked later by
            // _HandleStatusMonitorTermination. This needs a running monitor, which the paired
            // CanExecute checks.
            StatusMonitoringTask.Cancel();
        }
        /// <summary>
        /// Stopping is allowed only while the status monitor is the one running job.
        /// </summary>
        private bool _StopStatusMonitoring_CanExecute()
        {
            if (StatusMonitoringTask == null)
                return false;
            if (DownloadEventsTask != null)
                return false;
            if (ClearEventsTask != null)
                return false;
            return true;
        }
        private void _DownloadEventLog()
        {
            Debug.WriteLine("StatusViewModel: _DownloadEventLog()");

            // Same start sequence as _StartStatusMonitoring, but without the cast or a started
            // event. The Terminated handler frees the job slot afterwards.
            var viewModel = new EventsMonitorViewModel(this, CurrentSystem, SelectedNetworkDevice);
            TaskState = TaskState.Connecting;
            RequestStartDownloadEventLog?.Invoke(this, viewModel);

            if (viewModel.BackgroundTask != null)
            {
                DownloadEventsTask = viewModel.BackgroundTask;
                DownloadEventsTask.Connected += _HandleDownloadEventsTaskConnection;
                DownloadEventsTask.Terminated += _HandleDownloadEventsTaskTermination;
                IsSelectionEnabled = false;
            }
            else
            {
                TaskState = TaskState.Inactive;
            }
        }
        private void _ClearEventLog()
        {
            Debug.WriteLine("StatusViewModel: _ClearEventLog()");

            // Mirrors _DownloadEventLog, except that the task lands in ClearEventsTask with its
            // own handlers.
            var viewModel = new EventsMonitorViewModel(this, CurrentSystem, SelectedNetworkDevice);
            TaskState = TaskState.Connecting;
            RequestStartClearEventLog?.Invoke(this, viewModel);

            if (viewModel.BackgroundTask != null)
            {
                ClearEventsTask = viewModel.BackgroundTask;
                ClearEventsTask.Connected += _HandleClearEventsTaskConnection;
                ClearEventsTask.Terminated += _HandleClearEventsTaskTermination;
                IsSelectionEnabled = false;
            }
            else
            {
                TaskState = TaskState.Inactive;
            }
        }
        private void _GenerateReport()
        {
            Debug.WriteLine("StatusViewModel: _GenerateReport()");
            // Report creation and both exports are left entirely to listeners. These commands have
            // no CanExecute, so they stay enabled while a job runs.
            RequestGenerateReport?.Invoke(this, EventArgs.Empty);
        }
        private void _ExportEventLogToExcel()
        {
            Debug.WriteLine("StatusViewModel: _ExportEventLogToExcel()");
            RequestExportToExcel?.Invoke(this, EventArgs.Empty);
        }
        private void _ExportEventLogToPDF()
        {
            Debug.WriteLine("StatusViewModel: _ExportEventLogToPDF()");
            RequestExportToPDF?.Invoke(this, EventArgs.Empty);
        }
        public RelayCommand<DeviceViewModel> ShowDeviceInfo { get; private set; }
        private void _ShowDeviceInfo(DeviceViewModel device)
        {
            Debug.WriteLine("StatusViewModel: _ShowDeviceInfo(DeviceViewModel)");
            RequestShowDeviceInfo?.Invoke(this, device);
        }
        /// <summary>
        /// Refused when there is no current system, when the device belongs to another system, when
        /// the device is still to be associated, or while connected to a redundant slave.
        /// </summary>
        private bool _ShowDeviceInfo_CanExecute(DeviceViewModel device)
        {
            if (CurrentSystem == null)
                return false;
            if (device.System.SystemID != CurrentSystem.SystemID)
                return false;
            if (DeviceConsistencyHelper.IsToBeAssociated(device.Consistency))
                return false;
            if (IsConnectedToRedundantSlave)
                return false;
            return true;
        }
        public RelayCommand<DeviceViewModel> ShowDeviceValues { get; private set; }
        private void _ShowDeviceValues(DeviceViewModel device)
        {
            Debug.WriteLine("StatusViewModel: _ShowDeviceValues(DeviceViewModel)");
            RequestShowDeviceValues?.Invoke(this, device);
        }
        private bool _ShowDeviceValues_CanExecute(DeviceViewModel device)
        {
            if (CurrentSystem == null)
                return false;
            if (device.System.SystemID != CurrentSystem.SystemID)
                return false;
            // Beyond the ShowDeviceInfo checks, the device's system must be the one the
            // application holds as LogSystemID.
            if (device.System.SystemID != _applicationParams.LogSystemID)
                return false;
            if (DeviceConsistencyHelper.IsToBeAssociated(device.Consistency))
                return false;
            // GetCoordinator falls back to CurrentSystem here, which was checked non-null above.
            // The coordinator must support link quality analysis before any device can show
            // values.
            var coordinator = GetCoordinator();
            if (!FirmwareFeatureHelper.HasFeature(coordinator, FirmwareFeature.Feature_NetworkDevice_LinkQualityAnalysis))
                return false;
            // A network device must support the link quality analysis itself.
            if (DeviceIdentifierHelper.IsNetworkDevice(device.Identifier))
            {
                var deviceAsNetworkDevice = device as NetworkDeviceViewModel;
                if (!FirmwareFeatureHelper.HasFeature(deviceAsNetworkDevice, FirmwareFeature.Feature_NetworkDevice_LinkQualityAnalysis))
                    return false;
            }
            // A child device depends on its parent network device, found by the expander number in
            // the child's address within the current system.
            if (DeviceIdentifierHelper.IsChildDevice(device.Identifier))
            {
                var parentNetworkDevice = GetNetworkDevice(device.Address.ExpanderNumber);
                if (!FirmwareFeatureHelper.HasFeature(parentNetworkDevice, FirmwareFeature.Feature_NetworkDevice_LinkQualityAnalysis))
                    return false;
            }
            if (IsConnectedToRedundantSlave)
                return false;
            return true;
        }
        public RelayCommand<DeviceViewModel> ShowDeviceCommands { get; private set; }
        private void _ShowDeviceCommands(DeviceViewModel device)
        {
            Debug.WriteLine("StatusViewModel: _ShowDeviceCommands(DeviceViewModel)");
            RequestShowDeviceCommands?.Invoke(this, device);
        }
        /// <summary>
        /// Commands are limited to child devices and coordinators. Of the coordinators, only
        /// VegaTranslatorMark2 qualifies.
        /// </summary>
        private bool _ShowDeviceCommands_CanExecute(DeviceViewModel device)
        {
            if (CurrentSystem == null)
                return false;
            if (device.System.SystemID != CurrentSystem.SystemID)
                return false;
            if (!DeviceIdentifierHelper.IsChildDevice(device.Identifier) && !DeviceIdentifierHelper.IsCoordinator(device.Identifier))
                return false;
            if (DeviceConsistencyHelper.IsToBeAssociated(device.Consistency))
                return false;
            // For example, a coordinator with any other identifier stops here, while a child
            // device skips this test and goes on to the maintenance check.
            if (DeviceIdentifierHelper.IsCoordinator(device.Identifier) && device.Identifier != DeviceIdentifier.NetworkDevice_VegaTranslatorMark2)
            {
                return false;
            }
            // Looks in the device's own system, which equals CurrentSystem after the check above.
            // If no coordinator is found, the maintenance check is skipped rather than refusing.
            var coordinator = GetCoordinator(device.System);
            if (coordinator != null)
            {
                if (CoordinatorViewModelHelper.IsMaintenanceModeInactive(coordinator))
                {
                    return false;
                }
            }
            if (IsConnectedToRedundantSlave)
                return false;
            return true;
        }
        /// <summary>
        /// Adds the redundant-slave refusal on top of the base class rule.
        /// </summary>
        protected override bool _ShowNetworkMap_CanExecute(NetworkDeviceViewModel networkDevice)
        {
            if (IsConnectedToRedundantSlave)
                return false;

            return base._ShowNetworkMap_CanExecute(networkDevice);
        }

        //Functions
        public void ClearEvents()
        {
            _events.Clear();
        }
        public void AddEvent(Event newEvent)
        {
            _events.Add(newEvent);
        }
        /// <summary>
        /// Detaches itself so the Connected event moves the state to Active only once per task.
        /// </summary>
        private void _HandleStatusMonitorConnection(object sender, EventArgs e)
        {
            StatusMonitoringTask.Connected -= _HandleStatusMonitorConnection;
            TaskState = TaskState.Active;
        }
        /// <summary>
        /// The order matters. First unsubscribe while the field still holds the task, then clear it
        /// so the CanExecute checks allow a new job, then unlock selection. StatusMonitorStopped is
        /// raised last, with everything already reset.
        /// </summary>
        private void _HandleStatusMonitorTermination(object sender, EventArgs args)
        {
            StatusMonitoringTask.Terminated -= _HandleStatusMonitorTermination;
            StatusMonitoringTask = null;
            TaskState = TaskState.Inactive;
            IsSelectionEnabled = true;

            StatusMonitorStopped?.Invoke(this, EventArgs.Empty);
        }
        private void _HandleDownloadEventsTaskConnection(object sender, EventArgs e)
        {
            DownloadEventsTask.Connected -= _HandleDownloadEventsTaskConnection;
            TaskState = TaskState.Active;
        }
        /// <summary>
        /// Same cleanup as the status monitor termination, but no stopped event is raised; the
        /// clear task's handler below does the same.
        /// </summary>
        private void _HandleDownloadEventsTaskTermination(object sender, EventArgs e)
        {
            DownloadEventsTask.Terminated -= _HandleDownloadEventsTaskTermination;
            DownloadEventsTask = null;
            TaskState = TaskState.Inactive;
            IsSelectionEnabled = true;
        }
        private void _HandleClearEventsTaskConnection(object sender, EventArgs e)
        {
            ClearEventsTask.Connected -= _HandleClearEventsTaskConnection;
            TaskState = TaskState.Active;
        }
        private void _HandleClearEventsTaskTermination(object sender, EventArgs e)
        {
            ClearEventsTask.Terminated -= _HandleClearEventsTaskTermination;
            ClearEventsTask = null;
            TaskState = TaskState.Inactive;
            IsSelectionEnabled = true;
        }
        public CoordinatorViewModel GetCoordinator(SystemViewModel system = null)
        {
            if (system == null)
            {
                system = CurrentSystem;
            }

            // The coordinator is the device at expander 1, device number 0 in the given system,
            // which defaults to CurrentSystem. One of the two must be non-null. Returns the first
            // match, or null if there is none.
            var devices = Devices.Where(d => d.System.SystemID == system.SystemID && d.Address.ExpanderNumber == 1 && d.Address.DeviceNumber == 0);
            if (devices.Count() > 0)
                return (CoordinatorViewModel)devices.First();
            else
                return null;
        }
        public NetworkDeviceViewModel GetNetworkDevice(byte expanderNumber, SystemViewModel system = null)
        {
            if (system == null)
            {
                system = CurrentSystem;
            }

            foreach (NetworkDeviceViewModel networkDevice in NetworkDevices)
            {
                // Linear scan of NetworkDevices that reads ExpanderNumber.Value, so each device
                // visited before a match must have an expander number.
                if (networkDevice.System.SystemID == system.SystemID && networkDevice.ExpanderNumber.Value == expanderNumber)
                {
                    return networkDevice;
                }
            }
            return null;
        }
        public NetworkDeviceLinkViewModel GetNetworkDeviceLink(int sourceNetworkDeviceID, int targetNetworkDeviceID)
        {
            NetworkDeviceLinkViewModel networkDeviceLink = null;

            // Normalises the pair so the smaller ID is the source. For example, (7, 3) is searched
            // as source 3, target 7, so only links stored that way are found; equal IDs stay
            // unchanged.
            if (targetNetworkDeviceID < sourceNetworkDeviceID)
            {
                var tmpNetworkDeviceID = sourceNetworkDeviceID;
                sourceNetworkDeviceID = targetNetworkDeviceID;
                targetNetworkDeviceID = tmpNetworkDeviceID;
            }

            var networkDevices = NetworkLinks.Where(d => d.SourceNetworkDeviceID == sourceNetworkDeviceID && d.TargetNetworkDeviceID == targetNetworkDeviceID);
            // Returns the first matching link, or null if none matches.
            if (networkDevices.Count() > 0)
            {
                networkDeviceLink = networkDevices.First();
            }

            return networkDeviceLink;
        }

        //Constructor
        public StatusViewModel(ILifetimeScope iocScope) : base(iocScope)
        {
            // The running WPF Application object must implement IApplicationParameters, or this
            // cast throws.
            _applicationParams = (IApplicationParameters)Application.Current;
            // Re-raises CurrentSite and CurrentDevice changes from the shared data context under
            // this view model's own property names, so bindings to this view model refresh.
            _dataContext.PropertyChanged += (s, e) =>
            {
                switch (e.PropertyName)
                {
                    case nameof(DataContextViewModel.CurrentSite):
                        OnPropertyChanged(nameof(CurrentSite));
                        break;
                    case nameof(DataContextViewModel.CurrentDevice):
                        OnPropertyChanged(nameof(CurrentDevice));
                        break;
                }
            };
            // Selection starts unlocked and no job is running.
            IsSelectionEnabled = true;
            TaskState = TaskState.Inactive;
            _selectableNetworkDevices = new NotifiableCollection<NetworkDeviceViewModel>();
            // The wrappers take the NotificationsEnabled value current at construction; later
            // changes reach them through the NotificationsEnabled setter.
            SelectableNetworkDevices = new ReadOnlyNotifiableCollection<NetworkDeviceViewModel>(_selectableNetworkDevices, NotificationsEnabled);
            _events = new NotifiableCollection<Event>();
            Events = new ReadOnlyNotifiableCollection<Event>(_events, NotificationsEnabled);
            PreviousEventsCount = DEFAULT_PREVIOUS_EVENTS_COUNT;
            // A change of CurrentSystem, and below it any change to NetworkDevices, rebuilds the
            // selectable list, which also resets the selection to the coordinator.
            PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(CurrentSystem))
                {
                    UpdateSelectableNetworkDevices();
                }
            };
            ((System.Collections.Specialized.INotifyCollectionChanged)NetworkDevices).CollectionChanged += (s, e) =>
            {
                UpdateSelectableNetworkDevices();
            };
            // Download and clear share the event-task start rule, while the report and export
            // commands have no CanExecute.
            StartStatusMonitoring = new RelayCommand<bool>(_StartStatusMonitoring, _StartStatusMonitoring_CanExecute);
            StopStatusMonitoring = new RelayCommand(_StopStatusMonitoring, _StopStatusMonitoring_CanExecute);
            DownloadEventLog = new RelayCommand(_DownloadEventLog, _BackgroundEventTask_CanExecute);
            ClearEventLog = new RelayCommand(_ClearEventLog, _BackgroundEventTask_CanExecute);
            GenerateReport = new RelayCommand(_GenerateReport);
            ExportEventLogToExcel = new RelayCommand(_ExportEventLogToExcel);
            ExportEventLogToPDF = new RelayCommand(_ExportEventLogToPDF);
            ShowDeviceInfo = new RelayCommand<DeviceViewModel>(_ShowDeviceInfo, _ShowDeviceInfo_CanExecute);
            ShowDeviceValues = new RelayCommand<DeviceViewModel>(_ShowDeviceValues, _ShowDeviceValues_CanExecute);
            ShowDeviceCommands = new RelayCommand<DeviceViewModel>(_ShowDeviceCommands, _ShowDeviceCommands_CanExecute);
        }
        private void UpdateSelectableNetworkDevices()
        {
            if (CurrentSystem != null)
            {
                // Keeps the current system's network devices sorted by expander number, so
                // expanders 3, 1, 2 become 1, 2, 3. It then selects the first coordinator, or null
                // if there is none. Without a current system, both the list and the selection are
                // emptied.
                var selectableNetworkDevices = NetworkDevices.Where(d => d.System.Equals(CurrentSystem)).OrderBy(d => d.ExpanderNumber.Value);
                _selectableNetworkDevices.ReplaceRange(selectableNetworkDevices);
                SelectedNetworkDevice = _selectableNetworkDevices.FirstOrDefault(d => DeviceIdentifierHelper.IsCoordinator(d.Identifier));
            }
            else
            {
                _selectableNetworkDevices.Clear();
                SelectedNetworkDevice = null;
            }
        }
    }
}
