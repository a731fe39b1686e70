/*
 * Code-behind for the design screen: it turns request events raised by a DesignViewModel into
 * modal dialogs or background communication tasks, and shows or hides toolbars as view-model
 * properties change. The scope-taking constructor first runs the parameterless one, which builds
 * the XAML, sets tooltips and stores the App. It then resolves the services and the view model,
 * subscribes the handlers and adds a floors control to the grid. Dialog handlers open a child
 * lifetime scope tagged "dialog", resolve the dialog there and dispose the scope once ShowDialog
 * returns. Communication handlers first look up a TargetEndpointInfo for the device or for its
 * system's coordinator, and call the background task service only when one is found.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using Autofac;
using Syncfusion.Licensing;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Shared.View;
using GalraDor.TaurusConfigurator.WPF.Services;
using GalraDor.TaurusConfigurator.WPF.Services.Communication;
using GalraDor.TaurusConfigurator.WPF.Services.FCP;
using GalraDor.TaurusConfigurator.WPF.View.Design;
using GalraDor.TaurusConfigurator.WPF.View.Dialogs;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.Services.Communication;

using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using Syncfusion.Windows.Tools.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View
{
	public partial class DesignControl : AdaptableUserControl
	{
		#region Fields

		// inject
		private readonly App _applicationParams = null;
		/// <summary>
		/// Set only by the scope-taking constructor. That constructor is also the only place the
		/// view-model handlers are attached, so those handlers never run with this field null.
		/// </summary>
		private readonly ILifetimeScope _iocScope = null;
		private readonly ICommunicationService _communicationService;
		private readonly IBackgroundTaskService _taskService;
		private readonly IDialogService _dialogService;
		/// <summary>
		/// The one view model this control listens to. It is also used for GetCoordinator lookups
		/// and is handed to the network map and replace-device dialogs.
		/// </summary>
		private readonly DesignViewModel _designVM;

		#endregion

		#region Constructor

		public DesignControl() : base(true)
		{
			this.InitializeComponent();

			// Must follow InitializeComponent, because ApplyLocalization writes tooltips onto
			// named elements that only exist once the XAML has been loaded.
			this.ApplyLocalization();

			// A direct cast, so it throws InvalidCastException if Application.Current is not this
			// program's App. The stored App supplies InternalRelease when the replace-device
			// wizard is built.
			this._applicationParams = (App)System.Windows.Application.Current;
		}

		/// <summary>
		/// Chaining to this() means the XAML elements already exist when this body collapses the
		/// FCP controls and adds the floors control to the grid.
		/// </summary>
		public DesignControl(ILifetimeScope iocScope) : this()
		{
			Debug.Assert(iocScope != null);

			this._iocScope = iocScope;
			this._communicationService = this._iocScope.Resolve<ICommunicationService>();
			this._taskService = this._iocScope.Resolve<IBackgroundTaskService>();
			this._dialogService = this._iocScope.Resolve<IDialogService>();
			// All four dependencies come from the scope passed in, so the view model and services
			// are shared with anything else resolved from that scope.
			this._designVM = iocScope.Resolve<DesignViewModel>();

			// FCP import is currently hidden
			this.fcpSeparator.Visibility = Visibility.Collapsed;
			this.importFCPSettingsButton.Visibility = Visibility.Collapsed;

			// ViewModel events binding
			this._designVM.PropertyChanged += this.Design_PropertyChanged;
			this._designVM.RequestEditSystems += this.Design_RequestEditSystems;
			this._designVM.RequestEditFloors += this.Design_RequestEditFloors;
			this._designVM.RequestAddDeviceByQR += this.Design_RequestAddDeviceByQR;
			this._designVM.RequestAddDevices += this.Design_RequestAddDevices;
			this._designVM.RequestBuildSystem += this.Design_RequestBuildSystem;
			this._designVM.RequestShowNetworkMap += this.Design_RequestShowNetworkMap;
			this._designVM.RequestImportFCPSettings += this.Design_RequestImportFCPSettings;
			this._designVM.RequestGenerateReport += this.Design_RequestGenerateReport;
			this._designVM.RequestEditDeviceProperties += this.Design_RequestEditDeviceProperties;
			this._designVM.RequestReplaceDevice += this.Design_RequestReplaceDevice;

			// Each communication handler below follows the same steps: resolve an endpoint, report
			// a null result through DialogHelper and stop, otherwise start a task on _taskService.
			this._designVM.RequestProgramNetworkDevice_Local += this.DesignVM_RequestProgramNetworkDevice_Local;
			this._designVM.RequestProgramNetworkDevice_Remote += this.DesignVM_RequestProgramNetworkDevice_Remote;
			this._designVM.RequestReadNetworkDevice += this.DesignVM_RequestReadNetworkDevice;
			this._designVM.RequestSynchronizeRedundantSlave += this.DesignVM_RequestSynchronizeRedundantSlave;
			this._designVM.RequestProgramChildDevice += this.DesignVM_RequestProgramChildDevice;
			this._designVM.RequestLinkChildDevice_Normal += this.DesignVM_RequestLinkChildDevice_Normal;
			this._designVM.RequestLinkChildDevice_WakeUp += this.DesignVM_RequestLinkChildDevice_WakeUp;
			this._designVM.RequestTryEnterMaintenanceMode += this.DesignVM_RequestTryEnterMaintenanceMode;
			this._designVM.RequestTryLeaveConfigurationMode += this.DesignVM_RequestTryLeaveConfigurationMode;

			// A new instance is created for each DesignControl and given no DataContext here, so
			// any bindings it has resolve against the DataContext it inherits once it is in the
			// grid.
			SiteFloorsControl siteFloorsControl = new SiteFloorsControl();

			// Sets the attached properties on the floors control.
			Grid.SetRow(siteFloorsControl, 0);
			Grid.SetColumn(siteFloorsControl, 2);

			// Adds the floors control to the grid.
			this.grid.Children.Add(siteFloorsControl);
		}

		/// <summary>
		/// Tablet mode gets a 54-pixel bottom row and every other mode gets 38 pixels. The icon
		/// size in the bottom bar is adjusted to the same mode.
		/// </summary>
		protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
		{
			if (interactionMode == InteractionMode.Tablet)
				this.bottomRow.Height = new GridLength(54);
			else
				this.bottomRow.Height = new GridLength(38);

			BottomBarHelper.SetIconSize(this.bottomBar, interactionMode);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Assumes the sender is a DesignViewModel. The as-cast yields null otherwise, and every
		/// case except CurrentSite/CurrentSystem would then throw when it reads a property.
		/// Property names not listed here are ignored.
		/// </summary>
		private void Design_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			DesignViewModel designViewModel = sender as DesignViewModel;

			// Three cases share the single dynamicToolBar, and each one shows or hides it along
			// with its own sub-toolbar. The last notification decides: for example, setting
			// ChildDeviceToAssign to null collapses dynamicToolBar whatever the other two flags
			// say.
			switch (e.PropertyName)
			{
				case nameof(DesignViewModel.ChildDeviceToAssign):
					if (designViewModel.ChildDeviceToAssign != null)
					{
						ToolBarAdv.SetIsAvailable(this.singleChildDeviceAssignmentToolBar, true);
						this.dynamicToolBar.Visibility = Visibility.Visible;
					}
					else
					{
						ToolBarAdv.SetIsAvailable(this.singleChildDeviceAssignmentToolBar, false);
						this.dynamicToolBar.Visibility = Visibility.Collapsed;
					}
					break;

				case nameof(DesignViewModel.NetworkDeviceToDenyLink):

					if (designViewModel.NetworkDeviceToDenyLink != null)
					{
						ToolBarAdv.SetIsAvailable(this.networkDeviceLinkDenialToolBar, true);
						this.dynamicToolBar.Visibility = Visibility.Visible;
					}
					else
					{
						ToolBarAdv.SetIsAvailable(this.networkDeviceLinkDenialToolBar, false);
						this.dynamicToolBar.Visibility = Visibility.Collapsed;
					}

					break;

				case nameof(DesignViewModel.IsMultipleDevicesActionActive):
					{

						if (designViewModel.IsMultipleDevicesActionActive)
						{
							ToolBarAdv.SetIsAvailable(this.multipleChildDevicesAssignmentToolBar, true);
							this.dynamicToolBar.Visibility = Visibility.Visible;
						}
						else
						{
							ToolBarAdv.SetIsAvailable(this.multipleChildDevicesAssignmentToolBar, false);
							this.dynamicToolBar.Visibility = Visibility.Collapsed;
						}
						break;
					}
				// This toolbar is shown or hidden by visibility alone, independently of
				// dynamicToolBar and its availability flags.
				case nameof(DesignViewModel.IsMultipleSelectionModeActive):
					{
						if (designViewModel.IsMultipleSelectionModeActive)
							this.multipleSelectionToolBar.Visibility = Visibility.Visible;
						else
							this.multipleSelectionToolBar.Visibility = Visibility.Collapsed;
						break;
					}
				// A change of site or system hides both toolbars and marks only the
				// multiple-assignment sub-toolbar unavailable. The single-child and link-denial
				// availability flags keep their previous values.
				case nameof(DesignViewModel.CurrentSite):
				case nameof(DesignViewModel.CurrentSystem):
					{
						ToolBarAdv.SetIsAvailable(this.multipleChildDevicesAssignmentToolBar, false);
						this.dynamicToolBar.Visibility = Visibility.Collapsed;
						this.multipleSelectionToolBar.Visibility = Visibility.Collapsed;
						break;
					}
			}
		}

		private void Design_RequestEditSystems(object sender, EventArgs e)
		{
			Debug.WriteLine("DesignControl: Design_RequestEditSystems()");

			// The tagged scope lets registrations bound to "dialog" share one instance among
			// everything resolved inside it. Disposing the scope after ShowDialog returns releases
			// the dialog's disposable dependencies.
			using (ILifetimeScope scope = this._iocScope.BeginLifetimeScope("dialog"))
			{
				SystemsDialog systemsDialog = scope.Resolve<SystemsDialog>();
				// Owner is set to the main window so the modal dialog stays above it and is
				// positioned relative to it.
				systemsDialog.Owner = System.Windows.Application.Current.MainWindow;
				systemsDialog.ShowDialog();
			}
		}

		private void Design_RequestEditFloors(object sender, EventArgs e)
		{
			Debug.WriteLine("DesignControl: Design_RequestEditFloors()");

			using (ILifetimeScope scope = this._iocScope.BeginLifetimeScope("dialog"))
			{
				FloorsDialog floorsDialog = scope.Resolve<FloorsDialog>();
				floorsDialog.Owner = System.Windows.Application.Current.MainWindow;
				floorsDialog.ShowDialog();
			}
		}

		private void Design_RequestAddDeviceByQR(object sender, EventArgs e)
		{
			Debug.WriteLine("DesignControl: Design_RequestAddDeviceByQR()");

			// request scanner or camera...
			using (ILifetimeScope scope = this._iocScope.BeginLifetimeScope("dialog"))
			{
				QRCodeSelectionDialog qrCodeSelectionDialog = scope.Resolve<QRCodeSelectionDialog>();
				qrCodeSelectionDialog.Owner = System.Windows.Application.Current.MainWindow;
				qrCodeSelectionDialog.ShowDialog();

				// SelectedSource is read only after the selection dialog has closed. The camera
				// and scanner dialogs are resolved from the same scope, so they share its
				// "dialog"-tagged instances. None, or any unlisted value, ends here with nothing
				// more shown.
				switch (qrCodeSelectionDialog.SelectedSource)
				{
					case QRCodeSource.Camera:
						QRCodeCameraDialog qrCodeCameraDialog = scope.Resolve<QRCodeCameraDialog>();
						qrCodeCameraDialog.Owner = System.Windows.Application.Current.MainWindow;
						qrCodeCameraDialog.ShowDialog();
						break;

					case QRCodeSource.Scanner:
						QRCodeScannerDialog qrCodeScannerDialog = scope.Resolve<QRCodeScannerDialog>();
						qrCodeScannerDialog.Owner = System.Windows.Application.Current.MainWindow;
						qrCodeScannerDialog.ShowDialog();
						break;

					case QRCodeSource.None:
						break;
				}
			}
		}

		private void Design_RequestAddDevices(object sender, EventArgs e)
		{
			Debug.WriteLine("DesignControl: Design_RequestAddDevices()");

			using (ILifetimeScope scope = this._iocScope.BeginLifetimeScope("dialog"))
			{
				DeviceSelectorDialog deviceSelectorDialog = scope.Resolve<DeviceSelectorDialog>();
				deviceSelectorDialog.ShowDialog();
			}
		}

		private void Design_RequestBuildSystem(object sender, CoordinatorViewModel coordinator)
		{
			Debug.WriteLine("DesignControl: Design_RequestBuildSystem()");

			using (ILifetimeScope scope = this._iocScope.BeginLifetimeScope("dialog"))
			{
				BuildSystemWizard buildSystemWizard = scope.Resolve<BuildSystemWizard>();
				buildSystemWizard.ShowDialog();
			}
		}

		private void Design_RequestShowNetworkMap(object sender, NetworkDeviceViewModel e)
		{
			Debug.WriteLine("DesignControl: Design_RequestShowNetworkMap()");

			// Constructed directly with the shared view model rather than resolved from a dialog
			// scope, so no child scope is created or disposed for it.
			LogicalDiagramDialog logicalDiagramDialog = new LogicalDiagramDialog(this._designVM) { Owner = System.Windows.Application.Current.MainWindow };
			logicalDiagramDialog.ShowDialog();
		}

		private void Design_RequestGenerateReport(object sender, EventArgs e)
		{
			Debug.WriteLine("DesignControl: Design_RequestGenerateReport()");

			using (ILifetimeScope scope = this._iocScope.BeginLifetimeScope("dialog"))
			{
				EditReportWizard editReportWizard = scope.Resolve<EditReportWizard>();
				editReportWizard.Owner = System.Windows.Application.Current.MainWindow;
				editReportWizard.ShowDialog();
			}
		}

		private void Design_RequestEditDeviceProperties(object sender, DeviceViewModel device)
		{
			Debug.WriteLine("DesignControl: Design_RequestEditDeviceProperties()");

			using (ILifetimeScope scope = this._iocScope.BeginLifetimeScope("dialog"))
			{
				DevicePropertiesEditorDialog devicePropertiesEditor = scope.Resolve<DevicePropertiesEditorDialog>();
				// Device must be assigned before ShowDialog, because ShowDialog blocks until the
				// dialog closes.
				devicePropertiesEditor.Device = device;
				devicePropertiesEditor.ShowDialog();
			}
		}

		private void Design_RequestReplaceDevice(object sender, DeviceViewModel device)
		{
			Debug.WriteLine("DesignControl: Design_RequestReplaceDevice()");

			using (ILifetimeScope scope = this._iocScope.BeginLifetimeScope("dialog"))
			{
				ReplaceDeviceWizard wizard = scope.Resolve<ReplaceDeviceWizard>();
				// The wizard's DataContext is built from the device, the shared view model and the
				// App's InternalRelease value, and is in place before the wizard is shown.
				wizard.DataContext = ReplaceDeviceViewModelHelper.CreateInstance(device, this._designVM, this._applicationParams.InternalRelease);
				wizard.ShowDialog();
			}
		}

		private void DesignVM_RequestProgramNetworkDevice_Local(object sender, NetworkDeviceViewModel device)
		{
			// Debug.Assert is compiled only in DEBUG builds, and its argument goes with it. In
			// release builds ExpanderNumber.Value is never read, so an ExpanderNumber with no
			// value does not throw here.
			Debug.Assert(device.ExpanderNumber.Value == 1);

			Debug.WriteLine("DesignControl: Design_RequestProgramNetworkDevice_Local()");

			// Only TargetEndpointException is caught and shown as a message. Any other exception
			// from the lookup or the task call propagates to whoever raised the event.
			try
			{
				using (ILifetimeScope scope = this._iocScope.BeginLifetimeScope("dialog"))
				{
					// Local programming resolves the endpoint of the device itself, while the
					// remote variant below resolves the endpoint of the coordinator of the
					// device's system.
					TargetEndpointInfo targetEndpointInfo = CommunicationDeviceHelperWpf.GetTargetEndpointInfo(this._communicationService, device, out TargetEndpointResult result);
					if (targetEndpointInfo == null)
					{
						DialogHelper.ShowTargetEndpointInfoError(device, result);
						return;
					}

					// Writes to the device on the endpoint just resolved, with no reset and the
					// consistency check kept. Passpartout use follows the device's own properties.
					this._taskService.UpdateNetworkDeviceProperties_Local(device, targetEndpointInfo, connectOnlyWithSystemParams: false, reset: false, ignoreConsistencyCheck: false, connectWithPasspartout: device.Properties.ConnectWithPasspartout);
				}
			}
			catch (TargetEndpointException ex)
			{
				DialogHelper.ShowError(ex.Message);
			}
		}

		private void DesignVM_RequestProgramNetworkDevice_Remote(object sender, NetworkDeviceViewModel device)
		{
			Debug.WriteLine("DesignControl: Design_RequestProgramNetworkDevice_Remote()");

			// Looked up outside the try block, so any exception thrown by GetCoordinator is not
			// caught by the TargetEndpointException handler.
			CoordinatorViewModel coordinator = this._designVM.GetCoordinator(device.System);

			try
			{
				using (ILifetimeScope scope = this._iocScope.BeginLifetimeScope("dialog"))
				{
					TargetEndpointInfo targetEndpointInfo = CommunicationDeviceHelperWpf.GetTargetEndpointInfo(this._communicationService, coordinator, out TargetEndpointResult result);
					if (targetEndpointInfo == null)
					{
						DialogHelper.ShowTargetEndpointInfoError(coordinator, result);
						return;
					}

					this._taskService.UpdateNetworkDeviceProperties_Remote(device, targetEndpointInfo);
				}
			}
			catch (TargetEndpointException ex)
			{
				DialogHelper.ShowError(ex.Message);
			}
		}

		private void DesignVM_RequestReadNetworkDevice(object sender, NetworkDeviceViewModel device)
		{
			Debug.WriteLine("DesignControl: DesignVM_RequestReadNetworkDevice()");
		}

		private void DesignVM_RequestSynchronizeRedundantSlave(object sender, NetworkDeviceViewModel device)
		{
			// Redundancy synchronization talks to the device's own endpoint, not to a coordinator,
			// just as local programming does.
			Debug.Assert(device.HasRedundancyEnabled());

			Debug.WriteLine("DesignControl: DesignVM_RequestSynchronizeRedundantSlave()");

			try
			{
				using (ILifetimeScope scope = this._iocScope.BeginLifetimeScope("dialog"))
				{
					TargetEndpointInfo targetEndpointInfo = CommunicationDeviceHelperWpf.GetTargetEndpointInfo(this._communicationService, device, out TargetEndpointResult result);
					if (targetEndpointInfo == null)
					{
						DialogHelper.ShowTargetEndpointInfoError(device, result);
						return;
					}

					this._taskService.SynchronizeRedundantSlave(device, targetEndpointInfo);
				}
			}
			catch (TargetEndpointException ex)
			{
				DialogHelper.ShowError(ex.Message);
			}
		}

		private void DesignVM_RequestProgramChildDevice(object sender, ChildDeviceViewModel device)
		{
			Debug.WriteLine("DesignControl: DesignVM_RequestProgramChildDevice");

			// Child devices are reached through the coordinator of their system, so the endpoint
			// lookup and any error dialog refer to the coordinator, not the child.
			CoordinatorViewModel coordinator = this._designVM.GetCoordinator(device.System);

			try
			{
				using (ILifetimeScope scope = this._iocScope.BeginLifetimeScope("dialog"))
				{
					TargetEndpointInfo targetEndpointInfo = CommunicationDeviceHelperWpf.GetTargetEndpointInfo(this._communicationService, coordinator, out TargetEndpointResult result);
					if (targetEndpointInfo == null)
					{
						DialogHelper.ShowTargetEndpointInfoError(coordinator, result);
						return;
					}

					this._taskService.UpdateChildDeviceProperties(device, targetEndpointInfo);
				}
			}
			catch (TargetEndpointException ex)
			{
				DialogHelper.ShowError(ex.Message);
			}
		}

		private void DesignVM_RequestLinkChildDevice_Normal(object sender, ChildDeviceViewModel device)
		{
			Debug.WriteLine("DesignControl: DesignVM_RequestLinkChildDevice_Normal()");

			try
			{
				using (ILifetimeScope scope = this._iocScope.BeginLifetimeScope("dialog"))
				{
					// The coordinator is held in a NetworkDeviceViewModel variable, which is
					// enough for the endpoint lookup and the error dialog.
					NetworkDeviceViewModel coordinator = this._designVM.GetCoordinator(device.System);
					TargetEndpointInfo targetEndpointInfo = CommunicationDeviceHelperWpf.GetTargetEndpointInfo(this._communicationService, coordinator, out TargetEndpointResult result);
					if (targetEndpointInfo == null)
					{
						DialogHelper.ShowTargetEndpointInfoError(coordinator, result);
						return;
					}

					// wakeup is named in its own position, which lets the positional
					// targetEndpointInfo follow it. Reordering the parameters of LinkChildDevice
					// would break this call.
					this._taskService.LinkChildDevice(device, wakeup: false, targetEndpointInfo);
				}
			}
			catch (TargetEndpointException ex)
			{
				DialogHelper.ShowError(ex.Message);
			}
		}

		private void DesignVM_RequestLinkChildDevice_WakeUp(object sender, ChildDeviceViewModel device)
		{
			Debug.WriteLine("DesignControl: DesignVM_RequestLinkChildDevice_WakeUp()");

			try
			{
				using (ILifetimeScope scope = this._iocScope.BeginLifetimeScope("dialog"))
				{
					NetworkDeviceViewModel coordinator = this._designVM.GetCoordinator(device.System);
					TargetEndpointInfo targetEndpointInfo = CommunicationDeviceHelperWpf.GetTargetEndpointInfo(this._communicationService, coordinator, out TargetEndpointResult result);
					if (targetEndpointInfo == null)
					{
						DialogHelper.ShowTargetEndpointInfoError(coordinator, result);
						return;
					}

					// Same path as the normal link handler; the only difference is wakeup set to
					// true.
					this._taskService.LinkChildDevice(device, wakeup: true, targetEndpointInfo);
				}
			}
			catch (TargetEndpointException ex)
			{
				DialogHelper.ShowError(ex.Message);
			}
		}

		private void DesignVM_RequestTryEnterMaintenanceMode(object sender, CoordinatorViewModel coordinator)
		{
			Debug.WriteLine("DesignControl: DesignVM_RequestTryEnterMaintenanceMode()");

			try
			{
				using (ILifetimeScope scope = this._iocScope.BeginLifetimeScope("dialog"))
				{
					TargetEndpointInfo targetEndpointInfo = CommunicationDeviceHelperWpf.GetTargetEndpointInfo(this._communicationService, coordinator, out TargetEndpointResult result);
					if (targetEndpointInfo == null)
					{
						DialogHelper.ShowTargetEndpointInfoError(coordinator, result);
						return;
					}

					// The coordinator is both the endpoint source and the target of the mode
					// change.
					this._taskService.TryEnterMaintenanceMode(coordinator, targetEndpointInfo);
				}
			}
			catch (TargetEndpointException ex)
			{
				DialogHelper.ShowError(ex.Message);
			}
		}

		private void DesignVM_RequestTryLeaveConfigurationMode(object sender, CoordinatorViewModel coordinator)
		{
			Debug.WriteLine("DesignControl: DesignVM_RequestTryLeaveConfigurationMode()");

			try
			{
				using (ILifetimeScope scope = this._iocScope.BeginLifetimeScope("dialog"))
				{
					TargetEndpointInfo targetEndpointInfo = CommunicationDeviceHelperWpf.GetTargetEndpointInfo(this._communicationService, coordinator, out TargetEndpointResult result);
					if (targetEndpointInfo == null)
					{
						DialogHelper.ShowTargetEndpointInfoError(coordinator, result);
						return;
					}

					// Same endpoint-first sequence as entering maintenance mode, ending in
					// TryLeaveMaintenanceMode on the coordinator.
					this._taskService.TryLeaveMaintenanceMode(coordinator, targetEndpointInfo);
				}
			}
			catch (TargetEndpointException ex)
			{
				DialogHelper.ShowError(ex.Message);
			}
		}

		private void Design_RequestImportFCPSettings(object sender, EventArgs e)
		{
			Debug.WriteLine("DesignControl: Design_RequestImportFCPSettings()");

			using (ILifetimeScope scope = this._iocScope.BeginLifetimeScope("dialog"))
			{
				// The FCP toolbar button is collapsed in the constructor, but this handler stays
				// subscribed, so the wizard still opens whenever the view model raises the event.
				FCPSettingsWizard fcpSettingsWizard = scope.Resolve<FCPSettingsWizard>();
				fcpSettingsWizard.ShowDialog();
			}
		}

		private void ShowHelpButton_Click(object sender, RoutedEventArgs e)
		{
			Debug.WriteLine("DesignControl: ShowHelpButton_Click()");

			// Created directly, without the container, and owned by the main window like most of
			// the dialogs above.
			HelpDialog helpDialog = new HelpDialog { Owner = System.Windows.Application.Current.MainWindow };
			helpDialog.ShowDialog();
		}

		private void toggleButton_Click(object sender, RoutedEventArgs e)
		{
			// ToggleButton flips IsChecked before raising Click, so forcing it back to true means
			// clicking a checked toggle leaves it checked. For example, a second click on an
			// active mode button does not turn that mode off.
			if (sender is ToggleButton toggleButton)
			{
				toggleButton.IsChecked = true;
			}
		}

		/// <summary>
		/// Called from the base-chained constructor after InitializeComponent. Each string is
		/// looked up in the gettext catalog by its English text, which is also what appears when no
		/// translation exists.
		/// </summary>
		protected override void ApplyLocalization()
		{
			// Toolbar ToolTips
			this.editSystemButton.ToolTip = GettextHelper.Catalog.GetString("Edit systems");
			this.editFloorButton.ToolTip = GettextHelper.Catalog.GetString("Edit floors");
			this.addDeviceByQRButton.ToolTip = GettextHelper.Catalog.GetString("Add device by QR code");
			this.addDevicesButton.ToolTip = GettextHelper.Catalog.GetString("Add devices");
			this.removeDeviceButton.ToolTip = GettextHelper.Catalog.GetString("Remove device");
			this.moveHierarchyButton.ToolTip = GettextHelper.Catalog.GetString("Move also child devices");
			this.singleSelectionButton.ToolTip = GettextHelper.Catalog.GetString("Single selection mode");
			this.multipleSelectionButton.ToolTip = GettextHelper.Catalog.GetString("Multiple selection mode");
			this.generateReportButton.ToolTip = GettextHelper.Catalog.GetString("Generate report");
			this.showHelpButton.ToolTip = GettextHelper.Catalog.GetString("Show help");

			// dynamic toolbars
			this.assignDeviceButton.ToolTip = GettextHelper.Catalog.GetString("Assign device");
			this.unassignDeviceButton.ToolTip = GettextHelper.Catalog.GetString("Unassign device");
		}

		#endregion
	}
}
