/*
 * Replaces an expander's identifier and unique ID and can undo that change later. The constructor
 * snapshots the device's identifier, unique ID and network properties. _ReplaceDevice applies the
 * wizard's selection, and RestoreIdentifier writes the snapshot back. Both paths touch only
 * devices that are NetworkDeviceViewModel and push the result to the design with collection
 * notifications.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Design.ReplaceDeviceWizard
{
    public class ReplaceExpanderViewModel : ReplaceDeviceViewModel
    {
        #region  Fields

        private readonly DeviceIdentifier _oldIdentifier;
        private readonly string _oldUniqueIDString;
        /// <summary>
        /// Taken with an "as" cast, so it is null when the device properties are not network-device
        /// properties.
        /// </summary>
        private readonly NetworkDevicePropertiesViewModel _oldProperties;

        #endregion Fields

        public ReplaceExpanderViewModel(DeviceViewModel device, DesignViewModel designVM, bool internalRelease)
            : base(device, designVM, internalRelease)
        {
            _oldIdentifier = device.Identifier;
            _oldUniqueIDString = device.UniqueIDString;
            _oldProperties = (device.Properties as NetworkDevicePropertiesViewModel);
        }

        protected override void _ReplaceDevice()
        {
            Debug.WriteLine("ReplaceExpanderViewModel: _ReplaceDevice()");

            NetworkDeviceViewModel network = (Device as NetworkDeviceViewModel);
            if (network != null)
            {
                // The identifier is swapped first, and the unique ID is then written onto the
                // resulting properties.
                NetworkDeviceViewModelHelper.TryReplaceDevice(network, SelectedIdentifier);
                network.Properties.UniqueIDString = NewUniqueID;
                _designVM.UpdateNetworkDevice(network, true);
            }
        }

        public void RestoreIdentifier()
        {
            NetworkDeviceViewModel network = (Device as NetworkDeviceViewModel);
            // Skips the restore when both values still match the snapshot, which avoids an update
            // and notification that would change nothing.
            if (network != null && (network.Identifier != _oldIdentifier || network.UniqueIDString != _oldUniqueIDString))
            {
                // Passing the saved properties lets the helper rebuild the device with its
                // original settings, not just its original identifier.
                NetworkDeviceViewModelHelper.TryReplaceDevice(network, _oldIdentifier, _oldProperties);
                network.Properties.UniqueIDString = _oldUniqueIDString;
                _designVM.UpdateNetworkDevice(network, true);
            }
        }

        public void RestoreCoordinator()
        {
            _designVM.SetCoordinatorConsistency(true);
        }
    }
}
