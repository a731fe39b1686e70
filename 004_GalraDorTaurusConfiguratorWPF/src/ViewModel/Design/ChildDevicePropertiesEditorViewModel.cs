#nullable disable
using System.Diagnostics;

using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Design
{
    /// <summary>
    /// Provides properties and methods for the Device Properties Editor view of a child device.
    /// </summary>
    public class ChildDevicePropertiesEditorViewModel : DevicePropertiesEditorViewModel
    {
        /// <summary>
        /// Gets the device currently shown.
        /// </summary>
        public new ChildDeviceViewModel CurrentDevice
        {
            // The cast always succeeds because the only constructor takes a ChildDeviceViewModel
            // and the base stores it as CurrentDevice.
            get { return (ChildDeviceViewModel)base.CurrentDevice; }
        }

        /// <summary>
        /// Gets the properties of the device being edited.
        /// </summary>
        public new ChildDevicePropertiesViewModel Properties
        {
            // Relies on the device's Clone returning a ChildDevicePropertiesViewModel; otherwise
            // this cast throws.
            get { return (ChildDevicePropertiesViewModel)base.Properties; }
        }


        /// <summary>
        /// Apply the changes to the device.
        /// </summary>
        protected override void _SaveDevice()
        {
            Debug.WriteLine("ChildDevicePropertiesEditorViewModel: _SaveDevice()");

            // The consistency checks compare the device's stored properties with the edited copy,
            // so they must run before CopyTo overwrites the stored ones; afterwards both sides
            // would be equal.
            ConsistencyAction childAction = ChildDeviceViewModelHelper.CheckConsistency(CurrentDevice.Properties, Properties);
            // Check consistency about Device ID
            if (childAction == ConsistencyAction.NeedRelink)
            {
                Properties.NeedLink = true;
            }
            // Check consistency about configuration also changing other parameters
            if (childAction == ConsistencyAction.NeedProgramming)
            {
                Properties.NeedUpdate = true;
            }

            // Check consistency about configuration changing network device already assigned
            if (CurrentDevice.NetworkDeviceID != null)
            {
                // CurrentDevice.NetworkDeviceID is non-null here, so the cast to int cannot fail
                // on a missing value.
                NetworkDeviceViewModel currentDevice = _designVM.GetNetworkDevice((int)CurrentDevice.NetworkDeviceID);
                ConsistencyAction networkAction = NetworkDeviceViewModelHelper.CheckConsistency(CurrentDevice.Properties, Properties);
                // Both counts as NeedLink and NeedUpdate, so each of the two checks below must
                // accept it.
                if ((networkAction == ConsistencyAction.NeedLink) ||
                    (networkAction == ConsistencyAction.Both))
                {
                    // Without a coordinator there is nothing to mark, so a link change on the
                    // network side is skipped.
                    if (Coordinator != null)
                    {
                        _designVM.SetCoordinatorConsistency(true, Coordinator);
                    }
                }
                if ((networkAction == ConsistencyAction.NeedUpdate) ||
                    (networkAction == ConsistencyAction.Both))
                {
                    _designVM.SetNetworkDevicesConsistency(currentDevice, true);
                }
            }

            // Copy properties back to device
            Properties.CopyTo(CurrentDevice.Properties);
            // Update child device
            _designVM.UpdateChildDevice(CurrentDevice, notifyCollections: true);

            // Check consistency about redundancy settings of current coordinator (if any)
            if (Coordinator?.HasRedundancyEnabled() == true)
            {
                Coordinator.Properties.NeedRedundancyAlignment = true;
                _designVM.UpdateNetworkDevice(Coordinator, notifyCollections: true);
            }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="ChildDevicePropertiesEditorViewModel"/> class.
        /// </summary>
        /// <param name="deviceVM">The view model of the child device to be edited.</param>
        public ChildDevicePropertiesEditorViewModel(ChildDeviceViewModel deviceVM)
            : base(deviceVM)
        {
        }
    }
}
