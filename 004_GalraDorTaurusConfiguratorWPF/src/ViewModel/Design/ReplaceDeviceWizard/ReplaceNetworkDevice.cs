/*
 * Wizard steps that replace a network device, either a coordinator or an expander in a system
 * needing discovery. The plain variant always writes the new unique ID. It swaps the identifier
 * only if it changed and marks the network devices consistent. A coordinator is additionally set
 * to connect with the passpartout. Finally the system checksum is cleared and the system is saved.
 * The redundant variant tracks master and slave unique IDs separately and lets the user choose
 * which ones to replace. It validates only the chosen ones and flags the device for redundancy
 * alignment.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Design.ReplaceDeviceWizard
{
    public class ReplaceNetworkDeviceViewModel : ReplaceDeviceViewModel
    {
        public NetworkDeviceViewModel Device { get; private set; }

        public ReplaceNetworkDeviceViewModel(NetworkDeviceViewModel device, DesignViewModel designVM, bool internalRelease)
            : base(device, designVM, internalRelease)
        {
            Debug.Assert(device != null);
            this.Device = device;
        }

        protected override void _ReplaceDevice()
        {
            Debug.WriteLine("ReplaceNetworkDeviceViewModel: _ReplaceDevice()");
            Debug.Assert(DeviceIdentifierHelper.IsCoordinator(Device.Identifier) ||
                        (DeviceIdentifierHelper.IsExpander(Device.Identifier) && Device.System.NeedDiscovery));

            // NOTE: enforce UniqueID assignement, also for any system
            Device.Properties.UniqueIDString = NewUniqueID;

            // The helper is called only when the wizard's selected identifier differs, so an
            // unchanged model keeps its current properties.
            if (Device.Identifier != SelectedIdentifier)
            {
                NetworkDeviceViewModelHelper.TryReplaceDevice(Device, SelectedIdentifier);
            }

            _designVM.SetNetworkDevicesConsistency(Device, true);

            // Checked after the possible identifier swap, so the coordinator branch follows the
            // new identifier, not the old one.
            if (DeviceIdentifierHelper.IsCoordinator(Device.Identifier))
            {
                Device.Properties.ConnectWithPasspartout = true;
                _designVM.UpdateNetworkDevice(Device, notifyCollections: true);
            }

            _designVM.CurrentSystem.LastChecksum = null;    // Force full reading after wizard
            // Persists the cleared checksum together with the rest of the current system.
            _designVM.UpdateSystem(_designVM.CurrentSystem);
        }
    }


    public class ReplaceRedundantNetworkDeviceViewModel : ReplaceNetworkDeviceViewModel
    {
        /// <summary>
        /// Both flags start true through the constructor, so by default both IDs are replaced.
        /// </summary>
        private bool replaceMasterUniqueID;
        private bool replaceSlaveUniqueID;

        public bool ReplaceMasterUniqueID
        {
            get { return replaceMasterUniqueID; }
            // ReplaceUniqueID is derived from both flags, so each setter raises its change
            // notification as well.
            set { SetProperty(ref replaceMasterUniqueID, value); OnPropertyChanged("ReplaceUniqueID"); }
        }

        public bool ReplaceSlaveUniqueID
        {
            get { return replaceSlaveUniqueID; }
            set { SetProperty(ref replaceSlaveUniqueID, value); OnPropertyChanged("ReplaceUniqueID"); }
        }

        /// <summary>
        /// Replacement counts as requested when at least one of the master or slave flags is set.
        /// </summary>
        public override bool ReplaceUniqueID => ReplaceMasterUniqueID || replaceSlaveUniqueID;

        public string CurrentOtherUniqueID => Device.Properties.OtherUniqueIDString;
        private string _newOtherUniqueID = string.Empty;
        public string NewOtherUniqueID
        {
            get { return _newOtherUniqueID; }
            set
            {
                // The all-zero entry is stored as empty before the comparison, so typing it over
                // an empty value raises no change.
                if (value == "00000000") { value = string.Empty; }  // hotfix
                if (_newOtherUniqueID != value)
                {
                    _newOtherUniqueID = value;
                    OnPropertyChanged("NewOtherUniqueID");
                    // Only the new value is validated here; the master ID is checked by Validate.
                    _ValidateUniqueIDString(_newOtherUniqueID, "NewOtherUniqueID");
                }
            }
        }

        /// <summary>
        /// Clears earlier errors and then validates only the IDs whose replace flag is set. It
        /// returns HasErrors, so a true result means at least one error was recorded. For example,
        /// with only the slave flag set, an invalid master ID produces no error.
        /// </summary>
        public override bool Validate()
        {
            _validationErrors.Clear();
            if (ReplaceMasterUniqueID)
            {
                _ValidateUniqueIDString(NewUniqueID, "NewUniqueID");
            }
            if (replaceSlaveUniqueID)
            {
                _ValidateUniqueIDString(NewOtherUniqueID, "NewOtherUniqueID");
            }

            return HasErrors;

        }

        public ReplaceRedundantNetworkDeviceViewModel(NetworkDeviceViewModel device, DesignViewModel designVM, bool internalRelease)
            : base(device, designVM, internalRelease)
        {
            Debug.Assert(DeviceIdentifierHelper.IsRedundantNetworkDevice(device.Identifier));
            ReplaceMasterUniqueID = true;
            ReplaceSlaveUniqueID = true;
        }

        protected override void _ReplaceDevice()
        {
            Debug.WriteLine("ReplaceRedundantNetworkDeviceViewModel: _ReplaceDevice()");
            Debug.Assert(DeviceIdentifierHelper.IsCoordinator(Device.Identifier) ||
                        (DeviceIdentifierHelper.IsExpander(Device.Identifier) && Device.System.NeedDiscovery));

            // Unlike the base class, each ID is written only when its flag is set, so an unchecked
            // side keeps its current value.
            if (ReplaceMasterUniqueID)
            {
                Device.Properties.UniqueIDString = NewUniqueID;
            }
            if (ReplaceSlaveUniqueID)
            {
                Device.Properties.OtherUniqueIDString = NewOtherUniqueID;
            }

            if (Device.Identifier != SelectedIdentifier)
            {
                NetworkDeviceViewModelHelper.TryReplaceDevice(Device, SelectedIdentifier);
            }

            // Set on every replacement, whichever IDs were changed.
            Device.Properties.NeedRedundancyAlignment = true;   // see MW #0000189

            _designVM.SetNetworkDevicesConsistency(Device, true);

            if (DeviceIdentifierHelper.IsCoordinator(Device.Identifier))
            {
                Device.Properties.ConnectWithPasspartout = true;
                _designVM.UpdateNetworkDevice(Device, notifyCollections: true);
            }

            _designVM.CurrentSystem.LastChecksum = null;    // Force full reading after wizard
            _designVM.UpdateSystem(_designVM.CurrentSystem);
        }
    }


}
