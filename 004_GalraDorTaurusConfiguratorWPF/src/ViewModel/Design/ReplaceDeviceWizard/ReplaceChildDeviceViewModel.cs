/*
 * Replaces a child device by writing the new unique ID into its properties and pushing it to the
 * design without collection notifications. When the child belongs to a network device, it is
 * flagged as needing a link. If it did not need one before, the parent network device is also
 * marked for programming. The coordinator is then set consistent.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Design.ReplaceDeviceWizard
{
    public class ReplaceChildDeviceViewModel : ReplaceDeviceViewModel
    {
        public ChildDeviceViewModel Device { get; private set; }

        public ReplaceChildDeviceViewModel(ChildDeviceViewModel device, DesignViewModel designVM, bool internalRelease)
            : base(device, designVM, internalRelease)
        {
            Debug.Assert(device != null);
            this.Device = device;
        }

        protected override void _ReplaceDevice()
        {
            Debug.WriteLine("ReplaceChildDeviceViewModel: _ReplaceDevice()");

            bool hasNetworkDevice = Device.NetworkDeviceID.HasValue;
            // Captured before NeedLink is forced true below, so it is true only when the child
            // previously had NeedLink false; that is the only case in which the parent network
            // gets reprogrammed.
            bool needLinkWasSet = !Device.NeedLink;

            Device.Properties.UniqueIDString = NewUniqueID;

            if (hasNetworkDevice)
            {
                Device.Properties.NeedLink = true;   // lock with HW !
            }

            _designVM.UpdateChildDevice(Device, notifyCollections: false);

            if (hasNetworkDevice && needLinkWasSet)
            {
                var network = _designVM.GetNetworkDevice(Device.NetworkDeviceID.Value);
                network.Properties.NeedProgramming = true;  // lock consistency
                _designVM.UpdateNetworkDevice(network, notifyCollections: false);
            }

            if (hasNetworkDevice)
            {
                _designVM.SetCoordinatorConsistency(true);
            }
        }
    }
}
