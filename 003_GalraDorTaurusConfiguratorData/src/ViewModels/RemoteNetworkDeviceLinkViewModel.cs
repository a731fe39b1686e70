/*
 * Remote link that targets any device view model and carries a network device link alongside it.
 * The constructor asserts both arguments are non-null in debug builds only, then stores them as
 * given.
 */
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.ViewModels;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    public class RemoteNetworkDeviceLinkViewModel : RemoteDeviceLinkViewModel
    {
        public NetworkDeviceLinkViewModel NetworkLink { get; private set; }

        #region Constructors

        public RemoteNetworkDeviceLinkViewModel(DeviceViewModel targetDevice, NetworkDeviceLinkViewModel link)
        {
            Debug.Assert(targetDevice != null);
            Debug.Assert(link != null);

            TargetDevice = targetDevice;
            NetworkLink = link;
        }

        #endregion
    }
}
