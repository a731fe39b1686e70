namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    /// <summary>
    /// A view model which contains information about a remote device link.
    /// A remote device link is a temporary data structure, used during a discovery probe and changes continuously.
    /// </summary>
    public abstract class RemoteDeviceLinkViewModel
    {
        /// <summary>
        /// Gets the target device.
        /// </summary>
        public DeviceViewModel TargetDevice { get; protected set; }

        /// <summary>
        /// Avoids external instances of this class. <br />
        /// Use the specialization <see cref="RemoteChildDeviceLinkViewModel"/> and <see cref="RemoteNetworkDeviceLinkViewModel"/> classes instead.
        /// </summary>
        protected RemoteDeviceLinkViewModel() { }
    }
}
