#nullable disable
using System.Diagnostics;

using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Design
{
    /// <summary>
    /// Provides properties and methods for the Device Properties Editor view of a network device.
    /// </summary>
    public class NetworkDevicePropertiesEditorViewModel : DevicePropertiesEditorViewModel
    {
        /// <summary>
        /// Gets the device currently shown.
        /// </summary>
        public new NetworkDeviceViewModel CurrentDevice
        {
            get { return (NetworkDeviceViewModel)base.CurrentDevice; }
        }

        /// <summary>
        /// Gets the properties of the device being edited.
        /// </summary>
        public new NetworkDevicePropertiesViewModel Properties
        {
            get { return (NetworkDevicePropertiesViewModel)base.Properties; }
        }


        /// <summary>
        /// Apply the changes to the device.
        /// </summary>
        protected override void _SaveDevice()
        {
            Debug.WriteLine("NetworkDevicePropertiesEditorViewModel: _SaveDevice()");

            // The consistency checks compare the stored properties with the edited copy, so they
            // run before CopyTo makes both sides equal.
            ConsistencyAction networkAction = NetworkDeviceViewModelHelper.CheckConsistency(CurrentDevice.Properties, Properties);
            if (networkAction == ConsistencyAction.UpdateCoordinatorAndExpander)
            {
                // Marks the device and its coordinator
                _designVM.SetNetworkDevicesConsistency(CurrentDevice, true);
            }
            else if (networkAction == ConsistencyAction.UpdateCoordinator && Coordinator != null)
            {
                _designVM.SetCoordinatorConsistency(true, Coordinator);
            }

            // New field channels need the device's child devices to be linked again
            bool relinkChildDevices = ChildDeviceViewModelHelper.CheckConsistency(CurrentDevice.Properties, Properties) == ConsistencyAction.LinkChildDevice;

            // Copy properties back to device
            Properties.CopyTo(CurrentDevice.Properties);
            // Update network device
            _designVM.UpdateNetworkDevice(CurrentDevice, true);

            if (relinkChildDevices)
            {
                foreach (ChildDeviceViewModel childDevice in _designVM.GetChildDevices(CurrentDevice))
                {
                    childDevice.Properties.NeedLink = true;
                    _designVM.UpdateChildDevice(childDevice, true);
                }
            }

            // Check consistency about redundancy settings of current coordinator (if any)
            if (Coordinator?.HasRedundancyEnabled() == true)
            {
                Coordinator.Properties.NeedRedundancyAlignment = true;
                _designVM.UpdateNetworkDevice(Coordinator, true);
            }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkDevicePropertiesEditorViewModel"/> class.
        /// </summary>
        /// <param name="deviceVM">The view model of the network device to be edited.</param>
        public NetworkDevicePropertiesEditorViewModel(NetworkDeviceViewModel deviceVM)
            : base(deviceVM)
        {
        }
    }
}
