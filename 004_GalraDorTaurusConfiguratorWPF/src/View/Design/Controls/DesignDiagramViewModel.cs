/*
 * Drives the design floor diagram by wrapping a DesignViewModel. Its mode flags and most commands
 * are read straight from that model. Adding or removing a device sets or clears the device's
 * FloorID, sends the update back through the design model, and redraws the affected child-device
 * links. Property changes on the design model either clear the current node or re-raise the
 * selection and drag flags. Any change to its DeniedNetworkLinks collection rebuilds the denied
 * network links. The base diagram builds nodes and links through the overridden factory methods,
 * and its reload methods are extended here so that denied links are redrawn too.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.WPF.View.Controls;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalaSoft.MvvmLight.CommandWpf;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.Controls
{
    public class DesignDiagramViewModel : BaseDiagramViewModel
    {
        /// <summary>
        /// This reads the base context as a DesignViewModel on every access, and every forwarding
        /// member below goes through it.
        /// </summary>
        private DesignViewModel _designVM => _contextVM as DesignViewModel;

        public SystemViewModel CurrentSystem => _designVM.CurrentSystem;

        /// <summary>
        /// Only these three flags get change notification from this class, which re-raises it in
        /// Design_PropertyChanged. CurrentSystem is read-through with no notification raised here.
        /// </summary>
        public bool IsSingleSelectionModeActive => _designVM.IsSingleSelectionModeActive;
        public bool IsMultipleSelectionModeActive => _designVM.IsMultipleSelectionModeActive;
        public bool IsHierarchyDragModeActive => _designVM.IsHierarchyDragModeActive;

        // only one command for each type of parameter (ChildDeviceViewModel, NetworkDeviceViewModel)
        public RelayCommand<ChildDeviceViewModel> StartChildDeviceAssignment => _designVM.StartChildDeviceAssignment;
        public RelayCommand<NetworkDeviceViewModel> EndChildDeviceAssignment => _designVM.EndChildDeviceAssignment;
        public RelayCommand<ChildDeviceViewModel> UnassignChildDevice => _designVM.UnassignChildDevice;

        public RelayCommand StartSelectedChildDevicesAssignment => _designVM.StartSelectedChildDevicesAssignment;
        public RelayCommand<NetworkDeviceViewModel> EndSelectedChildDevicesAssignment => _designVM.EndSelectedChildDevicesAssignment;
        public RelayCommand UnassignSelectedChildDevices => _designVM.UnassignSelectedChildDevices;

        public RelayCommand<NetworkDeviceViewModel> StartNetworkDeviceLinkDenial => _designVM.StartNetworkDeviceLinkDenial;
        public RelayCommand<NetworkDeviceViewModel> EndNetworkDeviceLinkDenial => _designVM.EndNetworkDeviceLinkDenial;

        /// <summary>
        /// Like those above, these commands return the design model's own instances, so execute and
        /// can-execute logic live there.
        /// </summary>
        public RelayCommand<CoordinatorViewModel> BuildSystem => _designVM.BuildSystem;
        public RelayCommand<CoordinatorViewModel> ReassignVirtualAddresses => _designVM.ReassignVirtualAddresses;
        public RelayCommand<DeviceViewModel> EditDeviceProperties => _designVM.EditDeviceProperties;
        public RelayCommand<NetworkDeviceViewModel> ProgramNetworkDevice_Local => _designVM.ProgramNetworkDevice_Local;
        public RelayCommand<NetworkDeviceViewModel> ProgramNetworkDevice_Remote => _designVM.ProgramNetworkDevice_Remote;
        public RelayCommand<ChildDeviceViewModel> ProgramChildDevice => _designVM.ProgramChildDevice;
        public RelayCommand<NetworkDeviceViewModel> SynchronizeReduntantSlave => _designVM.SynchronizeRedundantSlave;
        public RelayCommand<DeviceViewModel> ReplaceDevice => _designVM.ReplaceDevice;
        public RelayCommand<CoordinatorViewModel> EnterMaintenanceMode => _designVM.EnterMaintenanceMode;
        public RelayCommand<CoordinatorViewModel> LeaveMaintenanceMode => _designVM.LeaveMaintenanceMode;
        public RelayCommand<NetworkDeviceViewModel> ReadNetworkDevice => _designVM.ReadNetworkDevice;
        public RelayCommand<ChildDeviceViewModel> LinkChildDevice_Normal => _designVM.LinkChildDevice_Normal;
        public RelayCommand<ChildDeviceViewModel> LinkChildDevice_WakeUp => _designVM.LinkChildDevice_WakeUp;


        // Adding and removing devices from the diagram
        public RelayCommand<DeviceViewModel> AddDeviceToDiagram { get; private set; }
        public RelayCommand<DeviceViewModel> RemoveDeviceFromDiagram { get; private set; }
        /// <summary>
        /// Places the device on whichever floor the base diagram currently holds in _floor. It
        /// saves the device with UpdateDevice, passing true as the second argument, while
        /// UpdateDevices below passes false. Links are then refreshed for the new placement.
        /// </summary>
        private void _AddDeviceToDiagram(DeviceViewModel device)
        {
            Debug.Assert(device != null);

            device.Properties.FloorID = _floor.FloorID;
            _designVM.UpdateDevice(device, true);

            // Refresh child devices links
            if (device is NetworkDeviceViewModel networkDevice)
            {
                // Moving a network device affects the link of every shown child device with the
                // same ExpanderNumber, so all of them are reloaded. A moved child device only
                // needs its own link redrawn.
                _ReloadChildDevicesLinks(networkDevice);
            }
            else if (device is ChildDeviceViewModel childDevice)
            {
                _ReloadChildDeviceLink(childDevice);
            }
        }
        /// <summary>
        /// Adding is refused while any two-step action is active. It is also refused for a device
        /// that already has a floor.
        /// </summary>
        private bool _AddDeviceToDiagram_CanExecute(DeviceViewModel device)
        {
            Debug.Assert(device != null);

            if (_designVM.AnyTwoStepActionsActive())
                return false;
            // A non-null FloorID means the device sits on some floor, not necessarily this one, so
            // it has to be removed from the diagram before it can be added again.
            if (device.FloorID != null)
                return false;

            // The Coordinator can be added to the diagram since it can be put directly on the floor
            // (No more checks)

            return true;
        }

        /// <summary>
        /// Asks for confirmation first, and a No answer changes nothing. On Yes, FloorID is cleared
        /// and the same update and link refresh as adding are run.
        /// </summary>
        private void _RemoveDeviceFromDiagram(DeviceViewModel device)
        {
            Debug.Assert(device != null);

            string question = GettextHelper.Catalog.GetString("Are you sure you want to remove the current device from the map?");
            bool result = _dialogService.AskQuestion(question, "", DialogButtons.YesNo, DialogImage.Warning);
            if (result)
            {
                // With FloorID null the device drops off the floor layout, but its network links
                // can still exist, as the note in CreateNetworkDeviceLinkVM explains.
                device.Properties.FloorID = null;
                _designVM.UpdateDevice(device, true);

                // Refresh child devices links
                if (device is NetworkDeviceViewModel networkDevice)
                {
                    _ReloadChildDevicesLinks(networkDevice);
                }
                else if (device is ChildDeviceViewModel childDevice)
                {
                    _ReloadChildDeviceLink(childDevice);
                }
            }
        }
        /// <summary>
        /// Removal has stricter rules than adding. A system must be loaded and the device must
        /// belong to it, no two-step action may be active, and the device must currently have a
        /// floor.
        /// </summary>
        private bool _RemoveDeviceFromDiagram_CanExecute(DeviceViewModel device)
        {
            Debug.Assert(device != null);

            // This null check has to come before the SystemID comparison, which reads
            // CurrentSystem.SystemID.
            if (_designVM.CurrentSystem == null)
                return false;
            if (device.System.SystemID != _designVM.CurrentSystem.SystemID)
                return false;
            if (_designVM.AnyTwoStepActionsActive())
                return false;
            if (device.FloorID == null)
                return false;

            return true;
        }

        /// <summary>
        /// Subscribes to the design model's PropertyChanged and to its DeniedNetworkLinks
        /// collection. Neither subscription is removed within this class.
        /// </summary>
        public DesignDiagramViewModel(DesignViewModel designVM, IDialogService dialogService)
            : base(designVM, dialogService)
        {
            // commands
            AddDeviceToDiagram = new RelayCommand<DeviceViewModel>(_AddDeviceToDiagram, _AddDeviceToDiagram_CanExecute);
            RemoveDeviceFromDiagram = new RelayCommand<DeviceViewModel>(_RemoveDeviceFromDiagram, _RemoveDeviceFromDiagram_CanExecute);

            _designVM.PropertyChanged += Design_PropertyChanged;

            // Reload denied network links when the collection has been modified
            ((INotifyCollectionChanged)_designVM.DeniedNetworkLinks).CollectionChanged += (s, e) => _ReloadDeniedNetworkLinks();
        }
        private void Design_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is DesignViewModel design)
            {
                if (e.PropertyName == nameof(DesignViewModel.ChildDeviceToAssign)
                    || e.PropertyName == nameof(DesignViewModel.NetworkDeviceToDenyLink)
                    || e.PropertyName == nameof(DesignViewModel.IsMultipleSelectionModeActive))
                {
                    // The current node is cleared whenever any of these three properties changes,
                    // whatever the new value is.
                    CurrentNode = null;
                }
                if (e.PropertyName == nameof(DesignViewModel.IsMultipleDevicesActionActive))
                {
                    // Unlike the three properties above, this one clears the current node only
                    // when the multi-device action ends, that is when it becomes false. Starting
                    // an action keeps the current node.
                    if (design.IsMultipleDevicesActionActive == false)
                    {
                        CurrentNode = null;
                    }
                }

                if (e.PropertyName == nameof(DesignViewModel.IsSingleSelectionModeActive)
                    || e.PropertyName == nameof(DesignViewModel.IsMultipleSelectionModeActive))
                {
                    // Both flags are raised when either one changes, so bindings on the other flag
                    // refresh as well.
                    OnPropertyChanged(nameof(IsSingleSelectionModeActive));
                    OnPropertyChanged(nameof(IsMultipleSelectionModeActive));
                }
                if (e.PropertyName == nameof(DesignViewModel.IsHierarchyDragModeActive))
                {
                    OnPropertyChanged(nameof(IsHierarchyDragModeActive));
                }
            }
        }

        /// <summary>
        /// This passes false as the second argument, whereas the add and remove paths call
        /// UpdateDevice with true.
        /// </summary>
        public void UpdateDevices(IEnumerable<DeviceViewModel> devices)
            => _designVM.UpdateDevices(devices, false);

        public void AddDeviceToMultipleSelection(DeviceViewModel device)
           => _designVM.AddDeviceToMultipleSelection(device);

        public void RemoveDeviceFromMultipleSelection(DeviceViewModel device)
            => _designVM.RemoveDeviceFromMultipleSelection(device);


        /// <summary>
        /// Denied links are rebuilt only when a floor is given. With a null floor, only the base
        /// reload runs.
        /// </summary>
        protected override void _ReloadDiagram(FloorViewModel floor)
        {
            Debug.WriteLine("DesignDiagramViewModel: _ReloadDiagram()");

            base._ReloadDiagram(floor);

            if (floor != null)
            {
                _ReloadDeniedNetworkLinks();
            }
        }

        /// <summary>
        /// The base reload runs first. Denied links are then rebuilt only if the batch holds at
        /// least one network device, so a batch of child devices alone leaves them as they are.
        /// </summary>
        protected override void _ReloadLinks(IEnumerable<DeviceViewModel> devices)
        {
            Debug.Assert(devices != null);

            base._ReloadLinks(devices);

            // Load denied network links
            int networksCount = devices.Count(d => d is NetworkDeviceViewModel);
            if (networksCount > 0)
            {
                _ReloadDeniedNetworkLinks();
            }
        }

        /// <summary>
        /// Matching here uses ExpanderNumber, not NetworkDeviceID as in GetAssociatedChildDevices,
        /// and only child devices currently shown as nodes are considered.
        /// </summary>
        private void _ReloadChildDevicesLinks(NetworkDeviceViewModel networkDevice)
        {
            var nodes = DeviceNodes.Where(n =>
            {
                if (n.Content is ChildDeviceViewModel childDeviceModel)
                    return (childDeviceModel.ExpanderNumber == networkDevice.ExpanderNumber);
                else
                    return false;
            }).Select(n => n.Content as ChildDeviceViewModel);
            foreach (var childDevice in nodes)
            {
                _ReloadChildDeviceLink(childDevice);
            }
        }
        /// <summary>
        /// Performs a full rebuild: every NetworkDenied link is removed, then one link is recreated
        /// for each entry in DeniedNetworkLinks. Repeated calls therefore never accumulate
        /// duplicates.
        /// </summary>
        private void _ReloadDeniedNetworkLinks()
        {
            // Remove denied network links
            IList<LinkViewModel> deniedLinks = _links.Where(c => c.LinkType == LinkType.NetworkDenied).ToList();
            _links.RemoveRange(deniedLinks);

            // Recreate denied network links
            foreach (var link in _designVM.DeniedNetworkLinks)
            {
                // Link (source & target nodes IDs)
                string sourceID = FloorDiagramControlHelper.GetNetworkDeviceNodeID(link.SourceNetworkDeviceID);
                string targetID = FloorDiagramControlHelper.GetNetworkDeviceNodeID(link.TargetNetworkDeviceID);
                var linkVM = FloorDiagramControlHelper.CreateLink(null, sourceID, targetID, LinkType.NetworkDenied);
                _links.Add(linkVM);
            }
        }

        /// <summary>
        /// Each node is created with the design model and then given its device.
        /// </summary>
        protected override BaseDeviceNodeViewModel CreateDeviceNodeVM(DeviceViewModel device)
        {
            DeviceNodeViewModel deviceNode = new DeviceNodeViewModel(_designVM);
            deviceNode.SetDevice(device);

            return deviceNode;
        }
        /// <summary>
        /// A Field link runs from the child device's node to the network device node whose ID the
        /// base supplies.
        /// </summary>
        protected override LinkViewModel CreateChildDeviceLinkVM(ChildDeviceViewModel childDevice, string networkDeviceNodeID)
        {
            var link = FloorDiagramControlHelper.CreateLink(
                null,
                FloorDiagramControlHelper.GetNodeID(childDevice),
                networkDeviceNodeID,
                LinkType.Field);
            return link;
        }
        /// <summary>
        /// Returns null when either endpoint is missing from the diagram's nodes, for example a
        /// network device with no floor. In that case no link is drawn even though the network link
        /// exists.
        /// </summary>
        protected override LinkViewModel CreateNetworkDeviceLinkVM(NetworkDeviceLinkViewModel link)
        {
            // NOTE: devices that do not have layout data (so floor ID is null, X = 0 and Y = 0) should not be displayed on the floor layout, but they can have a network link

            LinkViewModel networkLink = null;

            // Check if the two network nodes exist
            string sourceID = FloorDiagramControlHelper.GetNetworkDeviceNodeID(link.SourceNetworkDeviceID);
            // Node IDs are compared as strings by casting n.ID, so both ends must use the ID
            // format produced by GetNetworkDeviceNodeID.
            var sourceNodes = _deviceNodes.Where(n => (string)n.ID == sourceID);
            string targetID = FloorDiagramControlHelper.GetNetworkDeviceNodeID(link.TargetNetworkDeviceID);
            var targetNodes = _deviceNodes.Where(n => (string)n.ID == targetID);
            if (sourceNodes.Count() > 0 && targetNodes.Count() > 0)
            {
                networkLink = FloorDiagramControlHelper.CreateLink(null, sourceID, targetID, LinkType.Network);
            }

            return networkLink;
        }

        /// <summary>
        /// Searches all of the design model's child devices, including ones not placed on this
        /// diagram. It matches on NetworkDeviceID.
        /// </summary>
        public IEnumerable<ChildDeviceViewModel> GetAssociatedChildDevices(NetworkDeviceViewModel networkDevice)
            => _designVM.ChildDevices.Where(cd => cd.NetworkDeviceID == networkDevice.NetworkDeviceID);
    }
}
