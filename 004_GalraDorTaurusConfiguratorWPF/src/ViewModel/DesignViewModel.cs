/*
 * Backs the design screen, where the user edits a site's systems, floors, buildings and devices.
 * It holds interaction state: a child device waiting to be assigned, a network device waiting for
 * a link denial, a flag for assigning several selected children, and the multiple selection
 * itself. Each RelayCommand's CanExecute predicate reads that state, the current system and the
 * coordinator's maintenance mode; many handlers only raise a Request* event, while the others
 * change data through the inherited _dataContext. A two-step action starts with one command and
 * ends with another, and AnyTwoStepActionsActive blocks most other commands in between. Changing
 * site or system cancels every pending action.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.WPF.View;
using Autofac;
using GalaSoft.MvvmLight.CommandWpf;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel
{
	using GalraDor.TaurusConfigurator.Data;
	using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
	using GalraDor.TaurusConfigurator.Data.DataTypes;
	using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
	using GalraDor.TaurusConfigurator.Shared.Services;
	using Syncfusion.Data.Extensions;
	using System;

	public class DesignViewModel : BaseContextViewModel, IDesignViewModel, IChannelsProvider, IVirtualAddressesProvider
	{
		#region IChannelsProvider

		/// <summary>
		/// Overridden so the wrapper around the denied links follows the same notification switch
		/// as this view model; the backing value lives in the base class.
		/// </summary>
		public override Boolean NotificationsEnabled
		{
			get { return base.NotificationsEnabled; }
			set
			{
				Debug.WriteLine($"DesignViewModel: NotificationsEnabled = {value}");

				if (NotificationsEnabled != value)
				{
					base.NotificationsEnabled = value;
					// DeniedNetworkLinks stays null until the constructor creates it, so this
					// check keeps the setter usable before that point.
					if (DeniedNetworkLinks != null)
						DeniedNetworkLinks.NotificationsEnabled = value;
					OnPropertyChanged("NotificationsEnabled");
				}
			}
		}

		/// <summary>
		/// Read live from the application object on every access; GetNetworkChannels and
		/// GetFieldChannels take their channel tables from it.
		/// </summary>
		public FrequencyBand FrequencyBand
		{
			get { return _application.FrequencyBand; }
		}

		/// <summary>
		/// Read live from the application object; CanAddDevice passes it to the identifier helper.
		/// </summary>
		public Boolean InternalRelease
		{
			get { return _application.InternalRelease; }
		}

		#endregion

		#region Fields

		/// <summary>
		/// Resolved once from the IoC scope in the constructor; every confirmation, warning and
		/// error dialog in this class goes through it.
		/// </summary>
		private readonly IDialogService _dialogService;
		/// <summary>
		/// The running WPF application, cast once so its frequency band, release flag and
		/// replacement switches can be read.
		/// </summary>
		private readonly App _application;
		/// <summary>
		/// Non-null only between StartChildDeviceAssignment and the end or cancel of that
		/// assignment, so it is one of the three states AnyTwoStepActionsActive reports.
		/// </summary>
		private ChildDeviceViewModel _childDeviceToAssign;
		/// <summary>
		/// Source device of a pending link denial; it is set by StartNetworkDeviceLinkDenial and
		/// cleared when the denial ends or is cancelled.
		/// </summary>
		private NetworkDeviceViewModel _networkDeviceToDenyLink;
		/// <summary>
		/// True between StartSelectedChildDevicesAssignment and a successful end or a cancel; it is
		/// the third two-step state.
		/// </summary>
		private Boolean _isMultipleDevicesActionActive;
		private Boolean _isHierarchyDragModeActive;
		/// <summary>
		/// Mutable list behind SelectedDevices. Only this class adds or removes entries, and it
		/// keeps each member's IsInMultipleSelection flag set to true while the member is in the
		/// list.
		/// </summary>
		private readonly NotifiableCollection<DeviceViewModel> _selectedDevices;
		/// <summary>
		/// Starts false, so the constructor's assignment of true runs the full setter once.
		/// </summary>
		private Boolean _isSingleSelectionModeActive;

		#endregion

		#region Properties

		/// <summary>
		/// TrySet stores the value and raises PropertyChanged, which lets bound views show the
		/// pending assignment.
		/// </summary>
		public ChildDeviceViewModel ChildDeviceToAssign
		{
			get { return _childDeviceToAssign; }
			private set { TrySet(nameof(ChildDeviceToAssign), ref _childDeviceToAssign, value); }
		}

		public NetworkDeviceViewModel NetworkDeviceToDenyLink
		{
			get { return _networkDeviceToDenyLink; }
			private set { TrySet(nameof(NetworkDeviceToDenyLink), ref _networkDeviceToDenyLink, value); }
		}

		/// <summary>
		/// Read-only view over the data context's denied links;
		/// _EndNetworkDeviceLinkDenial_CanExecute searches it to refuse a pair that is already
		/// denied.
		/// </summary>
		public ReadOnlyNotifiableCollection<NetworkDeviceLinkViewModel> DeniedNetworkLinks { get; private set; }

		public Boolean IsMultipleDevicesActionActive
		{
			get { return _isMultipleDevicesActionActive; }
			private set { TrySet(nameof(IsMultipleDevicesActionActive), ref _isMultipleDevicesActionActive, value); }
		}

		/// <summary>
		/// False when the current system has no coordinator; otherwise the coordinator's identifier
		/// decides.
		/// </summary>
		public Boolean IsMaintenanceModeAvailable
		{
			get
			{
				CoordinatorViewModel coordinator = GetCoordinator();
				if ((coordinator != null) && coordinator.Identifier.HasMaintenanceMode())
				{
					return true;
				}
				else
					return false;
			}
		}

		/// <summary>
		/// Reads the state from whatever coordinator GetCoordinator returns for the current
		/// context.
		/// </summary>
		public Boolean IsMaintenanceModeActive
		{
			get
			{
				CoordinatorViewModel coordinator = GetCoordinator();
				return coordinator.IsMaintenanceModeActive();
			}
		}

		public Boolean IsMaintenanceModeInactive
		{
			get
			{
				CoordinatorViewModel coordinator = GetCoordinator();
				return coordinator.IsMaintenanceModeInactive();
			}
		}

		/// <summary>
		/// Only _ToggleHierarchyDragMode flips this flag, and a change of site or system resets it
		/// to false.
		/// </summary>
		public Boolean IsHierarchyDragModeActive
		{
			get { return _isHierarchyDragModeActive; }
			private set { SetProperty(ref _isHierarchyDragModeActive, value); }
		}

		/// <summary>
		/// Exposed read-only so callers change the selection only through
		/// AddDeviceToMultipleSelection, RemoveDeviceFromMultipleSelection and the internal clear.
		/// </summary>
		public ReadOnlyNotifiableCollection<DeviceViewModel> SelectedDevices { get; private set; }

		/// <summary>
		/// Switching to single mode cancels a pending multi-device assignment. Switching to
		/// multiple mode cancels a pending single assignment and any link denial. Either way the
		/// selection is emptied, so the two kinds of action never overlap.
		/// </summary>
		public Boolean IsSingleSelectionModeActive
		{
			get { return _isSingleSelectionModeActive; }
			set
			{
				if (_isSingleSelectionModeActive != value)
				{
					_isSingleSelectionModeActive = value;
					if (_isSingleSelectionModeActive)
					{
						_CancelSelectedChildDevicesAssignment();
					}
					else
					{
						_CancelChildDeviceAssignment();
						_CancelNetworkDeviceLinkDenial();
					}
					RemoveAllDevicesFromMultipleSelection();

					// Both names are raised because IsMultipleSelectionModeActive is derived from
					// this field and has no storage of its own.
					OnPropertyChanged("IsSingleSelectionModeActive");
					OnPropertyChanged("IsMultipleSelectionModeActive");
				}
			}
		}

		/// <summary>
		/// Pure inverse of the single-mode flag; writing it goes through the single-mode setter, so
		/// it runs the same cancellations.
		/// </summary>
		public Boolean IsMultipleSelectionModeActive
		{
			get { return !IsSingleSelectionModeActive; }
			set { IsSingleSelectionModeActive = !value; }
		}

		#endregion

		#region Events

		/// <summary>
		/// Each Request* event is raised by the matching command handler below and runs its
		/// subscribers synchronously. When nobody is subscribed, the ?.Invoke calls make the
		/// command a no-op.
		/// </summary>
		public event EventHandler RequestEditSystems;

		public event EventHandler RequestEditFloors;

		public event EventHandler RequestAddDeviceByQR;

		public event EventHandler RequestAddDevices;

		/// <summary>
		/// Carries the coordinator of the system to build, which is the command parameter checked
		/// by _BuildSystem_CanExecute.
		/// </summary>
		public event EventHandler<GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices.CoordinatorViewModel> RequestBuildSystem;

		public event EventHandler<DeviceViewModel> RequestEditDeviceProperties;

		public event EventHandler<DeviceViewModel> RequestReplaceDevice;

		public event EventHandler<NetworkDeviceViewModel> RequestProgramNetworkDevice_Local;

		public event EventHandler<NetworkDeviceViewModel> RequestProgramNetworkDevice_Remote;

		public event EventHandler<NetworkDeviceViewModel> RequestReadNetworkDevice;

		public event EventHandler<NetworkDeviceViewModel> RequestSynchronizeRedundantSlave;

		public event EventHandler<ChildDeviceViewModel> RequestProgramChildDevice;

		public event EventHandler<ChildDeviceViewModel> RequestLinkChildDevice_Normal;

		public event EventHandler<ChildDeviceViewModel> RequestLinkChildDevice_WakeUp;

		/// <summary>
		/// Raised only for coordinators whose identifier reports IsCoordinator_BridgeMCU; see
		/// _EnterMaintenanceMode.
		/// </summary>
		public event EventHandler<GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices.CoordinatorViewModel> RequestTryEnterMaintenanceMode;

		/// <summary>
		/// Raised only after ValidateCurrentSystem_Evmeria returns Succeeded; see
		/// _LeaveMaintenanceMode.
		/// </summary>
		public event EventHandler<GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices.CoordinatorViewModel> RequestTryLeaveConfigurationMode;

		public event EventHandler RequestImportFCPSettings;

		public event EventHandler RequestGenerateReport;
		#endregion

		#region Constructors

		/// <summary>
		/// Wires change relays, initialises the interaction state and then creates the commands, so
		/// every predicate finds its fields set when it is first evaluated.
		/// </summary>
		public DesignViewModel(ILifetimeScope iocScope) : base(iocScope)
		{
			// Relays the data context's CurrentSite and CurrentDevice changes under the same
			// names, so bindings to this view model refresh. The CurrentSite relay also reaches
			// the reset handler registered below.
			_dataContext.PropertyChanged += (s, e) =>
			{
				// The sender is cast to the data context type; the variable is not used further in
				// the switch.
				DataContextViewModel vm = (DataContextViewModel)s;

				switch (e.PropertyName)
				{
					case nameof(CurrentSite):
						OnPropertyChanged(nameof(CurrentSite));
						break;
					case nameof(CurrentDevice):
						OnPropertyChanged(nameof(CurrentDevice));
						break;
				}
			};

			// The dialog service must be resolved from the same scope the base class received.
			_dialogService = iocScope.Resolve<IDialogService>();
			_application = (App)Application.Current;

			// Initialize fields
			ChildDeviceToAssign = null;
			NetworkDeviceToDenyLink = null;
			IsMultipleDevicesActionActive = false;
			// Wraps the data context collection instead of copying it, so denials created through
			// _dataContext show up here.
			DeniedNetworkLinks = new ReadOnlyNotifiableCollection<NetworkDeviceLinkViewModel>(_dataContext.DeniedNetworkLinks, NotificationsEnabled);
			_selectedDevices = new NotifiableCollection<DeviceViewModel>();
			// The wrapper is created over the private list, so later Add, Remove and Clear calls
			// on _selectedDevices reach SelectedDevices.
			SelectedDevices = new ReadOnlyNotifiableCollection<DeviceViewModel>(_selectedDevices, NotificationsEnabled);
			IsHierarchyDragModeActive = false;
			// The field starts false, so this assignment runs the setter's single-mode branch: it
			// cancels multi-assignment, clears the empty selection and raises both mode
			// notifications.
			IsSingleSelectionModeActive = true;

			// Resets all interaction state when the site or system changes, because a pending
			// action or selection belongs to the previous system. The explicit cancel calls are
			// needed because the mode setter does nothing when single mode is already active.
			PropertyChanged += (s, e) =>
			{
				if ((e.PropertyName == nameof(CurrentSite)) ||
					(e.PropertyName == nameof(CurrentSystem)))
				{
					IsHierarchyDragModeActive = false;
					IsSingleSelectionModeActive = true;
					_CancelSelectedChildDevicesAssignment();
					_CancelChildDeviceAssignment();
					_CancelNetworkDeviceLinkDenial();
					RemoveAllDevicesFromMultipleSelection();
				}
			};

			// CommandWpf RelayCommand re-queries CanExecute through WPF's CommandManager, so each
			// predicate below reads the current state every time it is asked.
			EditSystems = new RelayCommand(_EditSystems, _EditSystems_CanExecute);
			EditFloors = new RelayCommand(_EditFloors, _EditFloors_CanExecute);
			AddDeviceByQR = new RelayCommand(_AddDeviceByQR, _AddDeviceByQR_CanExecute);
			AddDevices = new RelayCommand(_AddDevices, _AddDevices_CanExecute);
			RemoveDevice = new RelayCommand(_RemoveDevice, _RemoveDevice_CanExecute);
			ToggleHierarchyDragMode = new RelayCommand(_ToggleHierarchyDragMode, _ToggleHierarchyDragMode_CanExecute);
			BuildSystem = new RelayCommand<GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices.CoordinatorViewModel>(_BuildSystem, _BuildSystem_CanExecute);
			ReassignVirtualAddresses = new RelayCommand<GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices.CoordinatorViewModel>(_ReassignVirtualAddresses, _ReassignVirtualAddresses_CanExecute);
			ImportFCPSettings = new RelayCommand(_ImportFCPSettings, _ImportFCPSettings_CanExecute);
			GenerateReport = new RelayCommand(_GenerateReport, _GenerateReport_CanExecute);

			StartChildDeviceAssignment = new RelayCommand<ChildDeviceViewModel>(_StartChildDeviceAssignment, _StartChildDeviceAssignment_CanExecute);
			EndChildDeviceAssignment = new RelayCommand<NetworkDeviceViewModel>(_EndChildDeviceAssignment, _EndChildDeviceAssignment_CanExecute);
			CancelChildDeviceAssignment = new RelayCommand(_AskCancelChildDeviceAssignment, _AskCancelChildDeviceAssignment_CanExecute);
			UnassignChildDevice = new RelayCommand<ChildDeviceViewModel>(_UnassignChildDevice, _UnassignChildDevice_CanExecute);
			StartSelectedChildDevicesAssignment = new RelayCommand(_StartSelectedChildDevicesAssignment, _StartSelectedChildDevicesAssignment_CanExecute);
			EndSelectedChildDevicesAssignment = new RelayCommand<NetworkDeviceViewModel>(_EndSelectedChildDevicesAssignment, _EndSelectedChildDevicesAssignment_CanExecute);
			CancelSelectedChildDevicesAssignment = new RelayCommand(_AskCancelSelectedChildDevicesAssignment, _AskCancelSelectedChildDevicesAssignment_CanExecute);
			UnassignSelectedChildDevices = new RelayCommand(_UnassignSelectedChildDevices, _UnassignSelectedChildDevices_CanExecute);
			StartNetworkDeviceLinkDenial = new RelayCommand<NetworkDeviceViewModel>(_StartNetworkDeviceLinkDenial, _StartNetworkDeviceLinkDenial_CanExecute);
			EndNetworkDeviceLinkDenial = new RelayCommand<NetworkDeviceViewModel>(_EndNetworkDeviceLinkDenial, _EndNetworkDeviceLinkDenial_CanExecute);
			CancelNetworkDeviceLinkDenial = new RelayCommand(_AskCancelNetworkDeviceLinkDenial, _AskCancelNetworkDeviceLinkDenial_CanExecute);
			EditDeviceProperties = new RelayCommand<DeviceViewModel>(_EditDeviceProperties, _EditDeviceProperties_CanExecute);
			// The local and remote predicates are declared on DeviceViewModel; method group
			// conversion accepts them for a NetworkDeviceViewModel parameter, which also lets
			// _SynchronizeRedundantSlave_CanExecute reuse the local one.
			ProgramNetworkDevice_Local = new RelayCommand<NetworkDeviceViewModel>(_ProgramNetworkDevice_Local, _ProgramDevice_Local_CanExecute);
			ProgramNetworkDevice_Remote = new RelayCommand<NetworkDeviceViewModel>(_ProgramNetworkDevice_Remote, _ProgramDevice_Remote_CanExecute);
			ProgramChildDevice = new RelayCommand<ChildDeviceViewModel>(_ProgramChildDevice, _ProgramChildDevice_CanExecute);
			SynchronizeRedundantSlave = new RelayCommand<NetworkDeviceViewModel>(_SynchronizeRedundantSlave, _SynchronizeRedundantSlave_CanExecute);
			ReplaceDevice = new RelayCommand<DeviceViewModel>(_ReplaceDevice, _ReplaceDevice_CanExecute);
			ReadNetworkDevice = new RelayCommand<NetworkDeviceViewModel>(_ReadNetworkDevice, _ReadNetworkDevice_CanExecute);
			LinkChildDevice_Normal = new RelayCommand<ChildDeviceViewModel>(_LinkChildDevice_Normal, _LinkChildDevice_Normal_CanExecute);
			LinkChildDevice_WakeUp = new RelayCommand<ChildDeviceViewModel>(_LinkChildDevice_WakeUp, _LinkChildDevice_WakeUp_CanExecute);
			EnterMaintenanceMode = new RelayCommand<GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices.CoordinatorViewModel>(_EnterMaintenanceMode, _EnterMaintenanceMode_CanExecute);
			LeaveMaintenanceMode = new RelayCommand<GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices.CoordinatorViewModel>(_LeaveMaintenanceMode, _LeaveMaintenanceMode_CanExecute);
		}

		#endregion

		#region Commands

		public RelayCommand EditSystems { get; private set; }

		public RelayCommand EditFloors { get; private set; }

		public RelayCommand AddDeviceByQR { get; private set; }

		public RelayCommand AddDevices { get; private set; }

		public RelayCommand RemoveDevice { get; private set; }

		public RelayCommand ToggleHierarchyDragMode { get; private set; }

		public RelayCommand<GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices.CoordinatorViewModel> BuildSystem { get; private set; }

		public RelayCommand<GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices.CoordinatorViewModel> ReassignVirtualAddresses { get; private set; }
		public RelayCommand ImportFCPSettings { get; private set; }

		public RelayCommand GenerateReport { get; private set; }
		private void _EditSystems()
		{
			Debug.WriteLine("DesignViewModel: _EditSystems()");

			RequestEditSystems?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Always enabled, as are EditFloors, AddDeviceByQR, AddDevices and GenerateReport; the
		/// handlers of these commands only raise their events.
		/// </summary>
		private bool _EditSystems_CanExecute()
		{
			return true;
		}

		private void _EditFloors()
		{
			Debug.WriteLine("DesignViewModel: _EditFloors()");

			RequestEditFloors?.Invoke(this, EventArgs.Empty);
		}

		private bool _EditFloors_CanExecute()
		{
			return true;
		}

		private void _AddDeviceByQR()
		{
			Debug.WriteLine("DesignViewModel: _AddDeviceByQR()");

			RequestAddDeviceByQR?.Invoke(this, EventArgs.Empty);
		}

		private bool _AddDeviceByQR_CanExecute()
		{
			return true;
		}

		private void _AddDevices()
		{
			Debug.WriteLine("DesignViewModel: _AddDevices()");

			RequestAddDevices?.Invoke(this, EventArgs.Empty);
		}

		private bool _AddDevices_CanExecute()
		{
			return true;
		}

		/// <summary>
		/// Removes CurrentDevice after up to two dialogs: an optional power-off warning, then a
		/// yes/no confirmation. Cancelling either dialog leaves the data untouched. Afterwards it
		/// updates the consistency flags of the parent, the coordinator and the system.
		/// </summary>
		private void _RemoveDevice()
		{
			Debug.WriteLine("DeviceViewModel: _RemoveDevice()");

			// Starts true so that a device needing no warning still goes straight to the yes/no
			// confirmation.
			Boolean outcome = true;

			if (CurrentDevice.Identifier.IsChildDevice())
			{
				ChildDeviceViewModel childDevice = ((ChildDeviceViewModel)CurrentDevice);

				// The battery warning is shown only when the child is already linked (NeedLink
				// false); an unlinked child is removed without it.
				if (!childDevice.NeedLink)
				{
					String message = GettextHelper.Catalog.GetString("To not compromise the system integrity, before removing the current device from the system it is needed to power off the device removing its batteries. " +
						"Please press OK when done or Cancel if you want to abort operation.");
					outcome =_dialogService.AskQuestion(message, string.Empty, DialogButtons.OKCancel, DialogImage.Warning);
				}
			}
			else if (CurrentDevice.Identifier.GetDeviceType() == DeviceType.NetworkDevice)
			{
				NetworkDeviceViewModel networkDevice = ((NetworkDeviceViewModel)CurrentDevice);

				// A network device triggers the warning only when its system does not already need
				// discovery.
				if (!networkDevice.System.NeedDiscovery)
				{
					String message = GettextHelper.Catalog.GetString("To not compromise the system integrity, before removing the current device from the system it is needed to power off the device. " +
						"Please press OK when done or Cancel if you want to abort operation.");
					outcome = _dialogService.AskQuestion(message, string.Empty, DialogButtons.OKCancel, DialogImage.Warning);
				}
			}

			if (outcome)
			{
				String message = GettextHelper.Catalog.GetString("Are you sure you want to remove the current device from the system?");
				outcome = _dialogService.AskQuestion(message, string.Empty, DialogButtons.YesNo, DialogImage.Question);
			}

			if (outcome)
			{
				// The coordinator is looked up before anything is deleted; the redundancy step at
				// the end uses it for both device kinds.
				CoordinatorViewModel coordinator = GetCoordinator();

				if (CurrentDevice.Identifier.GetDeviceType() == DeviceType.NetworkDevice)
				{
					NetworkDeviceViewModel networkDevice = ((NetworkDeviceViewModel)CurrentDevice);
					IEnumerable<ChildDeviceViewModel> childDevices = _dataContext.GetChildDevices(networkDevice);

					// Children are unassigned and saved before their parent is deleted, so no
					// child keeps pointing at the removed network device.
					foreach (ChildDeviceViewModel childDevice in childDevices)
					{
						childDevice.Unassign();
						_dataContext.UpdateChildDevice(childDevice, true);
					}

					_dataContext.DeleteNetworkDevice(networkDevice);

					// Counted after deletion, so only the remaining expanders matter. For example,
					// a system with a coordinator and one expander whose expander is removed
					// counts 0: discovery is cleared and the coordinator is flagged for
					// programming.
					if (GetExpandersCount() > 0) // So the system becomes not fully consistent
					{
						CurrentSystem.NeedDiscovery = true;
						_dataContext.UpdateSystem(CurrentSystem);
					}
					else // If there are no expanders and no child devices, the whole system is consistet
					{
						CurrentSystem.NeedDiscovery = false;
						_dataContext.UpdateSystem(CurrentSystem);
						if (coordinator != null) // Do we think it possible to have no coordinator at all ?
						{
							coordinator.Properties.NeedProgramming = true;
							_dataContext.UpdateNetworkDevice(coordinator, true);
						}
					}
				}
				else if (CurrentDevice.Identifier.IsChildDevice())
				{
					ChildDeviceViewModel childDevice = ((ChildDeviceViewModel)CurrentDevice);
					// The parent is resolved and the link state is captured before
					// DeleteChildDevice, while the child's properties are still in the data
					// context.
					NetworkDeviceViewModel directParent = null;
					if (childDevice.NetworkDeviceID.HasValue)
					{
						directParent = GetNetworkDevice(childDevice.NetworkDeviceID.Value);
					}

					Boolean wasAssociated = !childDevice.NeedLink;

					_dataContext.DeleteChildDevice(childDevice);

					if (directParent != null)
					{
						// A linked child flags its parent (and the coordinator when the parent is
						// an expander) for programming. An unlinked child flags only the
						// coordinator. A child without a parent flags nothing.
						if (wasAssociated)
							SetNetworkDevicesConsistency(directParent, true);
						else
							SetCoordinatorConsistency(true);
					}
				}

				// After removing either kind of device in a redundant system, the coordinator is
				// marked for redundancy alignment.
				if ((coordinator != null) && coordinator.HasRedundancyEnabled())
				{
					coordinator.Properties.NeedRedundancyAlignment = true;
					UpdateNetworkDevice(coordinator, false);
				}
			}
		}

		/// <summary>
		/// Enabled only for a device of the current system that is neither the coordinator nor
		/// placed on a floor; a device with a FloorID must be removed elsewhere.
		/// </summary>
		private bool _RemoveDevice_CanExecute()
		{
			if (CurrentDevice == null)
				return false;
			if (CurrentSystem == null)
				return false;
			if (CurrentDevice.System.SystemID != CurrentSystem.SystemID)
				return false;
			NetworkDeviceViewModel nd = CurrentDevice as NetworkDeviceViewModel;
			if (nd != null)
			{
				if (nd.Identifier.IsCoordinator())
					return false;
			}
			if (CurrentDevice.FloorID.HasValue)
				return false;

			return true;
		}

		private void _ToggleHierarchyDragMode()
		{
			// Flips the drag mode; the predicate below decides whether there is any hierarchy to
			// drag.
			IsHierarchyDragModeActive = !IsHierarchyDragModeActive;
		}

		/// <summary>
		/// Enabled only when at least one network device of the current system (not on a floor) has
		/// a child with the same NetworkDeviceID. Example: a coordinator with no assigned children
		/// gives false. Unassigned children have a null NetworkDeviceID and never match.
		/// </summary>
		private bool _ToggleHierarchyDragMode_CanExecute()
		{
			IEnumerable<DeviceViewModel> systemDevices = Devices.Where(d => (d.System.Equals(CurrentSystem)) && (!d.FloorID.HasValue));
			IEnumerable<NetworkDeviceViewModel> networkDevices = systemDevices.OfType<NetworkDeviceViewModel>();
			IEnumerable<ChildDeviceViewModel> childDevices = systemDevices.OfType<ChildDeviceViewModel>();
			foreach (var nd in networkDevices)
			{
				if (childDevices.Any(cd => (cd.NetworkDeviceID == nd.NetworkDeviceID)))
				{
					return true;
				}
			}
			return false;
		}

		private void _BuildSystem(GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices.CoordinatorViewModel coordinator)
		{
			Debug.Assert(coordinator != null);
			Debug.WriteLine("DeviceViewModel: BuildSystem()");

			RequestBuildSystem?.Invoke(this, coordinator);
		}

		/// <summary>
		/// Disabled while a two-step action is pending, for a coordinator of another system, or
		/// when its maintenance mode is inactive.
		/// </summary>
		private bool _BuildSystem_CanExecute(GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices.CoordinatorViewModel coordinator)
		{
			Debug.Assert(coordinator != null);
			if (AnyTwoStepActionsActive())
				return false;
			if (coordinator.System.SystemID != CurrentSystem.SystemID)
				return false;

			if (coordinator.IsMaintenanceModeInactive())
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Adds the two-step check on top of the base class rules for showing the network map.
		/// </summary>
		protected override bool _ShowNetworkMap_CanExecute(NetworkDeviceViewModel networkDevice)
		{
			if (!base._ShowNetworkMap_CanExecute(networkDevice))
				return false;

			// Interaction with the device is not allowed when another command is currently under execution
			if (AnyTwoStepActionsActive())
				return false;

			return true;
		}

		/// <summary>
		/// Renumbers every device of the coordinator's system, starting from the coordinator's own
		/// current virtual address.
		/// </summary>
		private void _ReassignVirtualAddresses(GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices.CoordinatorViewModel coordinator)
		{
			Debug.Assert(coordinator != null);
			Debug.WriteLine("DesignViewModel: ReassignVirtualAddresses()");

			_MoveAllVirtualAddresses(coordinator, coordinator.VirtualAddress);
		}

		/// <summary>
		/// Beyond the usual pending-action and same-system checks, the coordinator's identifier
		/// decides whether loop addresses can be reassigned.
		/// </summary>
		private bool _ReassignVirtualAddresses_CanExecute(GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices.CoordinatorViewModel coordinator)
		{
			Debug.Assert(coordinator != null);
			if (AnyTwoStepActionsActive())
				return false;
			if (coordinator.System.SystemID != CurrentSystem.SystemID)
				return false;
			return coordinator.Identifier.CanReassignLoopAddress();
		}

		public void _ImportFCPSettings()
		{
			Debug.WriteLine("DesignViewModel: _ImportFCPSettings()");

			RequestImportFCPSettings?.Invoke(this, EventArgs.Empty);
		}

		private bool _ImportFCPSettings_CanExecute()
		{
			// Interaction with the device is not allowed when another command is currently under execution
			if (AnyTwoStepActionsActive())
				return false;

			return true;
		}

		private void _GenerateReport()
		{
			Debug.WriteLine("DesignViewModel: _GenerateReport()");

			RequestGenerateReport?.Invoke(this, EventArgs.Empty);
		}

		private bool _GenerateReport_CanExecute()
		{
			return true;
		}

		#endregion

		#region Commands (ChildDevice)

		public RelayCommand<ChildDeviceViewModel> StartChildDeviceAssignment { get; private set; }

		public RelayCommand<NetworkDeviceViewModel> EndChildDeviceAssignment { get; private set; }

		public RelayCommand CancelChildDeviceAssignment { get; private set; }

		public RelayCommand<ChildDeviceViewModel> UnassignChildDevice { get; private set; }

		public RelayCommand StartSelectedChildDevicesAssignment { get; private set; }

		public RelayCommand<NetworkDeviceViewModel> EndSelectedChildDevicesAssignment { get; private set; }

		public RelayCommand CancelSelectedChildDevicesAssignment { get; private set; }

		public RelayCommand UnassignSelectedChildDevices { get; private set; }

		/// <summary>
		/// First step of a single child assignment. The device is only remembered here; the data
		/// changes when EndChildDeviceAssignment runs on a target network device, or not at all if
		/// the action is cancelled.
		/// </summary>
		private void _StartChildDeviceAssignment(ChildDeviceViewModel device)
		{
			Debug.WriteLine("DeviceViewModel: _StartChildDeviceAssignment(ChildDeviceViewModel)");
			Debug.Assert(device != null);

			ChildDeviceToAssign = device;
		}

		/// <summary>
		/// Enabled only for a child of the current system that has no ExpanderNumber yet, while no
		/// other two-step action is pending.
		/// </summary>
		private bool _StartChildDeviceAssignment_CanExecute(ChildDeviceViewModel device)
		{
			Debug.Assert(device != null);
			if (CurrentSystem == null)
				return false;
			if (device.System.SystemID != CurrentSystem.SystemID)
				return false;

			// Interaction with the device is not allowed when another command is currently under execution
			if (AnyTwoStepActionsActive())
				return false;

			if (device.ExpanderNumber.HasValue)
				return false; // only devices not already assigned can be unlinked

			return true;
		}

		/// <summary>
		/// Second step: attaches the remembered child to the chosen network device, gives it the
		/// first free device number and a link index, saves it, and flags the coordinator for
		/// programming. Clearing ChildDeviceToAssign at the end finishes the two-step action.
		/// </summary>
		private void _EndChildDeviceAssignment(NetworkDeviceViewModel networkDevice)
		{
			Debug.WriteLine("DeviceViewModel: _EndChildDeviceAssignment(NetworkDeviceViewModel)");
			Debug.Assert(networkDevice != null);

			// Counts the children of the same system whose address expander number equals the
			// target's. The predicate has already refused targets without an ExpanderNumber, so
			// the -1 fallback is never compared here.
			Int32 childDevicesAssigned = Devices.Count(d =>
			{
				if (d is ChildDeviceViewModel cd)
				{
					if ((cd.System.SystemID == networkDevice.System.SystemID) && (cd.Address.ExpanderNumber == (networkDevice.ExpanderNumber ?? -1)))
						return true;
				}
				return false;
			});

			if (childDevicesAssigned >= 32)
			{
				String message = String.Empty;

				if (networkDevice.Identifier.IsCoordinator())
				{
					message = GettextHelper.Catalog.GetString("The operation could not be completed. The limit of devices that can be associated with the coordinator has been reached.");
				}
				else
				{
					message = GettextHelper.Catalog.GetString("The operation could not be completed. The limit of devices that can be associated with the expander has been reached.");
				}
			}



			// Taken from the data context for this network device before the child's own
			// properties are changed.
			Byte childDeviceNumber = _dataContext.GetFirstAvailableChildDeviceNumber(networkDevice);

			ChildDeviceToAssign.Properties.NetworkDeviceID = networkDevice.NetworkDeviceID;
			ChildDeviceToAssign.Properties.ExpanderNumber = networkDevice.ExpanderNumber;
			ChildDeviceToAssign.Properties.DeviceNumber = childDeviceNumber;
			// The link index is computed for the child after its parent, expander and device
			// number have been set on it.
			ChildDeviceToAssign.Properties.LinkIndex = _dataContext.GetLastChildDeviceLinkIndex(ChildDeviceToAssign);

			// Passing true notifies the collections, so lists bound to the child devices pick up
			// the new assignment.
			_dataContext.UpdateChildDevice(ChildDeviceToAssign, true);

			SetCoordinatorConsistency(true);

			// The coordinator is looked up from the target's system rather than the current one;
			// the predicate has already required them to be the same.
			CoordinatorViewModel coordinator = GetCoordinator(networkDevice.System);

			if ((coordinator != null) && coordinator.HasRedundancyEnabled())
			{
				coordinator.Properties.NeedRedundancyAlignment = true;
				UpdateNetworkDevice(coordinator, false);
			}

			ChildDeviceToAssign = null;
		}

		/// <summary>
		/// Needs a pending child, no pending link denial, and a target in the same system as the
		/// child that has an ExpanderNumber and fewer than 32 children. Example: 31 children leaves
		/// the command enabled; 32 disables it.
		/// </summary>
		private bool _EndChildDeviceAssignment_CanExecute(NetworkDeviceViewModel networkDevice)
		{
			Debug.Assert(networkDevice != null);
			if (CurrentSystem == null)
				return false;
			if (networkDevice.System.SystemID != CurrentSystem.SystemID)
				return false;
			if (ChildDeviceToAssign == null)
				return false;
			if (!networkDevice.ExpanderNumber.HasValue)
				return false; // only devices already assigned can be linked
			if (NetworkDeviceToDenyLink != null)
				return false;
			if (networkDevice.System.SystemID != ChildDeviceToAssign.System.SystemID)
				return false;

			Int32 childDevicesAssigned = Devices.Count(d =>
			{
				if (d is ChildDeviceViewModel cd)
				{
					if ((cd.System.SystemID == networkDevice.System.SystemID) && (cd.Address.ExpanderNumber == (networkDevice.ExpanderNumber ?? -1)))
						return true;
				}
				return false;
			});

			if (childDevicesAssigned >= 32)
				return false; // Interaction not allowed if max child devices number is reached
			return true;
		}

		/// <summary>
		/// Clears the pending assignment only after the user answers yes; the silent
		/// _CancelChildDeviceAssignment is used by the mode resets.
		/// </summary>
		private void _AskCancelChildDeviceAssignment()
		{
			Debug.WriteLine("DeviceViewModel: _AskCancelChildDeviceAssignment()");

			String message = GettextHelper.Catalog.GetString("Are you sure you want to cancel the current child device assignment?");
			Boolean outcome = _dialogService.AskQuestion(message, string.Empty, DialogButtons.YesNo, DialogImage.Question);
			if (outcome)
			{
				_CancelChildDeviceAssignment();
			}
		}

		private void _CancelChildDeviceAssignment()
		{
			ChildDeviceToAssign = null;
		}

		/// <summary>
		/// The null-conditional is redundant after the explicit null check but harmless; the
		/// command is offered only for a pending child of the current system.
		/// </summary>
		private bool _AskCancelChildDeviceAssignment_CanExecute()
		{
			if (CurrentSystem == null) return false;
			if (ChildDeviceToAssign == null) return false;
			if (ChildDeviceToAssign?.System.SystemID != CurrentSystem.SystemID) return false;
			return true;
		}

		/// <summary>
		/// Unassigns one child after the same two dialogs used for removal. The old parent (and the
		/// coordinator when the parent is an expander) is flagged for programming before Unassign,
		/// so the lookup uses the assignment as it stood.
		/// </summary>
		private void _UnassignChildDevice(ChildDeviceViewModel device)
		{
			Debug.Assert(device != null);
			Debug.WriteLine("DeviceViewModel: _UnassignChildDevice(ChildDeviceViewModel)");

			Boolean outcome = true;

			if (!device.NeedLink)
			{
				String message = GettextHelper.Catalog.GetString("To not compromise the system integrity, before unassign the current device from the system it is needed to power off the device removing its batteries. " +
					"Please press OK when done or Cancel if you want to abort operation.");
				outcome = _dialogService.AskQuestion(message, string.Empty, DialogButtons.OKCancel, DialogImage.Warning);
			}

			if (outcome)
			{
				String message = GettextHelper.Catalog.GetString("Are you sure you want to unassign the current child device?");
				outcome = _dialogService.AskQuestion(message, string.Empty, DialogButtons.YesNo, DialogImage.Question);
			}

			if (outcome)
			{
				if (device.NetworkDeviceID.HasValue)
				{
					NetworkDeviceViewModel oldDirectParent = GetNetworkDevice(device.NetworkDeviceID.Value);
					SetNetworkDevicesConsistency(oldDirectParent, true);
				}

				device.Unassign();

				_dataContext.UpdateChildDevice(device, true);

				// The coordinator of the child's own system receives the redundancy alignment flag
				// when redundancy is enabled.
				CoordinatorViewModel coordinator = GetCoordinator(device.System);

				if ((coordinator != null) && coordinator.HasRedundancyEnabled())
				{
					coordinator.Properties.NeedRedundancyAlignment = true;
					UpdateNetworkDevice(coordinator, false);
				}
			}
		}

		/// <summary>
		/// Offered only for children that have an ExpanderNumber, which means they are assigned
		/// somewhere.
		/// </summary>
		private bool _UnassignChildDevice_CanExecute(ChildDeviceViewModel device)
		{
			Debug.Assert(device != null);
			if (CurrentSystem == null)
				return false;
			if (device.System.SystemID != CurrentSystem.SystemID)
				return false;

			// Interaction with the device is not allowed when another command is currently under execution
			if (AnyTwoStepActionsActive())
				return false;

			if (!device.ExpanderNumber.HasValue)
				return false;

			return true;
		}

		/// <summary>
		/// First step of the multi-device assignment; the selected children are read only when
		/// EndSelectedChildDevicesAssignment runs.
		/// </summary>
		private void _StartSelectedChildDevicesAssignment()
		{
			Debug.WriteLine("DeviceViewModel: _StartSelectedChildDevicesAssignment()");

			IsMultipleDevicesActionActive = true;
		}

		/// <summary>
		/// Needs at least one child device among the selected devices; selected network devices are
		/// ignored by this action.
		/// </summary>
		private bool _StartSelectedChildDevicesAssignment_CanExecute()
		{
			if (CurrentSystem == null)
				return false;
			// Interaction with the device is not allowed when another command is currently under execution
			if (AnyTwoStepActionsActive())
				return false;
			if (!SelectedDevices.Any(d => d.Identifier.IsChildDevice()))
				return false;

			return true;
		}

		/// <summary>
		/// Moves every selected child to the target network device. Children on another expander
		/// are detached first, unassigned ones are attached directly, and those already on the
		/// target are left untouched. The move is refused as a whole when the target would end up
		/// with more than 32 children.
		/// </summary>
		private void _EndSelectedChildDevicesAssignment(NetworkDeviceViewModel networkDevice)
		{
			Debug.WriteLine("DeviceViewModel: _EndSelectedChildDevicesAssignment(NetworkDeviceViewModel)");
			Debug.Assert(networkDevice != null);

			IEnumerable<ChildDeviceViewModel> childDevices = SelectedDevices.OfType<ChildDeviceViewModel>();
			// Selected children that are assigned to a different expander; children already on the
			// target's expander are in neither list, so they are not counted twice.
			List<ChildDeviceViewModel> assignedChildDevices = childDevices.Where(d => ((d.ExpanderNumber != networkDevice.ExpanderNumber) && (d.ExpanderNumber != null))).ToList();
			Int32 childDevicesAlreadyAssigned = Devices.Count(d =>
			{
				if (d is ChildDeviceViewModel cd)
				{
					if ((cd.System.SystemID == networkDevice.System.SystemID) && (cd.Address.ExpanderNumber == (networkDevice.ExpanderNumber ?? -1)))
						return true;
				}
				return false;
			});

			List<ChildDeviceViewModel> unassignedChildDevices = childDevices.Where(d => d.ExpanderNumber == null).ToList();

			// Example: a target with 28 children, plus 3 unassigned and 2 from other expanders,
			// totals 33 and is refused. With 30 existing children and 2 moving, the total of 32 is
			// accepted.
			Int32 totalChildDevicesConsistent = childDevicesAlreadyAssigned + unassignedChildDevices.Count + assignedChildDevices.Count;

			if (totalChildDevicesConsistent > 32)  // Interaction not allowed if max child devices number is reached
			{
				String message = String.Empty;

				if (networkDevice.Identifier.IsCoordinator())
				{
					message = GettextHelper.Catalog.GetString("The operation could not be completed. The limit of devices that can be associated with the coordinator has been reached.");
				}
				else
				{
					message = GettextHelper.Catalog.GetString("The operation could not be completed. The limit of devices that can be associated with the expander has been reached.");
				}
				// On this path IsMultipleDevicesActionActive stays true, so the user can pick
				// another target or cancel.
				_dialogService.ShowError(message, String.Empty);
			}
			else
			{
				// Detached children are only changed in memory here; the loop below assigns them
				// and saves them.
				foreach (ChildDeviceViewModel childDevice in assignedChildDevices)
				{
					if (childDevice.NetworkDeviceID.HasValue)
					{
						NetworkDeviceViewModel oldDirectParent = GetNetworkDevice(childDevice.NetworkDeviceID.Value);
						SetNetworkDevicesConsistency(oldDirectParent, true);
					}

					childDevice.Unassign();
				}
				unassignedChildDevices.AddRange(assignedChildDevices);

				foreach (ChildDeviceViewModel childDevice in unassignedChildDevices)
				{
					// Requested per child after the previous child's UpdateChildDevice, so each
					// lookup runs against the data context as just updated.
					Byte childDeviceNumber = _dataContext.GetFirstAvailableChildDeviceNumber(networkDevice);

					childDevice.Properties.NetworkDeviceID = networkDevice.NetworkDeviceID;
					childDevice.Properties.ExpanderNumber = networkDevice.ExpanderNumber;
					childDevice.Properties.DeviceNumber = childDeviceNumber;
					childDevice.Properties.LinkIndex = _dataContext.GetLastChildDeviceLinkIndex(childDevice);

					_dataContext.UpdateChildDevice(childDevice, true);
				}

				SetCoordinatorConsistency(true);

				// The selection is cleared only after both loops, because childDevices is a lazy
				// filter over SelectedDevices and would be empty if cleared earlier.
				RemoveAllDevicesFromMultipleSelection();
				IsMultipleDevicesActionActive = false;
			}
		}

		/// <summary>
		/// Needs the multi-assignment to be active, a selected child, a target with an
		/// ExpanderNumber in the current system, and no single assignment or link denial pending.
		/// </summary>
		private bool _EndSelectedChildDevicesAssignment_CanExecute(NetworkDeviceViewModel networkDevice)
		{
			Debug.Assert(networkDevice != null);
			if (CurrentSystem == null)
				return false;
			if (networkDevice.System.SystemID != CurrentSystem.SystemID)
				return false;
			if (!IsMultipleDevicesActionActive)
				return false;
			if (!SelectedDevices.Any(d => d.Identifier.IsChildDevice()))
				return false;
			if (!networkDevice.ExpanderNumber.HasValue)
				return false; // only devices already assigned can be linked
			if (ChildDeviceToAssign != null)
				return false;
			if (NetworkDeviceToDenyLink != null)
				return false;

			return true;
		}

		private void _AskCancelSelectedChildDevicesAssignment()
		{
			Debug.WriteLine("DeviceViewModel: _AskCancelSelectedChildDevicesAssignment()");

			String message = GettextHelper.Catalog.GetString("Are you sure you want to cancel the selected child devices assignment?");
			Boolean outcome = _dialogService.AskQuestion(message, string.Empty, DialogButtons.YesNo, DialogImage.Question);
			if (outcome)
			{
				_CancelSelectedChildDevicesAssignment();
			}
		}

		/// <summary>
		/// Ends the multi-assignment without touching the selection; the selection is cleared
		/// separately by the callers that need it.
		/// </summary>
		private void _CancelSelectedChildDevicesAssignment()
		{
			IsMultipleDevicesActionActive = false;
		}

		private bool _AskCancelSelectedChildDevicesAssignment_CanExecute()
		{
			if (CurrentSystem == null)
				return false;
			if (!IsMultipleDevicesActionActive)
				return false;

			return true;
		}

		/// <summary>
		/// Unassigns every selected child after an optional power-off warning and a yes/no
		/// confirmation. Each child's old parent, and the coordinator when that parent is an
		/// expander, is flagged for programming, and the selection is emptied at the end.
		/// </summary>
		private void _UnassignSelectedChildDevices()
		{
			Debug.WriteLine("DeviceViewModel: _UnassignSelectedChildDevices()");

			IEnumerable<ChildDeviceViewModel> childDevices = SelectedDevices.OfType<ChildDeviceViewModel>();
			Boolean outcome = true;
			// True when any selected child is linked; one linked child is enough to show the
			// battery warning for the whole group.
			Boolean needwake = childDevices.Any(d => !d.NeedLink);

			if (needwake)
			{
				String message = GettextHelper.Catalog.GetString("To not compromise the system integrity, before unassign the selected devices from the system it is needed to power off the device removing its batteries. " +
					"Please press OK when done or Cancel if you want to abort operation.");
				outcome = _dialogService.AskQuestion(message, string.Empty, DialogButtons.OKCancel, DialogImage.Warning);
			}

			if (outcome)
			{
				String message = GettextHelper.Catalog.GetString("Are you sure you want to unassign the selected child devices?");
				outcome = _dialogService.AskQuestion(message, string.Empty, DialogButtons.YesNo, DialogImage.Question);
			}

			if (outcome)
			{
				foreach (ChildDeviceViewModel childDevice in childDevices)
				{
					NetworkDeviceViewModel oldDirectParent = null;
					// Children without a NetworkDeviceID skip the parent flagging but are still
					// unassigned and saved.
					if (childDevice.NetworkDeviceID.HasValue)
						oldDirectParent = GetNetworkDevice(childDevice.NetworkDeviceID.Value);
					if (oldDirectParent != null)
					{
						SetNetworkDevicesConsistency(oldDirectParent, true);
					}
					childDevice.Unassign();

					_dataContext.UpdateChildDevice(childDevice, true);
				}

				// Cleared after the loop because childDevices enumerates SelectedDevices lazily.
				RemoveAllDevicesFromMultipleSelection();
			}
		}

		private bool _UnassignSelectedChildDevices_CanExecute()
		{
			if (CurrentSystem == null)
				return false;
			// Interaction with the device is not allowed when another command is currently under execution
			if (AnyTwoStepActionsActive())
				return false;
			if (!SelectedDevices.Any(d => d.Identifier.IsChildDevice()))
				return false;

			return true;
		}

		#endregion

		#region Commands (NetworkDeviceLink)

		public RelayCommand<NetworkDeviceViewModel> StartNetworkDeviceLinkDenial { get; private set; }

		public RelayCommand<NetworkDeviceViewModel> EndNetworkDeviceLinkDenial { get; private set; }

		public RelayCommand CancelNetworkDeviceLinkDenial { get; private set; }

		/// <summary>
		/// First step of a link denial; the chosen device becomes the source of the denied link.
		/// </summary>
		private void _StartNetworkDeviceLinkDenial(NetworkDeviceViewModel device)
		{
			Debug.WriteLine("DeviceViewModel: _StartNetworkDeviceLinkDenial(NetworkDeviceViewModel)");
			Debug.Assert(device != null);

			NetworkDeviceToDenyLink = device;
		}

		/// <summary>
		/// Offered for any network device of the current system while no other two-step action is
		/// pending.
		/// </summary>
		private bool _StartNetworkDeviceLinkDenial_CanExecute(NetworkDeviceViewModel device)
		{
			if (CurrentSystem == null)
				return false;
			if (device.System.SystemID != CurrentSystem.SystemID)
				return false;

			// Interaction with the device is not allowed when another command is currently under execution
			if (AnyTwoStepActionsActive())
				return false;

			return true;
		}

		/// <summary>
		/// Records a denied link from the remembered source to this target in the current system,
		/// then clears the source to finish the action.
		/// </summary>
		private void _EndNetworkDeviceLinkDenial(NetworkDeviceViewModel device)
		{
			Debug.WriteLine("DeviceViewModel: _EndNetworkDeviceLinkDenial(NetworkDeviceViewModel)");
			Debug.Assert(device != null);

			_dataContext.CreateNetworkDeviceDeniedLink(CurrentSystem, NetworkDeviceToDenyLink, device);

			NetworkDeviceToDenyLink = null;
		}

		/// <summary>
		/// Refuses a target that has the source's ExpanderNumber, belongs to another system, or
		/// already has a denial with the same source and target. Only that direction is checked: if
		/// A to B is denied, B to A is still offered.
		/// </summary>
		private bool _EndNetworkDeviceLinkDenial_CanExecute(NetworkDeviceViewModel device)
		{
			if (CurrentSystem == null)
				return false;
			if (device.System.SystemID != CurrentSystem.SystemID)
				return false;

			if (ChildDeviceToAssign != null)
				return false;
			if (NetworkDeviceToDenyLink == null)
				return false;

			if (device.ExpanderNumber == NetworkDeviceToDenyLink.ExpanderNumber)
				return false; // Interaction not allowed for the same device
			if (device.System.SystemID != NetworkDeviceToDenyLink.System.SystemID)
				return false;

			// The temporary link is never stored; building it gives source and target IDs in the
			// same form as the stored links, so the comparison below matches them.
			NetworkDeviceLinkViewModel dummyLink = new NetworkDeviceLinkViewModel(device.System, NetworkDeviceToDenyLink, device, false);

			Int32 alreadyDeniedLinks = DeniedNetworkLinks.Count(l => ((l.SourceNetworkDeviceID == dummyLink.SourceNetworkDeviceID) &&
																	   (l.TargetNetworkDeviceID == dummyLink.TargetNetworkDeviceID)));

			if (alreadyDeniedLinks > 0)
				return false; // Interaction not allowed for already denied links

			return true;
		}

		private void _AskCancelNetworkDeviceLinkDenial()
		{
			Debug.WriteLine("DeviceViewModel: _AskCancelNetworkDeviceLinkDenial(NetworkDeviceViewModel)");

			String message = GettextHelper.Catalog.GetString("Are you sure yoy want to cancel the current network devices link denial?");
			Boolean outcome = _dialogService.AskQuestion(message, string.Empty, DialogButtons.YesNo, DialogImage.Question);
			if (outcome)
			{
				_CancelNetworkDeviceLinkDenial();
			}
		}

		/// <summary>
		/// Silent variant used by the mode setter and the system-change reset.
		/// </summary>
		private void _CancelNetworkDeviceLinkDenial()
		{
			NetworkDeviceToDenyLink = null;
		}

		private bool _AskCancelNetworkDeviceLinkDenial_CanExecute()
		{
			if (CurrentSystem == null) return false;
			if (NetworkDeviceToDenyLink == null) return false;
			if (NetworkDeviceToDenyLink.System.SystemID != CurrentSystem.SystemID) return false;
			return true;
		}

		#endregion

		#region Commands (Device)

		public RelayCommand<DeviceViewModel> EditDeviceProperties { get; private set; }

		public RelayCommand<NetworkDeviceViewModel> ProgramNetworkDevice_Local { get; private set; }

		public RelayCommand<NetworkDeviceViewModel> ProgramNetworkDevice_Remote { get; private set; }

		public RelayCommand<ChildDeviceViewModel> ProgramChildDevice { get; private set; }

		public RelayCommand<NetworkDeviceViewModel> SynchronizeRedundantSlave { get; private set; }

		public RelayCommand<DeviceViewModel> ReplaceDevice { get; private set; }

		private void _EditDeviceProperties(DeviceViewModel device)
		{
			Debug.Assert(device != null);
			Debug.WriteLine("DeviceViewModel: _EditDeviceProperties(DeviceViewModel)");

			RequestEditDeviceProperties?.Invoke(this, device);
		}

		/// <summary>
		/// Offered for any device of the current system as long as no two-step action is pending.
		/// </summary>
		private bool _EditDeviceProperties_CanExecute(DeviceViewModel device)
		{
			Debug.Assert(device != null);
			if (CurrentSystem == null)
				return false;
			if (device.System.SystemID != CurrentSystem.SystemID)
				return false;

			// Interaction with the device is not allowed when another command is currently under execution
			return !AnyTwoStepActionsActive();
		}

		private void _ProgramNetworkDevice_Local(NetworkDeviceViewModel device)
		{
			Debug.Assert(device != null);
			Debug.WriteLine("DeviceViewModel: _ProgramNetworkDevice_Local(NetworkDeviceViewModel)");

			RequestProgramNetworkDevice_Local?.Invoke(this, device);
		}

		private void _ProgramNetworkDevice_Remote(NetworkDeviceViewModel device)
		{
			Debug.Assert(device != null);
			Debug.WriteLine("DeviceViewModel: _ProgramNetworkDevice_Remote(NetworkDeviceViewModel)");

			RequestProgramNetworkDevice_Remote?.Invoke(this, device);
		}

		private void _ProgramChildDevice(ChildDeviceViewModel device)
		{
			Debug.Assert(device != null);
			Debug.WriteLine("DeviceViewModel: _ProgramChildDevice(ChildDeviceViewModel)");

			RequestProgramChildDevice?.Invoke(this, device);
		}

		private void _SynchronizeRedundantSlave(NetworkDeviceViewModel device)
		{
			Debug.Assert(device != null);
			Debug.WriteLine("DeviceViewModel: _SynchronizeRedundantSlave(NetworkDeviceViewModel)");

			RequestSynchronizeRedundantSlave?.Invoke(this, device);
		}

		/// <summary>
		/// Local programming needs a non-empty address whose expander number is 1 and an active
		/// maintenance mode on the device's coordinator. Example: a device whose address has
		/// expander number 2 leaves the command disabled.
		/// </summary>
		private bool _ProgramDevice_Local_CanExecute(DeviceViewModel device)
		{
			Debug.Assert(device != null);
			if (CurrentSystem == null)
				return false;
			if (device.System.SystemID != CurrentSystem.SystemID)
				return false;

			// Interaction with the device is not allowed when another command is currently under execution
			if (AnyTwoStepActionsActive())
				return false;

			if (device.Address.IsEmpty)
				return false;
			if (device.Address.ExpanderNumber != 1)
				return false;  // It is possible to program the content of the device in the main loop only

			CoordinatorViewModel coordinator = GetCoordinator(device.System);

			if (coordinator.IsMaintenanceModeInactive())
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Remote programming excludes the coordinator itself and needs a coordinator that is
		/// consistent or only waiting for redundancy alignment, with maintenance mode not inactive.
		/// </summary>
		private bool _ProgramDevice_Remote_CanExecute(DeviceViewModel device)
		{
			Debug.Assert(device != null);
			if (CurrentSystem == null)
				return false;
			if (device.System.SystemID != CurrentSystem.SystemID)
				return false;

			// Interaction with the device is not allowed when another command is currently under execution
			if (AnyTwoStepActionsActive())
				return false;

			if (device.Address.IsEmpty)
				return false;
			if (device.Identifier.IsCoordinator())
				return false;  // Remote programming is not allowed on the coordinator

			CoordinatorViewModel coordinator = GetCoordinator(device.System);
			// Remote programming is allowed only on consistent/redundancy aligned network devices
			if (coordinator == null)
				return false;
			if (!coordinator.Consistency.IsConsistentOrToBeRedundancyAligned())
				return false;

			if (coordinator.IsMaintenanceModeInactive())
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// The result is the remote programming rule, with further requirements: the child must
		/// have a parent that is consistent or waiting for alignment. When the remote rule passes,
		/// the child must also be in the NeedProgramming state. The maintenance check runs after
		/// the parent check, so a child without a parent returns false before any coordinator
		/// lookup.
		/// </summary>
		private bool _ProgramChildDevice_CanExecute(ChildDeviceViewModel device)
		{
			Debug.Assert(device != null);
			var coordConsistent = _ProgramDevice_Remote_CanExecute(device);

			// Remote programming is allowed only on consistent/redundancy aligned network devices
			if (device.NetworkDeviceID.HasValue == false)
				return false;
			NetworkDeviceViewModel networkDevice = GetNetworkDevice(device.NetworkDeviceID.Value);
			if (!networkDevice.Consistency.IsConsistentOrToBeRedundancyAligned())
				return false;

			if (coordConsistent)
			{
				if (device.Consistency != DeviceConsistency.NeedProgramming)
					return false;
			}

			CoordinatorViewModel coordinator = GetCoordinator(device.System);

			if (coordinator.IsMaintenanceModeInactive())
			{
				return false;
			}

			return coordConsistent;
		}

		/// <summary>
		/// Needs the local programming rule to pass and redundancy to be enabled on the device. The
		/// variable allOthersAreConsistent is true when at least one device of the system is
		/// neither consistent or waiting for alignment nor waiting for association, and that case
		/// blocks synchronization.
		/// </summary>
		private bool _SynchronizeRedundantSlave_CanExecute(NetworkDeviceViewModel device)
		{
			Debug.Assert(device != null);
			var coordConsistent = _ProgramDevice_Local_CanExecute(device);

			if (!coordConsistent)
				return false;
			if (!device.HasRedundancyEnabled())
				return false;

			var allOthersAreConsistent = GetDevices(device.System).Any(d => ((d.Consistency.IsConsistentOrToBeRedundancyAligned() == false) && (d.Consistency.IsToBeAssociated() == false)));
			if (allOthersAreConsistent == true)
			{
				// Synchronization is not allowed while other devices are still inconsistent
				return false;
			}

			return true;
		}

		private void _ReplaceDevice(DeviceViewModel device)
		{
			Debug.Assert(device != null);
			Debug.WriteLine("DeviceViewModel: _ReplaceDevice(DeviceViewModel)");

			RequestReplaceDevice?.Invoke(this, device);
		}

		/// <summary>
		/// Needs a non-empty address and a known UniqueID; the application switches can turn off
		/// replacement for network devices or for child devices separately.
		/// </summary>
		private bool _ReplaceDevice_CanExecute(DeviceViewModel device)
		{
			Debug.Assert(device != null);
			App application = (App)Application.Current;
			if (CurrentSystem == null)
				return false;
			if (device.System.SystemID != CurrentSystem.SystemID)
				return false;

			// Interaction with the device is not allowed when another command is currently under execution
			if (AnyTwoStepActionsActive())
				return false;

			if (device.Address.IsEmpty)
				return false;
			if (!device.HasUniqueID)
				return false; // If we do not know the UID we can't read the device via CANBUS
			if (application.DisableReplaceNetworkDevices && device.Identifier.IsNetworkDevice())
				return false;
			if (application.DisableReplaceChildDevices && device.Identifier.IsChildDevice())
				return false;

			return true;
		}

		#endregion

		#region Commands (System)

		public RelayCommand<GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices.CoordinatorViewModel> EnterMaintenanceMode { get; private set; }

		public RelayCommand<GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices.CoordinatorViewModel> LeaveMaintenanceMode { get; private set; }
		/// <summary>
		/// For coordinators that are not BridgeMCU the handler does nothing even though the command
		/// is enabled.
		/// </summary>
		private void _EnterMaintenanceMode(GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices.CoordinatorViewModel coordinator)
		{
			Debug.Assert(coordinator != null);
			Debug.WriteLine("DesignViewModel: EnterConfigurationMode()");

			if (coordinator.Identifier.IsCoordinator_BridgeMCU())
			{
				RequestTryEnterMaintenanceMode?.Invoke(this, coordinator);
			}
		}

		/// <summary>
		/// Offered only while the coordinator's maintenance mode is inactive; the leave command is
		/// its mirror.
		/// </summary>
		private bool _EnterMaintenanceMode_CanExecute(GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices.CoordinatorViewModel coordinator)
		{
			Debug.Assert(coordinator != null);
			if (CurrentSystem == null)
				return false;
			if (coordinator.System.SystemID != CurrentSystem.SystemID)
				return false;

			if (AnyTwoStepActionsActive())
				return false;

			return coordinator.IsMaintenanceModeInactive();
		}

		/// <summary>
		/// For BridgeMCU coordinators the system is validated first. Any flag set in the result
		/// shows its text through the helper instead of raising the event. Example: a system that
		/// still needs discovery carries NoDiscovery and the error dialog appears.
		/// </summary>
		private void _LeaveMaintenanceMode(GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices.CoordinatorViewModel coordinator)
		{
			Debug.Assert(coordinator != null);
			Debug.WriteLine("DesignViewModel: LeaveConfigurationMode()");

			if (coordinator.Identifier.IsCoordinator_BridgeMCU())
			{
				// Before leaving configuration mode, we check if all virtual addresses are properly assigned
				SystemValidationResult_Evmeria systemValidation = ValidateCurrentSystem_Evmeria();
				if (systemValidation == SystemValidationResult_Evmeria.Succeeded)
				{
					RequestTryLeaveConfigurationMode?.Invoke(this, coordinator);
				}
				else
				{
					String message = SystemValidationResultHelper_Evmeria.ToUserString(systemValidation);
					_dialogService.ShowError(message, "");
				}
			}
		}

		private bool _LeaveMaintenanceMode_CanExecute(GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices.CoordinatorViewModel coordinator)
		{
			Debug.Assert(coordinator != null);
			if (CurrentSystem == null)
				return false;
			if (coordinator.System.SystemID != CurrentSystem.SystemID)
				return false;

			if (AnyTwoStepActionsActive())
				return false;

			return coordinator.IsMaintenanceModeActive();
		}

		#endregion

		#region Commands (NetworkDevice)

		public RelayCommand<NetworkDeviceViewModel> ReadNetworkDevice { get; private set; }

		/// <summary>
		/// The coordinator gets a different confirmation because reading it overwrites the whole
		/// system; the event is raised only after the user answers yes.
		/// </summary>
		private void _ReadNetworkDevice(NetworkDeviceViewModel device)
		{
			Debug.Assert(device != null);
			Debug.WriteLine("DeviceViewModel: _ReadNetworkDevice(NetworkDeviceViewModel)");

			Boolean outcome;
			String message;
			if (device.Identifier.IsCoordinator())
			{
				message = GettextHelper.Catalog.GetString("Are you sure you want to read and overwrite the current system?");
				outcome = _dialogService.AskQuestion(message, string.Empty, DialogButtons.YesNo, DialogImage.Question);
			}
			else
			{
				message = GettextHelper.Catalog.GetString("Are you sure you want to read and overwrite the current network device?");
				outcome = _dialogService.AskQuestion(message, string.Empty, DialogButtons.YesNo, DialogImage.Question);
			}

			if (outcome)
			{
				RequestReadNetworkDevice?.Invoke(this, device);
			}
		}

		/// <summary>
		/// Apart from the usual checks, reading needs a known UniqueID.
		/// </summary>
		private bool _ReadNetworkDevice_CanExecute(NetworkDeviceViewModel device)
		{
			Debug.Assert(device != null);
			if (CurrentSystem == null)
				return false;
			if (device.System.SystemID != CurrentSystem.SystemID)
				return false;

			// Interaction with the device is not allowed when another command is currently under execution
			if (AnyTwoStepActionsActive())
				return false;

			// If we do not know the unique id we can't read the device via CANBUS
			return device.HasUniqueID;
		}

		#endregion

		#region Commands (ChildDevice)

		public RelayCommand<ChildDeviceViewModel> LinkChildDevice_Normal { get; private set; }

		public RelayCommand<ChildDeviceViewModel> LinkChildDevice_WakeUp { get; private set; }

		private void _LinkChildDevice_Normal(ChildDeviceViewModel device)
		{
			Debug.Assert(device != null);
			Debug.WriteLine("DeviceViewModel: _LinkChildDevice_Normal(ChildDeviceViewModel)");

			RequestLinkChildDevice_Normal?.Invoke(this, device);
		}

		/// <summary>
		/// Linking needs a non-empty address, a parent that is consistent or waiting for alignment,
		/// and (when the parent is an expander) a coordinator in the same state. The child must
		/// still need a link, and maintenance mode must not be inactive.
		/// </summary>
		private bool _LinkChildDevice_Normal_CanExecute(ChildDeviceViewModel device)
		{
			Debug.Assert(device != null);
			if (CurrentSystem == null)
				return false;
			if (device.System.SystemID != CurrentSystem.SystemID)
				return false;

			// Interaction with the device is not allowed when another command is currently under execution
			if (AnyTwoStepActionsActive())
				return false;

			if (device.Address.IsEmpty)
				return false;

			NetworkDeviceViewModel directParent = null;
			if (device.NetworkDeviceID.HasValue)
				directParent = GetNetworkDevice(device.NetworkDeviceID.Value);

			// Always assigned before use: the branch that leaves it unset returns early, which
			// satisfies C#'s definite assignment rule.
			CoordinatorViewModel coordinator;
			if ((directParent == null) || (! directParent.Consistency.IsConsistentOrToBeRedundancyAligned()))
			{ // Interaction not allowed to link child devices if parent is not consistent/redundancy aligned
				return false;
			}
			else
			{
				coordinator = GetCoordinator(directParent.System);

				if (!directParent.Identifier.IsCoordinator())
				{
					if (!coordinator.Consistency.IsConsistentOrToBeRedundancyAligned())
						return false; // Interaction not allowed to link child devices if coordinator is not consistent/redundancy aligned
				}
			}

			if (!device.NeedLink)
				return false;

			if (coordinator.IsMaintenanceModeInactive())
			{
				return false;
			}

			return true;
		}

		private void _LinkChildDevice_WakeUp(ChildDeviceViewModel device)
		{
			Debug.Assert(device != null);
			Debug.WriteLine("DeviceViewModel: _LinkChildDevice_WakeUp(ChildDeviceViewModel)");

			RequestLinkChildDevice_WakeUp?.Invoke(this, device);
		}

		/// <summary>
		/// Wake-up linking adds a known UniqueID to every rule of normal linking.
		/// </summary>
		private bool _LinkChildDevice_WakeUp_CanExecute(ChildDeviceViewModel device)
		{
			if (!_LinkChildDevice_Normal_CanExecute(device))
				return false;
			if (!device.HasUniqueID)
				return false; // If we do not know the UID we can't read the device via CANBUS

			CoordinatorViewModel coordinator = GetCoordinator(device.System);

			if (coordinator.IsMaintenanceModeInactive())
			{
				return false;
			}

			return true;
		}

		#endregion

		#region Systems

		/// <summary>
		/// Creates the system in the data context's current site and selects it; a PropertyChanged
		/// for CurrentSystem reaches the reset handler in the constructor.
		/// </summary>
		public SystemViewModel AddSystem()
		{
			SystemViewModel system = _dataContext.CreateSystem(_dataContext.CurrentSite, true);
			CurrentSystem = system;
			return system;
		}

		public void RemoveSystem(SystemViewModel system)
		{
			Debug.Assert(system != null);
			_dataContext.DeleteSystem(system);
			// After deletion, the last remaining system with a different ID becomes current, or
			// null when none is left; filtering by ID covers a Systems list that still holds the
			// deleted entry.
			CurrentSystem = Systems.Where(s => s.SystemID != system.SystemID).LastOrDefault();
		}

		public void UpdateSystem(SystemViewModel system)
		{
			Debug.Assert(system != null);
			_dataContext.UpdateSystem(system);
		}

		#endregion

		#region Floors

		public FloorViewModel AddFloor()
		{
			// The floor is created under CurrentBuilding of the current site and becomes the
			// current floor.
			FloorViewModel floor = _dataContext.CreateFloor(_dataContext.CurrentSite, CurrentBuilding, true);
			CurrentFloor = floor;
			return floor;
		}

		public void RemoveFloor(FloorViewModel floor)
		{
			Debug.Assert(floor != null);
			_dataContext.DeleteFloor(floor);
			// Same fallback as RemoveSystem: the last remaining floor, or null.
			CurrentFloor = Floors.Where(f => f.FloorID != floor.FloorID).LastOrDefault();
		}

		public void UpdateFloor(FloorViewModel floor)
		{
			Debug.Assert(floor != null);
			_dataContext.UpdateFloor(floor);
		}

		#endregion

		#region Buildings

		public BuildingViewModel AddBuilding()
		{
			BuildingViewModel building = _dataContext.CreateBuilding(_dataContext.CurrentSite);
			CurrentBuilding = building;
			return building;
		}

		public void RemoveBuilding(BuildingViewModel building)
		{
			Debug.Assert(building != null);
			_dataContext.DeleteBuilding(building);
			// Same fallback for buildings.
			CurrentBuilding = Buildings.Where(b => b.BuildingID != building.BuildingID).LastOrDefault();
		}

		public void UpdateBuilding(BuildingViewModel building)
		{
			Debug.Assert(building != null);
			_dataContext.UpdateBuilding(building);
		}

		#endregion

		#region Devices

		/// <summary>
		/// Checks whether a device of the given identifier may join the system (the current one by
		/// default) under that system's coordinator, expanders and children. reason is set only for
		/// some refusals, so a false result can still come with a null reason.
		/// </summary>
		public bool CanAddDevice(DeviceIdentifier identifier, out DeviceIncompatibilityReason? reason, SystemViewModel system = null)
		{
			reason = null;
			if (system == null)
				system = CurrentSystem;

			CoordinatorViewModel coordinator = GetCoordinator(system);
			IEnumerable<DeviceViewModel> systemDevices = GetDevices(system);

			IEnumerable<DeviceIdentifier> expanderIdentifiers = systemDevices.Where(d => d.Identifier.IsExpander()).Select(d => d.Identifier).Distinct();
			IEnumerable<DeviceIdentifier> childDevicesIdentifiers = systemDevices.Where(d => d.Identifier.IsChildDevice()).Select(d => d.Identifier).Distinct();

			IEnumerable<DeviceIdentifier> availableIdentifiers = DeviceIdentifierHelper.GetAvailableIdentifiers(
				OEMVariant.Generic, InternalRelease);

			// A second coordinator is refused with CONFLICTING_COORDINATORS. When expanders exist,
			// the identifier must also be in the set GetCompatibleChildDeviceIdentifiers returns
			// for them; that refusal leaves reason null.
			if (identifier.IsCoordinator())
			{
				Boolean allowed = true;
				if (coordinator != null)
				{
					allowed = false;
					reason = DeviceIncompatibilityReason.CONFLICTING_COORDINATORS;
				}
				if (allowed && expanderIdentifiers.Any())
				{
					var networkCompatibleIdentifiers = DeviceIdentifierHelper.GetCompatibleChildDeviceIdentifiers(expanderIdentifiers);
					allowed = networkCompatibleIdentifiers.Contains(identifier);
				}
				return allowed;
			}
			else if (identifier.GetDeviceType() == DeviceType.NetworkDevice)
			{
				Boolean allowed = true;
				if (coordinator != null)
				{
					IEnumerable<DeviceIdentifier> coordinatorCompatibleIdentifiers = DeviceIdentifierHelper.GetCompatibleExpanderIdentifiers(coordinator.Identifier);
					allowed = coordinatorCompatibleIdentifiers.Contains(identifier);
					if (!allowed)
					{
						reason = DeviceIncompatibilityReason.INCOMPATIBLE_EXPANDER_WITH_COORDINATOR;
					}
				}
				else
				{
					allowed = false;
					reason = DeviceIncompatibilityReason.CONFLICTING_COORDINATORS;
				}
				if (allowed && childDevicesIdentifiers.Any())
				{
					var childCompatibleIdentifiers = DeviceIdentifierHelper.GetCompatibleNetworkDeviceIdentifiers(childDevicesIdentifiers);
					allowed = childCompatibleIdentifiers.Contains(identifier);
					if (!allowed)
					{
						reason = DeviceIncompatibilityReason.INCOMPATIBLE_CHILDDEVICE_WITH_CURRENT;
					}
				}
				return allowed;
			}
			else if (identifier.IsChildDevice())
			{
				Boolean allowed = true;
				if (coordinator != null)
				{
					List<DeviceIdentifier> otherIdentifiers = new List<DeviceIdentifier>();
					otherIdentifiers.Add(coordinator.Identifier);
					otherIdentifiers.AddRange(expanderIdentifiers);
					var compatibles = DeviceIdentifierHelper.GetCompatibleChildDeviceIdentifiers(otherIdentifiers);
					allowed = compatibles.Contains(identifier);
				}
				else
				{ // Coordinator is mandatory to allow the addition of child devices
					allowed = false;
				}
				return allowed;
			}
			return false;
		}

		public void UpdateDevice(DeviceViewModel device, Boolean notifyCollections) =>
			_dataContext.UpdateDevice(device, notifyCollections);

		public void UpdateDevices(IEnumerable<DeviceViewModel> devices, Boolean notifyCollections) =>
			_dataContext.UpdateDevices(devices, notifyCollections);

		/// <summary>
		/// Creates quantity network devices flagged for programming and saves them in one batch.
		/// The whole request fails before anything is created if the system would exceed 16 network
		/// devices. Example: 14 existing and a quantity of 3 leaves 2 free and throws.
		/// </summary>
		public void AddNetworkDevices(DeviceIdentifier identifier, Int32 quantity, SystemViewModel system = null)
		{
			Debug.Assert(identifier.IsNetworkDevice());
			Debug.Assert(quantity > 0);

			if (system == null)
				system = CurrentSystem;

			Int32 existingDevicesCount = GetNetworkDevicesCount(system);
			Int32 availableDevicesCount = 16 - existingDevicesCount;
			if (quantity > availableDevicesCount)
			{
				throw new InvalidOperationException(GettextHelper.Catalog.GetString("Maximum child device number reached"));
			}

			List<NetworkDeviceViewModel> newDevices = new List<NetworkDeviceViewModel>();

			for (Int32 i = 0; i < quantity; i++)
			{
				NetworkDeviceViewModel networkDevice = _dataContext.CreateNetworkDevice(system, identifier,
					OEMVariant.Generic, true, true);
				networkDevice.Properties.NeedProgramming = true;
				newDevices.Add(networkDevice);
			}
			_dataContext.UpdateNetworkDevices(newDevices, true, true);

			// Counted after the new devices are saved, so a batch of expanders itself sets
			// NeedDiscovery.
			if (GetExpandersCount(system) > 0)  // At least 1 expander is mandatory to have a whole consistent system
			{
				system.NeedDiscovery = true;
				_dataContext.UpdateSystem(system);
			}

			// The first created device becomes current; quantity is at least 1 by the assertion,
			// so First has an element.
			CurrentDevice = newDevices.First();
		}

		/// <summary>
		/// Adds one network device with a known UniqueID. It throws only when exactly 16 already
		/// exist.
		/// </summary>
		public void AddNetworkDevice(DeviceIdentifier identifier, UInt64 uniqueID, SystemViewModel system = null)
		{
			Debug.Assert(identifier.IsNetworkDevice());

			if (system == null)
				system = CurrentSystem;

			Int32 existingDevicesCount = GetNetworkDevicesCount(system);
			Int32 availableDevicesCount = 16 - existingDevicesCount;
			if (availableDevicesCount == 0)
			{
				throw new InvalidOperationException(GettextHelper.Catalog.GetString("Maximum child device number reached"));
			}

			NetworkDeviceViewModel networkDevice = _dataContext.CreateNetworkDevice(system, identifier, OEMVariant.Generic, true, true);
			networkDevice.Properties.UniqueID = uniqueID;
			networkDevice.Properties.NeedProgramming = true;
			_dataContext.UpdateNetworkDevice(networkDevice, true);

			if (GetExpandersCount() > 0) // At least 1 expander is mandatory to have a whole consistent system
			{
				system.NeedDiscovery = true;
				_dataContext.UpdateSystem(system);
			}

			CurrentDevice = networkDevice;
		}

		public void UpdateNetworkDevice(NetworkDeviceViewModel device, Boolean notifyCollections)
		{
			Debug.Assert(device != null);
			_dataContext.UpdateNetworkDevice(device, notifyCollections);
		}

		/// <summary>
		/// Forwards the application's release flag so the data context can limit which identifiers
		/// are valid replacements.
		/// </summary>
		public NetworkDeviceViewModel TryReplaceNetworkDeviceIdentifier(NetworkDeviceViewModel sourceDevice, DeviceIdentifier targetIdentifier)
		{
			Debug.Assert(sourceDevice != null);
			var replaced = _dataContext.TryReplaceNetworkDeviceIdentifier(sourceDevice, targetIdentifier, _application.InternalRelease);
			return replaced;
		}

		public UInt16 GetFirstAvailableVirtualAddress(Int32 systemID) =>
			_dataContext.GetFirstAvailableVirtualAddress(systemID);

		public IEnumerable<ChildDeviceViewModel> GetUnassignedChildDevices(SystemViewModel system) =>
			_dataContext.GetUnassignedChildDevices(system);

		/// <summary>
		/// Creates quantity children, each marked as needing a link, within the coordinator's
		/// MaxChildDevices limit for the system. Example: a limit of 64 with 60 existing allows at
		/// most 4, so a request for 5 throws before creating any.
		/// </summary>
		public void AddChildDevices(DeviceIdentifier identifier, Int32 quantity, SystemViewModel system = null)
		{
			Debug.Assert(identifier.IsChildDevice());
			Debug.Assert(quantity > 0);

			if (system == null)
				system = CurrentSystem;

			CoordinatorViewModel coordinator = GetCoordinator(system);
			Int32 existingDevicesCount = GetChildDevicesCount(system);
			Int32 availableDevicesCount = coordinator.Properties.MaxChildDevices - existingDevicesCount;
			if (quantity > availableDevicesCount)
			{
				throw new InvalidOperationException(GettextHelper.Catalog.GetString("Maximum child device number reached"));
			}

			List<ChildDeviceViewModel> newDevices = new List<ChildDeviceViewModel>();

			for (Int32 i = 0; i < quantity; i++)
			{
				ChildDeviceViewModel childDevice = _dataContext.CreateChildDevice(system, identifier, OEMVariant.Generic, true);
				childDevice.Properties.NeedLink = true;
				newDevices.Add(childDevice);
			}

			_dataContext.UpdateChildDevices(newDevices, true, true);

			CurrentDevice = newDevices.First();
		}

		/// <summary>
		/// Single-device variant with a known UniqueID; it throws only when no child slot is left.
		/// </summary>
		public void AddChildDevice(DeviceIdentifier identifier, UInt64 uniqueID, SystemViewModel system = null)
		{
			Debug.Assert(identifier.IsChildDevice());

			if (system == null)
				system = CurrentSystem;

			CoordinatorViewModel coordinator = GetCoordinator(system);
			Int32 existingDevicesCount = GetChildDevicesCount(system);
			Int32 availableDevicesCount = coordinator.Properties.MaxChildDevices - existingDevicesCount;
			if (availableDevicesCount == 0)
			{
				throw new InvalidOperationException(GettextHelper.Catalog.GetString("Maximum child device number reached"));
			}

			ChildDeviceViewModel childDevice = _dataContext.CreateChildDevice(system, identifier, OEMVariant.Generic, true);
			childDevice.Properties.UniqueID = uniqueID;
			childDevice.Properties.NeedLink = true;
			_dataContext.UpdateChildDevice(childDevice, true);

			CurrentDevice = childDevice;
		}

		public void UpdateChildDevice(ChildDeviceViewModel device, Boolean notifyCollections) =>
			_dataContext.UpdateChildDevice(device, notifyCollections);

		/// <summary>
		/// In single mode the selection is emptied first, so it holds at most this device. In
		/// multiple mode the device is appended. A device already selected is ignored, so the list
		/// has no duplicates.
		/// </summary>
		public void AddDeviceToMultipleSelection(DeviceViewModel device)
		{
			Debug.Assert(device != null);

			if (IsSingleSelectionModeActive)
			{
				RemoveAllDevicesFromMultipleSelection();
			}

			if (!SelectedDevices.Contains(device))
			{
				device.IsInMultipleSelection = true;
				_selectedDevices.Add(device);
			}
		}

		/// <summary>
		/// A device that is not selected is ignored; otherwise its flag is cleared together with
		/// the list entry.
		/// </summary>
		public void RemoveDeviceFromMultipleSelection(DeviceViewModel device)
		{
			Debug.Assert(device != null);

			if (SelectedDevices.Contains(device))
			{
				device.IsInMultipleSelection = false;
				_selectedDevices.Remove(device);
			}
		}

		/// <summary>
		/// Flags are cleared before the list is emptied so that no device keeps showing as
		/// selected.
		/// </summary>
		private void RemoveAllDevicesFromMultipleSelection()
		{
			_selectedDevices.ForEach(d => d.IsInMultipleSelection = false);
			_selectedDevices.Clear();
		}

		/// <summary>
		/// Replaces all network links of the system (the current one by default) with the given set
		/// in a single data context call.
		/// </summary>
		public void ReplaceNetworkDeviceLinks(IEnumerable<NetworkDeviceLinkViewModel> networkLinks, SystemViewModel system = null)
		{
			Debug.Assert(networkLinks != null);

			if (system == null)
				system = CurrentSystem;

			_dataContext.ReplaceNetworkDeviceLinks(system, networkLinks);
		}

		#endregion

		#region Virtual addressess

		/// <summary>
		/// Hands out the current address and advances it while it is within the maximum. Once past
		/// the maximum, it returns the invalid address and no longer advances. Example: with
		/// address 250 and max 250, the call returns 250 and leaves 251; every later call returns
		/// the invalid address.
		/// </summary>
		private UInt16 _GetAndUpdateAddress(ref UInt16 address, UInt16 maxAddress, UInt16 invalidAddress)
		{
			if (address <= maxAddress)
				return address++;
			else
				return invalidAddress;
		}

		/// <summary>
		/// Renumbers a system's virtual addresses in sequence from startAddress. Each network
		/// device (in GetNetworkDevices order) is followed by its children, then come unassigned
		/// children, and the redundant partner address comes last. The capacity check runs before
		/// any change, so a refusal leaves every address untouched.
		/// </summary>
		private void _MoveAllVirtualAddresses(GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices.CoordinatorViewModel coordinator, UInt16 startAddress)
		{
			Debug.Assert(coordinator != null);
			Debug.Assert((startAddress >= coordinator.GetMinVirtualAddress()) &&
						 (startAddress <= coordinator.GetMaxVirtualAddress()));

			IEnumerable<NetworkDeviceViewModel> networkDevices;
			IEnumerable<ChildDeviceViewModel> childDevices;

			// Expanders get addresses unless the coordinator uses loop addresses and its
			// properties are VegaCoordinatorPropertiesViewModel whose compatibility mode does not
			// expose expanders on the loop.
			Boolean exposeExpanderOnLoop = true;
			// Used only to word the error message.
			String addressType = "virtual";
			if (coordinator.Identifier.HasLoopAddress())
			{
				addressType = "loop";
				VegaCoordinatorPropertiesViewModel vegaCoordinator = coordinator.Properties as VegaCoordinatorPropertiesViewModel;
				if (vegaCoordinator != null)
				{
					if (!vegaCoordinator.CompatibilityMode.HasToExposeExpandersOnLoop())
					{
						exposeExpanderOnLoop = false;
					}
				}
			}

			UInt16 maxAddress = coordinator.GetMaxVirtualAddress();
			UInt16 invalidAddress = coordinator.GetInvalidVirtualAddress();

			// One address for each child, plus one for each expander when expanders are exposed.
			Int32 addressRequired = GetChildDevicesCount(coordinator.System);
			if (exposeExpanderOnLoop)
			{
				addressRequired += GetExpandersCount(coordinator.System);
			}

			Int32 addressReserved = (coordinator.Properties.IsRedundancyEnabled ? 1 : 0);

			// Example: start 200, 40 children, 3 exposed expanders and redundancy enabled give 200
			// + 43 + 1 = 244. With a maximum of 240 the error dialog appears and nothing is
			// renumbered.
			Int32 santityAddress = startAddress + addressRequired + addressReserved;

			if (santityAddress > maxAddress)
			{
				String message = GettextHelper.Catalog.GetString("Unable to move {0} addresses starting from {1} : maximum address exceeeds {2}", addressType, startAddress, maxAddress);
				_dialogService.ShowError(message, string.Empty);
			}
			else
			{
				networkDevices = GetNetworkDevices(coordinator.System);

				foreach (NetworkDeviceViewModel networkDevice in networkDevices)
				{
					if (networkDevice.Identifier.IsCoordinator())
					{
						// The coordinator always gets the next address and is flagged for
						// programming, whatever the expander exposure setting.
						networkDevice.Properties.VirtualAddress = _GetAndUpdateAddress(ref startAddress, maxAddress, invalidAddress);
						networkDevice.Properties.NeedProgramming = true;
					}
					else
					{
						if (exposeExpanderOnLoop)
							networkDevice.Properties.VirtualAddress = _GetAndUpdateAddress(ref startAddress, maxAddress, invalidAddress);
						else
							networkDevice.Properties.VirtualAddress = invalidAddress;
					}

					UpdateNetworkDevice(networkDevice, true);

					// Fetched per network device, so each device's children get the addresses
					// right after it.
					childDevices = GetChildDevices(networkDevice);

					foreach (ChildDeviceViewModel childDevice in childDevices)
					{
						childDevice.Properties.VirtualAddress = _GetAndUpdateAddress(ref startAddress, maxAddress, invalidAddress);

						UpdateChildDevice(childDevice, true);
					}
				}

				// Device possibly added after selecting the configuration mode
				childDevices = GetUnassignedChildDevices(coordinator.System);

				foreach (ChildDeviceViewModel childDevice in childDevices)
				{
					childDevice.Properties.VirtualAddress = _GetAndUpdateAddress(ref startAddress, maxAddress, invalidAddress);

					UpdateChildDevice(childDevice, true);
				}

				if (coordinator.Properties.IsRedundancyEnabled)
				{
					// The redundant partner address is taken last, after every device address.
					coordinator.Properties.OtherVirtualAddress = _GetAndUpdateAddress(ref startAddress, maxAddress, invalidAddress);
					UpdateNetworkDevice(coordinator, true);
				}
			}
		}

		#endregion

		#region DiscoveryData

		public void SetDiscoveryData(GalraDor.TaurusConfigurator.Data.ViewModels.DiscoveryDataViewModel discoveryData) =>
			_dataContext.SetDiscoveryData(discoveryData);

		#endregion

		#region Other

		/// <summary>
		/// True while any of the three two-step actions is pending: a single child assignment, a
		/// link denial or a multi-device assignment. Most command predicates refuse to run while it
		/// returns true.
		/// </summary>
		public Boolean AnyTwoStepActionsActive()
		{
			if (ChildDeviceToAssign != null)
				return true;
			if (NetworkDeviceToDenyLink != null)
				return true;
			if (IsMultipleDevicesActionActive)
				return true;
			return false;
		}

		/// <summary>
		/// Builds the channel A and channel B choices for a system and marks the channels already
		/// used elsewhere in the site. The current system's occurrence is decremented first, so its
		/// own channel stays free. A and B entries are paired by index, so one use marks both
		/// lists.
		/// </summary>
		public void GetNetworkChannels(GalraDor.TaurusConfigurator.Data.ViewModels.SiteViewModel currentSite, SystemViewModel currentSystem, out IEnumerable<RadioChannelSelectionItem> networkChannelsA, out IEnumerable<RadioChannelSelectionItem> networkChannelsB)
		{
			Debug.Assert(currentSite != null);
			Debug.Assert(currentSystem != null);

			RadioChannel[] channelsA = FrequencyBand.GetNetworkChannelsA();
			RadioChannel[] channelsB = FrequencyBand.GetNetworkChannelsB();

			IList<RadioChannelOccurrencies> occurrencies = _dataContext.GetNetworkChannelAOccurrencies(currentSite);
			// First throws when the current system's channel A is not in the occurrence list, so
			// the data context must report every channel in use.
			RadioChannelOccurrencies currentOccurrencies = occurrencies.Where(oc => oc.Channel == currentSystem.NetworkChannelA).First();
			currentOccurrencies.DecreaseOccurrencies(); // Do not mark the current system channel as used

			// Lazy: the filter is evaluated in the loop below, after the decrement. Example: if
			// only the current system uses a channel, its count drops to 0 and it is not marked.
			IEnumerable<Int32> usedChannelIndexes = occurrencies.Where(oc => (oc.Occurrencies > 0)).Select(oc => channelsA.IndexOf(oc.Channel));

			List<RadioChannelSelectionItem> channelsUsageA = channelsA.Select(c => new RadioChannelSelectionItem(c)).ToList();
			List<RadioChannelSelectionItem> channelsUsageB = channelsB.Select(c => new RadioChannelSelectionItem(c)).ToList();
			foreach (Int32 usedChannelsIndex in usedChannelIndexes)
			{
				// The index comes from the A table and is applied to B as well, so both tables
				// must have the same length and order.
				channelsUsageA[usedChannelsIndex].IsUsed = true;
				channelsUsageB[usedChannelsIndex].IsUsed = true;
			}

			networkChannelsA = channelsUsageA;
			networkChannelsB = channelsUsageB;
		}

		public void GetNetworkChannels(out IEnumerable<RadioChannelSelectionItem> networkChannelsA, out IEnumerable<RadioChannelSelectionItem> networkChannelsB)
		{
			GetNetworkChannels(CurrentSite, CurrentSystem, out networkChannelsA, out networkChannelsB);
		}

		/// <summary>
		/// Field channel version of GetNetworkChannels; the caller supplies the channel A to keep
		/// free instead of it being read from a system.
		/// </summary>
		public void GetFieldChannels(SiteViewModel currentSite, RadioChannel currentFieldChannelA, out IEnumerable<RadioChannelSelectionItem> fieldChannelsA, out IEnumerable<RadioChannelSelectionItem> fieldChannelsB)
		{
			Debug.Assert(currentSite != null);

			RadioChannel[] channelsA = FrequencyBand.GetFieldChannelsA();
			RadioChannel[] channelsB = FrequencyBand.GetFieldChannelsB();

			IList<RadioChannelOccurrencies> occurrencies = _dataContext.GetFieldChannelAOccurrencies(currentSite);
			RadioChannelOccurrencies currentOccurrencies = occurrencies.Where(oc => oc.Channel == currentFieldChannelA).First();
			currentOccurrencies.DecreaseOccurrencies();
			IEnumerable<Int32> usedChannelIndexes = occurrencies.Where(oc => (oc.Occurrencies > 0)).Select(oc => channelsA.IndexOf(oc.Channel));

			List<RadioChannelSelectionItem> channelUsageA = channelsA.Select(c => new RadioChannelSelectionItem(c)).ToList();
			List<RadioChannelSelectionItem> channelUsageB = channelsB.Select(c => new RadioChannelSelectionItem(c)).ToList();
			foreach (Int32 usedChannelsIndex in usedChannelIndexes)
			{
				channelUsageA[usedChannelsIndex].IsUsed = true;
				channelUsageB[usedChannelsIndex].IsUsed = true;
			}

			fieldChannelsA = channelUsageA;
			fieldChannelsB = channelUsageB;
		}

		public void GetFieldChannels(RadioChannel currentFieldChannelA, out IEnumerable<RadioChannelSelectionItem> fieldChannelsA, out IEnumerable<RadioChannelSelectionItem> fieldChannelsB)
		{
			GetFieldChannels(CurrentSite, currentFieldChannelA, out fieldChannelsA, out fieldChannelsB);
		}

		/// <summary>
		/// Lists every address in the coordinator's range, each marked used when another device
		/// holds it. Without a coordinator the list is empty. Addresses outside the range are
		/// ignored. With redundancy, one coordinator address is also reserved.
		/// </summary>
		private IEnumerable<VirtualAddressSelectionItem> GetVirtualAddresses(Int32 systemID, Func<IEnumerable<DeviceViewModel>> fxGetOtherDevices)
		{
			Dictionary<UInt16, VirtualAddressSelectionItem> addresses = new Dictionary<UInt16, VirtualAddressSelectionItem>();

			CoordinatorViewModel coordinator = GetCoordinator(systemID);
			if (coordinator != null)
			{
				for (UInt16 a = coordinator.Properties.MinVirtualAddress; a <= coordinator.Properties.MaxVirtualAddress; a++)
				{
					addresses[a] = new VirtualAddressSelectionItem() { Address = a };
				}
			}

			IEnumerable<DeviceViewModel> thiseDevices = Devices.Where(d => d.System.SystemID == systemID);
			// Computed once and enumerated again by Count below, so a delegate that returns a lazy
			// query is run more than once.
			IEnumerable<DeviceViewModel> otherDevices = fxGetOtherDevices();

			foreach (DeviceViewModel otherDevice in otherDevices)
			{
				if (addresses.ContainsKey(otherDevice.VirtualAddress))
				{
					addresses[otherDevice.VirtualAddress].IsUsed = true;
				}
			}

			if ((coordinator != null) && (coordinator.HasRedundancyEnabled()))
			{
				// If device count is equal -> reserve master address otherwise reserve slave address
				if (otherDevices.Count() == thiseDevices.Count())
				{
					if (addresses.ContainsKey(coordinator.Properties.VirtualAddress))
					{
						addresses[coordinator.Properties.VirtualAddress].IsUsed = true;
					}
				}
				else
				{
					if (addresses.ContainsKey(coordinator.Properties.OtherVirtualAddress))
					{
						addresses[coordinator.Properties.OtherVirtualAddress].IsUsed = true;
					}
				}
			}

			return addresses.Values;
		}

		/// <summary>
		/// Other devices are all network devices of the system except the one with networkDeviceID,
		/// plus all of its children. With a null ID nothing is excluded, so the master redundancy
		/// address gets reserved.
		/// </summary>
		public IEnumerable<VirtualAddressSelectionItem> GetVirtualAddresses(Int32 systemID, Int32? networkDeviceID)
		{
			IEnumerable<VirtualAddressSelectionItem> addresses = GetVirtualAddresses(systemID, () => {
				List<DeviceViewModel> otherDevices = new List<DeviceViewModel>();

				IEnumerable<NetworkDeviceViewModel> otherNetworkDevices = NetworkDevices
					.Where(d => d.System.SystemID == systemID);
				if (networkDeviceID.HasValue)
				{
					otherNetworkDevices = otherNetworkDevices.Where(d => d.NetworkDeviceID != networkDeviceID);
				}
				IEnumerable<ChildDeviceViewModel> otherChildDevices = ChildDevices
					.Where(d => d.System.SystemID == systemID);

				otherDevices.AddRange(otherNetworkDevices);
				otherDevices.AddRange(otherChildDevices);

				return otherDevices;
			});

			return addresses;
		}

		/// <summary>
		/// Excludes the child that matches both networkDeviceID and childDeviceID; all network
		/// devices and every other child count as others.
		/// </summary>
		public IEnumerable<VirtualAddressSelectionItem> GetVirtualAddresses(Int32 systemID, Int32? networkDeviceID, Int32 childDeviceID)
		{
			IEnumerable<VirtualAddressSelectionItem> addresses = GetVirtualAddresses(systemID, () => {
				List<DeviceViewModel> otherDevices = new List<DeviceViewModel>();

				IEnumerable<NetworkDeviceViewModel> otherNetworkDevices = NetworkDevices
					.Where(d => d.System.SystemID == systemID);
				IEnumerable<ChildDeviceViewModel> otherChildDevices = ChildDevices
					.Where(d =>
					{
						// The condition reduces to not matching both IDs. Example: a child with
						// the same ChildDeviceID under a different network device is still
						// counted.
						return
							(d.System.SystemID == systemID) &&
							((d.NetworkDeviceID != networkDeviceID) ||
							 ((d.NetworkDeviceID == networkDeviceID) && (d.ChildDeviceID != childDeviceID)));
					});

				otherDevices.AddRange(otherNetworkDevices);
				otherDevices.AddRange(otherChildDevices);

				return otherDevices;
			});

			return addresses;
		}

		/// <summary>
		/// Excludes only currentDevice itself (by Equals) from the devices of its system.
		/// </summary>
		public IEnumerable<VirtualAddressSelectionItem> GetVirtualAddresses(DeviceViewModel currentDevice)
		{
			IEnumerable<VirtualAddressSelectionItem> addresses = GetVirtualAddresses(currentDevice.System.SystemID, () => {
				return Devices.Where(d => (d.System.SystemID == currentDevice.System.SystemID) && (!d.Equals(currentDevice)));
			});

			return addresses;
		}

		/// <summary>
		/// False when the system has no coordinator.
		/// </summary>
		public Boolean HasLoopAddress(Int32 systemID)
		{
			Boolean hasLoopAddress = false;

			CoordinatorViewModel coordinator = GetCoordinator(systemID);
			if ((coordinator != null) && (coordinator.Identifier.HasLoopAddress()))
			{
				hasLoopAddress = true;
			}

			return hasLoopAddress;
		}

		/// <summary>
		/// Flags and saves the given coordinator, or the one GetCoordinator returns when none is
		/// passed; that coordinator must exist.
		/// </summary>
		public void SetCoordinatorConsistency(Boolean needProgramming, CoordinatorViewModel coordinator = null)
		{
			if (coordinator == null)
				coordinator = GetCoordinator();

			coordinator.Properties.NeedProgramming = needProgramming;
			_dataContext.UpdateNetworkDevice(coordinator, true);
		}

		/// <summary>
		/// Flags the parent and, when the parent is an expander, also the coordinator of its
		/// system, since an expander change also needs the coordinator reprogrammed. Both updates
		/// notify the collections.
		/// </summary>
		public void SetNetworkDevicesConsistency(NetworkDeviceViewModel directParentDevice, Boolean needProgramming)
		{
			Debug.Assert(directParentDevice != null);

			directParentDevice.Properties.NeedProgramming = needProgramming;
			_dataContext.UpdateNetworkDevice(directParentDevice, true);

			if (!directParentDevice.Identifier.IsCoordinator())
			{
				CoordinatorViewModel coordinator = GetCoordinator(directParentDevice.System);
				if (coordinator != null)
				{
					coordinator.Properties.NeedProgramming = needProgramming;
					_dataContext.UpdateNetworkDevice(coordinator, true);
				}
			}
		}

		/// <summary>
		/// With expanders present, the system is marked as needing discovery. Otherwise the
		/// coordinator, if any, is flagged for programming.
		/// </summary>
		public void SetSystemConsistency(SystemViewModel system, Boolean needDiscovery)
		{
			if (GetExpandersCount(system) > 0)  // At least 1 expander is mandatory to have a whole consistent system
			{
				system.NeedDiscovery = true;
				_dataContext.UpdateSystem(system);
			}
			else // otherwise the whole system is consistet and the coordinator has to be programmed
			{
				CoordinatorViewModel coordinator = GetCoordinator(system);
				if (coordinator != null)
				{
					coordinator.Properties.NeedProgramming = true;
					_dataContext.UpdateNetworkDevice(coordinator, true);
				}
			}
		}

		/// <summary>
		/// Reports whether another device in the system (the current one by default) already has
		/// this UniqueID. For network device properties, every child counts and only the network
		/// device with the same NetworkDeviceID is skipped. For child properties, every network
		/// device counts and only the child with both IDs equal is skipped. Any other property type
		/// returns false.
		/// </summary>
		public Boolean ContainsUniqueID(DevicePropertiesViewModel device, SystemViewModel system = null)
		{
			if (system == null)
				system = CurrentSystem;

			Int32 networkDevicesCount = 0;
			Int32 childDevicesCount = 0;

			NetworkDevicePropertiesViewModel networkDevice = device as NetworkDevicePropertiesViewModel;
			if (networkDevice != null)
			{
				networkDevicesCount = NetworkDevices
					.Count(d => ((d.System.SystemID == system.SystemID) && (d.UniqueID == device.UniqueID) &&
					             (d.NetworkDeviceID != networkDevice.NetworkDeviceID)));
				childDevicesCount = ChildDevices
					.Count(d => ((d.System.SystemID == system.SystemID) && (d.UniqueID == device.UniqueID)));
			}
			else
			{
				ChildDevicePropertiesViewModel childDevice = device as ChildDevicePropertiesViewModel;
				if (childDevice != null)
				{
					networkDevicesCount = NetworkDevices
						.Count(d => ((d.System.SystemID == system.SystemID) && (d.UniqueID == device.UniqueID)));
					childDevicesCount = ChildDevices
						.Count(d => ((d.System.SystemID == system.SystemID) && (d.UniqueID == device.UniqueID) &&
						             ((d.NetworkDeviceID != childDevice.NetworkDeviceID) ||
						              (d.ChildDeviceID != childDevice.ChildDeviceID))));
				}
			}

			int count = networkDevicesCount + childDevicesCount;
			return (count > 0);
		}

		/// <summary>
		/// Has no self-exclusion: a device that already holds uniqueID makes the result true.
		/// </summary>
		public Boolean ContainsUniqueID(UInt64 uniqueID, SystemViewModel system = null)
		{
			if (system == null)
				system = CurrentSystem;

			Int32 devicesCount = Devices.Count(d => d.System.SystemID == system.SystemID && d.UniqueID == uniqueID);

			return (devicesCount > 0);
		}

		/// <summary>
		/// Compares with every other system in Systems, so equal codes in any other system count as
		/// a conflict.
		/// </summary>
		public Boolean ContainsSystemCode(SystemViewModel system)
		{
			Int32 systemsCount = Systems.Count(s => s.SystemCode == system.SystemCode && s.SystemID != system.SystemID);
			return (systemsCount > 0);
		}

		public void UpdateExpandersVirtualAddress(SystemViewModel system, Boolean exposeOnLoop)
		{
			// The data context takes the opposite flag, so exposeOnLoop is negated here.
			_dataContext.UpdateExpandersVirtualAddress(system, !exposeOnLoop);
		}

		/// <summary>
		/// Collects every problem of the current system as combined flags, starting from Succeeded;
		/// with no current system it returns Succeeded. The child checks look only at children with
		/// a NetworkDeviceID, so unassigned children never cause a failure.
		/// </summary>
		public SystemValidationResult_Evmeria ValidateCurrentSystem_Evmeria()
		{
			SystemValidationResult_Evmeria validationEnum = SystemValidationResult_Evmeria.Succeeded;
			if (CurrentSystem != null)
			{
				IEnumerable<NetworkDeviceViewModel> networkDevices = GetNetworkDevices(CurrentSystem);
				// Lazy and enumerated by each check below; GetChildDevices runs again on every
				// enumeration.
				IEnumerable<ChildDeviceViewModel> childDevices = GetChildDevices(CurrentSystem)
					.Where(d => d.NetworkDeviceID != null);

				if (CurrentSystem.NeedDiscovery)
					validationEnum |= SystemValidationResult_Evmeria.NoDiscovery;

				Boolean outcome = networkDevices.Where(
					d => (d.NeedProgramming == true)
					).Any();
				if (outcome)
					validationEnum |= SystemValidationResult_Evmeria.NetworkNeedProgramming;

				outcome = childDevices.Where(
					d => (d.NeedLink == true)
					).Any();
				if (outcome)
					validationEnum |= SystemValidationResult_Evmeria.DeviceNeedLinking;

				outcome = childDevices.Where(
					d => (d.NeedUpdate == true)
					).Any();
				if (outcome)
					validationEnum |= SystemValidationResult_Evmeria.DeviceNeedProgramming;

				// No assigned children at all adds NoAssociatedDevice.
				Int32 count = childDevices.Count();
				if (count == 0) //Empty configuration
					validationEnum |= SystemValidationResult_Evmeria.NoAssociatedDevice;

				// Validate only if coordinator register is lower than 19.2.41 (bit 14 of the ExtendedStatusRegister already enabled)
				CoordinatorViewModel coordinator = GetCoordinator();
				// This check applies only to Evmeria coordinators whose ExtendedStatusRegister flag
				// 15 is clear. When that flag is set, sounder placement is not validated here.
				if ((coordinator?.Identifier.IsCoordinator_Evmeria() == true) &&
					(((ushort)coordinator.Status.ExtendedStatus & (1 << 15)) == 0))
				{
					// Each base sounder needs a fire detector at the next virtual address.
					// Example: a sounder at 20 passes only if a detector sits at 21. The first
					// failure sets WrongVirtualAddress and stops checking the rest.
					var baseSounders = childDevices.Where(d => d.Identifier.IsBaseSounder());
					if (baseSounders.Any())
					{
						var fireDetectors = childDevices.Where(d => d.Identifier.IsFireDetector());
						foreach (ChildDeviceViewModel baseSounder in baseSounders)
						{
							outcome = fireDetectors.Where(d => d.VirtualAddress == (baseSounder.VirtualAddress + 1)).Any();
							if (!outcome)
							{
								validationEnum |= SystemValidationResult_Evmeria.WrongVirtualAddress;
								break;
							}
						}
					}
				}
			}

			return validationEnum;
		}
		#endregion
	}
}
