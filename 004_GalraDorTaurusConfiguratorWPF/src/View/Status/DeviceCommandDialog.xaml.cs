/*
 * Shows the command control for one device and passes its send requests to the status monitoring
 * task. The constructor picks a child or network command panel from the device identifier and
 * binds it to the DeviceCommandViewModel. It also subscribes to the view model's send requests and
 * to the monitor's start and stop events. Messages for many children are sent one at a time: the
 * first goes out at once, and each MessageToChildSent completion sends the next queued copy. The
 * comm layer status on screen is worked out again after every monitor change and every send. Every
 * subscription is removed when the window closes.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Status;
using GalraDor.TaurusConfigurator.WPF.View.Status.DeviceCommand;
using Autofac;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Data = GalraDor.TaurusConfigurator.Data.ViewModels;
using Models = GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using ViewModel = GalraDor.TaurusConfigurator.WPF.ViewModel.Status;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.View.Status
{
    public partial class DeviceCommandDialog : AdaptableDialog
    {
        #region Fields

        /// <summary>
        /// Used only to resolve the StatusViewModel, whose monitoring task carries the actual
        /// sends.
        /// </summary>
        readonly ILifetimeScope _iocScope;
        readonly StatusViewModel _statusVM;

        /// <summary>
        /// Taken around each dequeue-and-send step, so that deciding which message goes next and
        /// starting it happen as one step.
        /// </summary>
        readonly object _messagesQueueLock;
        /// <summary>
        /// Copies of a broadcast message that are waiting for the previous send to finish before
        /// they go out.
        /// </summary>
        readonly Queue<ChildRadioMessage> _messagesQueue;
        #endregion Fields

        #region Constructors

        public DeviceCommandDialog(ILifetimeScope iocScope, DeviceCommandViewModel context)
        {
            Debug.Assert(context != null);
            Debug.Assert(iocScope != null);

            InitializeComponent();

            ApplyLocalization();

            // Removes any panel left from the markup and adds at most one. If the identifier is
            // neither a child nor a network device, the panel stays empty.
            deviceControl.Children.Clear();
            if (DeviceIdentifierHelper.IsChildDevice(context.CurrentDevice.Identifier))
                deviceControl.Children.Add(new ChildDeviceCommandControl());
            else if (DeviceIdentifierHelper.IsNetworkDevice(context.CurrentDevice.Identifier))
                deviceControl.Children.Add(new NetworkDeviceCommandControl());

            // Must come before the subscriptions below, because the ViewModel property reads
            // DataContext and would return null earlier.
            DataContext = context;

            _iocScope = iocScope;

            ViewModel.RequestSendMessageToChild += _SendMessageToChild;
            ViewModel.RequestSendMessageToManyChildren += _SendMessageToManyChildren;

            // The status view model's start and stop events keep the shown comm layer status
            // current while the dialog is open.
            _statusVM = _iocScope.Resolve<StatusViewModel>();
            _statusVM.StatusMonitorStarted += _StatusMonitorStarted;
            _statusVM.StatusMonitorStopped += _StatusMonitorStopped;
            Closed += _DialogClosed;

            // Relies on DataContext already being set, because the method casts it directly.
            _SetDeviceCommandViewStatus();

            _messagesQueueLock = new object();
            _messagesQueue = new Queue<ChildRadioMessage>();

        }
        #endregion Constructors

        #region Protected methods

        protected override void ApplyLocalization()
        {
            // Windows
            Title = Catalog.GetString("Device command");
            // UIElements
            closeButton.Content = Catalog.GetString("Close");
        }


        #endregion Protected methods

        #region Private properties

        /// <summary>
        /// Returns null when DataContext is not a DeviceCommandViewModel.
        /// </summary>
        DeviceCommandViewModel ViewModel
        {
            get => DataContext as DeviceCommandViewModel;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Maps the monitor state to a status. With no monitoring task the status is UNAVAILABLE.
        /// With a task that is sending a message it is SENDING, and otherwise it is AVAILABLE.
        /// </summary>
        private void _SetDeviceCommandViewStatus()
        {
            DeviceCommandViewModel deviceCommandVM = (DeviceCommandViewModel)DataContext;
            if (_statusVM.StatusMonitoringTask != null)
            {
                if (_statusVM.StatusMonitoringTask.SendingMessage)
                {
                    deviceCommandVM.CommLayerStatus = DeviceCommandViewModel.ChildCommLayerStatus.SENDING;
                }
                else
                {
                    deviceCommandVM.CommLayerStatus = DeviceCommandViewModel.ChildCommLayerStatus.AVAILABLE;
                }
            }
            else
            {
                deviceCommandVM.CommLayerStatus = DeviceCommandViewModel.ChildCommLayerStatus.UNAVAILABLE;
            }
        }

        /// <summary>
        /// Undoes each subscription made in the constructor, so the status view model's events no
        /// longer reference this dialog after it closes.
        /// </summary>
        private void _DialogClosed(object sender, EventArgs e)
        {
            Closed -= _DialogClosed;
            ViewModel.RequestSendMessageToChild -= _SendMessageToChild;
            ViewModel.RequestSendMessageToManyChildren -= _SendMessageToManyChildren;
            _statusVM.StatusMonitorStarted -= _StatusMonitorStarted;
            _statusVM.StatusMonitorStopped -= _StatusMonitorStopped;
        }

        private void _StatusMonitorStarted(object sender, StatusMonitorViewModel e)
        {
            Debug.WriteLine("Monitoring started");
            _SetDeviceCommandViewStatus();
        }

        private void _StatusMonitorStopped(object sender, EventArgs e)
        {
            Debug.WriteLine("Monitoring stopped");
            _SetDeviceCommandViewStatus();
        }

        /// <summary>
        /// Runs when a send completes and then starts the next queued copy. For three eligible
        /// children, the first is sent directly and two are queued. The first completion sends the
        /// second, and the second completion sends the third. After the third completion the queue
        /// is empty and the handler stays detached.
        /// </summary>
        private void _MessageSent(object sender, EventArgs e)
        {
            // Detaching before any re-subscribe keeps at most one subscription from this chain, so
            // one completion never triggers two sends.
            _statusVM.StatusMonitoringTask.MessageToChildSent -= _MessageSent;
            _SetDeviceCommandViewStatus();
            lock (_messagesQueueLock)
            {
                if (_messagesQueue.Any())
                {
                    ChildRadioMessage msgCopy = _messagesQueue.Dequeue();
                    // Subscribing before the send means the completion is observed even if it is
                    // raised during the call.
                    _statusVM.StatusMonitoringTask.MessageToChildSent += _MessageSent;
                    _statusVM.StatusMonitoringTask.SendMessageToOneChild(msgCopy);
                    _SetDeviceCommandViewStatus();

                }
            }

        }

        /// <summary>
        /// Sends one message. With no monitoring task the request is dropped and the status is not
        /// changed.
        /// </summary>
        private void _SendMessageToChild(object sender, ChildRadioMessage msg)
        {
            if (_statusVM.StatusMonitoringTask != null)
            {
                _statusVM.StatusMonitoringTask.MessageToChildSent += _MessageSent;
                _statusVM.StatusMonitoringTask.SendMessageToOneChild(msg);
                _SetDeviceCommandViewStatus();
            }
        }

        /// <summary>
        /// Sends a copy of the message to each associated child, one copy at a time. Nothing is
        /// sent unless a monitoring task exists and the current device is a coordinator.
        /// </summary>
        private void _SendMessageToManyChildren(object sender, ChildRadioMessage msg)
        {
            if (_statusVM.StatusMonitoringTask != null)
            {
                CoordinatorViewModel cVM = ViewModel.CurrentDevice as CoordinatorViewModel;
                if (cVM != null)
                {
                    IEnumerable<ChildDeviceViewModel> children;
                    // An empty address means the message goes to all children of the coordinator's
                    // system. Otherwise it goes only to the coordinator's own children.
                    if (msg.DeviceAddress.IsEmpty)
                    {
                        children = _statusVM.GetChildDevices(cVM.System);
                    }
                    else
                    {
                        // This is a child propagated message
                        children = _statusVM.GetChildDevices(cVM);
                    }

                    foreach (var c in children)
                    {
                        // Children still waiting for association get no copy and are never added
                        // to the queue.
                        if (Models.DeviceConsistencyHelper.IsToBeAssociated(c.Consistency))
                        {
                            // Do not send any message to this child since it is not been associated yet.
                            continue;
                        }
                        // Prepare the copy of the child message
                        msg = msg.CreateCopy(c.Address);
                        // Enqueue the copy of the message
                        _messagesQueue.Enqueue(msg);
                    }

                    // Starts only the first queued copy; _MessageSent sends the rest as each send
                    // completes. If every child was skipped, the queue is empty and nothing is
                    // sent.
                    lock (_messagesQueueLock)
                    {
                        if (_messagesQueue.Any())
                        {
                            msg = _messagesQueue.Dequeue();
                            _statusVM.StatusMonitoringTask.MessageToChildSent += _MessageSent;
                            _statusVM.StatusMonitoringTask.SendMessageToOneChild(msg);
                            _SetDeviceCommandViewStatus();
                        }
                    }
                }
            }
        }

        #endregion Private methods
    }
}
