/*
 * Runs the replace-network-device flow in a dialog driven by an ExpanderReplacerViewModel. The
 * view model raises StartProgramCoordinator, StartProgramExpander and CloseWindow, and the dialog
 * answers each one. It does the programming work through services resolved from the given Autofac
 * scope. Both programming steps need a target endpoint reached over a NetworkDeviceUSB channel. On
 * any failure they call OperationFailed; success is reported back through
 * CoordinatorProgrammingCompleted or ExpanderProgrammingCompleted.
 */
using System;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using System.Windows;
using System.Windows.Controls;
using GalraDor.TaurusConfigurator.WPF.View.Status;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Services.Communication;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.WPF.Services.Communication;
using GalraDor.TaurusConfigurator.WPF.Services;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using Autofac;

namespace GalraDor.TaurusConfigurator.WPF.View.Dialogs
{
    /// <summary>
    /// Interaction logic for ExpanderReplacerDialog.xaml
    /// </summary>
    public partial class ExpanderReplacerDialog : AdaptableDialog
    {
        /// <summary>
        /// Runs the property update that writes to a device over a resolved endpoint.
        /// </summary>
        readonly IBackgroundTaskService _taskService;
        /// <summary>
        /// Used to find the endpoint through which a device can be reached.
        /// </summary>
        readonly ICommunicationService _communicationService;

        /// <summary>
        /// iocScope and context must not be null; the asserts check this only in debug builds.
        /// </summary>
        public ExpanderReplacerDialog(ILifetimeScope iocScope, ExpanderReplacerViewModel context)
        {
            Debug.Assert(iocScope != null);
            Debug.Assert(context != null);

            InitializeComponent();
            ApplyLocalization();

            _communicationService = iocScope.Resolve<ICommunicationService>();
            _taskService = iocScope.Resolve<IBackgroundTaskService>();

            // The DataContext must be set before the subscriptions below, because every handler
            // reads it back and casts it to ExpanderReplacerViewModel.
            DataContext = context;

            ExpanderReplacerViewModel vm = (ExpanderReplacerViewModel)DataContext;
            vm.StartProgramCoordinator += _StartProgramCoordinatorRequested;
            vm.StartProgramExpander += _StartProgramExpanderRequested;
            vm.CloseWindow += _CloseWindow;
        }

        protected override void ApplyLocalization()
        {
            Title = GettextHelper.Catalog.GetString("Replace network device");
            operationTB.Text = GettextHelper.Catalog.GetString("Operation completed");
            programTB.Text = GettextHelper.Catalog.GetString("Programming device...");
            questionTB.Text = GettextHelper.Catalog.GetString("Please insert the new UUID you wish to use");
            closeButton.Content = GettextHelper.Catalog.GetString("Close");
            cancelButton.Content = GettextHelper.Catalog.GetString("Cancel");
            nextButton.Content = GettextHelper.Catalog.GetString("Next");
        }

        private void _CloseWindow(object? sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Programs the coordinator with the new UniqueID of the replaced device. The event carries
        /// no result, so the outcome goes back to the view model only through the methods it calls.
        /// </summary>
        private void _StartProgramCoordinatorRequested(object? sender, EventArgs e)
        {
            Debug.WriteLine("_StartProgramCoordinator");
            ExpanderReplacerViewModel vm = (ExpanderReplacerViewModel)DataContext;

            CoordinatorViewModel coordinator = vm.DesignViewModel.GetCoordinator();
            NetworkDeviceViewModel networkDevice = (NetworkDeviceViewModel)vm.Device;

            // When no endpoint is found, targetEndpointResult holds the reason, and that reason is
            // shown to the user.
            TargetEndpointInfo? targetEndpointInfo = CommunicationDeviceHelperWpf.GetTargetEndpointInfo(_communicationService, coordinator, out TargetEndpointResult targetEndpointResult);

            if (targetEndpointInfo == null)
            {
                DialogHelper.ShowTargetEndpointInfoError(coordinator, targetEndpointResult);
                vm.OperationFailed();
            }
            else
            {
                // Any channel other than a direct USB link is refused before anything on the
                // device is changed.
                if (targetEndpointInfo.ChannelInfo.ChannelType != ChannelType.NetworkDeviceUSB)
                {
                    string msg = GettextHelper.Catalog.GetString("Replace operation is allowed only when directly connected to coordinator device with USB cable");
                    DialogHelper.ShowError(msg, "");
                    vm.OperationFailed();
                }
                else
                {
                    // This flag is set on the view model just before any device data is altered.
                    vm.RestoreTranslatorIfAborted = true;
                    // The new UniqueID is written into the replaced device's properties before the
                    // coordinator update runs. It is not reverted when the update returns false.
                    networkDevice.Properties.UniqueIDString = vm.NewUniqueID;
                    // The boolean flags are true, false, false, false here, against false, true,
                    // true, true in the expander step.
                    bool result = _taskService.UpdateNetworkDeviceProperties_Local(coordinator, targetEndpointInfo, true, false, false, false);
                    if (result)
                    {
                        vm.CoordinatorProgrammingCompleted();
                    }
                    else
                    {
                        vm.OperationFailed();
                    }
                }
            }
        }

        /// <summary>
        /// Follows the coordinator step's pattern, but resolves the endpoint for the network device
        /// itself and leaves the UniqueID and the restore flag untouched.
        /// </summary>
        private void _StartProgramExpanderRequested(object? sender, EventArgs e)
        {
            Debug.WriteLine("_StartProgramExpander");
            ExpanderReplacerViewModel vm = (ExpanderReplacerViewModel)DataContext;
            NetworkDeviceViewModel networkDevice = (NetworkDeviceViewModel)vm.Device;

            TargetEndpointInfo? targetEndpointInfo = CommunicationDeviceHelperWpf.GetTargetEndpointInfo(_communicationService, networkDevice, out TargetEndpointResult targetEndpointResult);

            if (targetEndpointInfo == null)
            {
                DialogHelper.ShowTargetEndpointInfoError(networkDevice, targetEndpointResult);
                vm.OperationFailed();
            }
            else
            {
                if (targetEndpointInfo.ChannelInfo.ChannelType != ChannelType.NetworkDeviceUSB)
                {
                    string msg = GettextHelper.Catalog.GetString("Replace operation is allowed only when directly connected to coordinator device with USB cable");
                    DialogHelper.ShowError(msg, "");
                    vm.OperationFailed();
                }
                else
                {
                    // Pushes the network device's own properties, including any UniqueIDString set
                    // earlier by the coordinator step.
                    bool result = _taskService.UpdateNetworkDeviceProperties_Local(networkDevice, targetEndpointInfo, false, true, true, true);
                    if (result)
                    {
                        vm.ExpanderProgrammingCompleted();
                    }
                    else
                    {
                        vm.OperationFailed();
                    }
                }
            }
        }
    }
}
