/*
 * Lets the user send a radio message to one child device and shows whether the communication layer
 * can take it. The dialog resolves the StatusViewModel from the given scope. Whenever monitoring
 * starts or stops, a send begins or a sent message is reported, it copies the state of the
 * monitoring task into the view model's CommLayerStatus. Sends requested by the view model go
 * through the monitoring task, and a one-shot MessageToChildSent subscription updates the status
 * again once the message is out.
 */
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Status;
using Autofac;
using System;
using System.Diagnostics;

using static GalraDor.TaurusConfigurator.WPF.ViewModel.Status.ChildDeviceCommandParameterViewModel;

namespace GalraDor.TaurusConfigurator.WPF.View.Status
{
    /// <summary>
    /// Interaction logic for EvoChildDeviceCommandDialog.xaml
    /// </summary>
    public partial class EvoChildDeviceCommandDialog : AdaptableDialog
    {
        #region METHODS

        public EvoChildDeviceCommandDialog(ILifetimeScope iocScope, ChildDeviceCommandParameterViewModel context)
        {
            this.InitializeComponent();
            this.ApplyLocalization();

            Debug.Assert(context != null);
            Debug.Assert(iocScope != null);

            InitializeComponent();
            childDeviceControl.Children.Clear();
            childDeviceControl.Children.Add(new DeviceCommand.ChildDeviceCommandParameterControl());
            // DataContext must be set before the subscription below, because ViewModel reads it
            // back.
            DataContext = context;

            _iocScope = iocScope;

            ViewModel.RequestSendMessageToChild += _SendMessageToChild;

            _statusVM = _iocScope.Resolve<StatusViewModel>();
            _statusVM.StatusMonitorStarted += _StatusMonitorStarted;
            _statusVM.StatusMonitorStopped += _StatusMonitorStopped;
            // The StatusViewModel events are unhooked on Closed so the resolved view model stops
            // calling into a closed dialog.
            Closed += _DialogClosed;

            // Ensure proper display of view in connection with the type of comm layer and the
            // availability of the comm layer
            _SetDeviceCommandViewStatus();
        }

        protected override void ApplyLocalization()
        {
            Title = GettextHelper.Catalog.GetString("Child device Command");
        }

        private void _SetDeviceCommandViewStatus()
        {
            // A DataContext of another type throws InvalidCastException here.
            ChildDeviceCommandParameterViewModel vm = (ChildDeviceCommandParameterViewModel)DataContext;

            // No monitoring task means UNAVAILABLE; with a task, the status is SENDING while
            // SendingMessage is true and AVAILABLE otherwise.
            if (_statusVM.StatusMonitoringTask is not null)
            {
                if (_statusVM.StatusMonitoringTask.SendingMessage)
                {
                    vm.CommLayerStatus = ChildCommLayerStatus.SENDING;
                }
                else
                {
                    vm.CommLayerStatus = ChildCommLayerStatus.AVAILABLE;
                }
            }
            else
            {
                vm.CommLayerStatus = ChildCommLayerStatus.UNAVAILABLE;
            }
        }

        private void _StatusMonitorStarted(object? sender, StatusMonitorViewModel e)
        {
            Debug.WriteLine("Monitoring started");
            _SetDeviceCommandViewStatus();
        }

        private void _StatusMonitorStopped(object? sender, System.EventArgs e)
        {
            Debug.WriteLine("Monitoring stopped");
            _SetDeviceCommandViewStatus();
        }

        private void _DialogClosed(object? sender, System.EventArgs e)
        {
            _statusVM.StatusMonitorStarted -= _StatusMonitorStarted;
            _statusVM.StatusMonitorStopped -= _StatusMonitorStopped;
        }

        private void _MessageSent(object? sender, System.EventArgs e)
        {
            // Unsubscribing here makes each subscription fire once per send; the handler is
            // attached only when a monitoring task exists.
            _statusVM.StatusMonitoringTask!.MessageToChildSent -= _MessageSent;
            _SetDeviceCommandViewStatus();
        }

        private void _SendMessageToChild(object? sender, ChildRadioMessage msg)
        {
            // Without a monitoring task the message is dropped and the status is left as it is.
            if (_statusVM.StatusMonitoringTask is not null)
            {
                // Subscribing before the send also catches a completion raised while
                // SendMessageToOneChild is still running.
                _statusVM.StatusMonitoringTask.MessageToChildSent += _MessageSent;
                _statusVM.StatusMonitoringTask.SendMessageToOneChild(msg);
                _SetDeviceCommandViewStatus();
            }
        }

        #endregion

        #region PRIVATE PROPERTIES

        private readonly ILifetimeScope _iocScope;
        private readonly StatusViewModel _statusVM;

        /// <summary>
        /// The ! only silences the compiler: a DataContext of another type yields null.
        /// </summary>
        private ChildDeviceCommandParameterViewModel ViewModel => (ChildDeviceCommandParameterViewModel)(DataContext as ChildDeviceCommandParameterViewModel)!;

        #endregion
    }
}
