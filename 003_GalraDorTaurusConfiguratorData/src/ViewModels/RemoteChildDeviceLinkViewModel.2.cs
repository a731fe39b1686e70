namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    /// <summary>
    /// A view model which contains information about a remote-child device link.
    /// It is a specialization of the <see cref="RemoteDeviceLinkViewModel"/> class.
    /// </summary>
    public class RemoteChildDeviceLinkViewModel : RemoteDeviceLinkViewModel
    {
        #region Properties

        /// <summary>
        /// Gets the selected network device.
        /// </summary>
        public NetworkDeviceViewModel NetworkDevice { get; private set; }

        /// <summary>
        /// Gets the selected child device.
        /// </summary>
        public ChildDeviceViewModel ChildDevice { get; private set; }
        #endregion

        #region Methods

        /// <summary>
        /// Private default constructor.
        /// </summary>
        private RemoteChildDeviceLinkViewModel()
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="RemoteChildDeviceLinkViewModel"/> class about a remote-child network device link.
        /// </summary>
        /// <param name="networkDevice">The network device from which the link starts.</param>
        /// <param name="childDevice">The child device to test.</param>
        /// <returns>A new instance of the <see cref="RemoteChildDeviceLinkViewModel"/> class.</returns>
        public static RemoteChildDeviceLinkViewModel CreateToNetworkDevice(NetworkDeviceViewModel networkDevice, ChildDeviceViewModel childDevice)
        {
            // The link is identified by the network device while still carrying the child, so
            // discovery can probe the child through this network device.
            return new RemoteChildDeviceLinkViewModel()
            {
                // Used for ID
                TargetDevice = networkDevice,

                // Used for discovery probing
                NetworkDevice = networkDevice,
                ChildDevice = childDevice
            };
        }

        /// <summary>
        /// Creates a new instance of the <see cref="RemoteChildDeviceLinkViewModel"/> class about a remote-child network device link.
        /// </summary>
        /// <param name="networkDevice">The network device from which the link starts.</param>
        /// <param name="childDevice">The child device to test.</param>
        /// <returns>A new instance of the <see cref="RemoteChildDeviceLinkViewModel"/> class.</returns>
        public static RemoteChildDeviceLinkViewModel CreateToChildDevice(NetworkDeviceViewModel networkDevice, ChildDeviceViewModel childDevice)
        {
            // Same pair of devices as CreateToNetworkDevice, but the link is identified by the
            // child, so two links built from one pair differ only in TargetDevice.
            return new RemoteChildDeviceLinkViewModel()
            {
                // Used for ID
                TargetDevice = childDevice,

                // Used for discovery probing
                NetworkDevice = networkDevice,
                ChildDevice = childDevice
            };
        }
        #endregion
    }
}
