/*
 * Link view model that ties a network device to one of its child devices, with TargetDevice set to
 * whichever end the link points at. The private constructor leaves creation to the two factory
 * methods. Both store the same pair of devices and differ only in whether the network device or
 * the child device becomes the target.
 */
namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    public class RemoteChildDeviceLinkViewModel : RemoteDeviceLinkViewModel
    {
        public NetworkDeviceViewModel NetworkDevice { get; private set; }

        public ChildDeviceViewModel ChildDevice { get; private set; }

        #region Constructors

        private RemoteChildDeviceLinkViewModel()
        {
        }

        #endregion

        public static RemoteChildDeviceLinkViewModel CreateToNetworkDevice(NetworkDeviceViewModel networkDevice, ChildDeviceViewModel childDevice)
        {
            return new RemoteChildDeviceLinkViewModel
            {
                TargetDevice = networkDevice,
                NetworkDevice = networkDevice,
                ChildDevice = childDevice
            };
        }

        public static RemoteChildDeviceLinkViewModel CreateToChildDevice(NetworkDeviceViewModel networkDevice, ChildDeviceViewModel childDevice)
        {
            return new RemoteChildDeviceLinkViewModel
            {
                TargetDevice = childDevice,
                NetworkDevice = networkDevice,
                ChildDevice = childDevice
            };
        }
    }
}
