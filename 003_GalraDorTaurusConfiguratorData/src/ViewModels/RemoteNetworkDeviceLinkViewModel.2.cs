using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    /// <summary>
    /// A view model which contains information about a remote network-network device link.
    /// It is a specialzation of the <see cref="RemoteDeviceLinkViewModel"/> class.
    /// </summary>
    public class RemoteNetworkDeviceLinkViewModel : RemoteDeviceLinkViewModel
    {
        /// <summary>
        /// Gets the network device link.
        /// </summary>
        public NetworkDeviceLinkViewModel NetworkLink { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoteNetworkDeviceLinkViewModel"/> class.
        /// </summary>
        /// <remarks>
        /// This specialization is used during a target external network discovery
        /// </remarks>
        /// <param name="targetDevice">The target device (either a remote <see cref="NetworkDeviceViewModel"/>, or a remote <see cref="ChildDeviceViewModel"/>.
        /// When the target device is a non redundant network device, the second redundant node should be set as <see cref="NetworkDeviceLinkViewModel.SecondDevice"/>,
        /// If this property is null or if the linked device is a child device (received by an intermediary network device in a daisy-chain configuration, for example)
        /// This property should be used also for instances of <see cref="ChildDeviceViewModel"/>, to understand the exact link configuration.</param>
        /// <param name="link">The network device link.</param>
        public RemoteNetworkDeviceLinkViewModel(DeviceViewModel targetDevice, NetworkDeviceLinkViewModel link)
        {
            // Both arguments are required; in release builds a null is stored without any check.
            Debug.Assert(targetDevice != null);
            Debug.Assert(link != null);

            // TargetDevice may be a network or a child device; NetworkLink describes the path used
            // to reach it.
            TargetDevice = targetDevice;
            NetworkLink = link;
        }
    }
}
