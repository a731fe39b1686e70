/*
 * Abstract base that stores the device a status info view shows; derived classes pass it to the
 * constructor, which asserts non-null in debug builds.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Status
{
    public abstract class DeviceInfoViewModel : WindowAwareViewModel
    {
        public DeviceViewModel CurrentDevice { get; protected set; }

        public DeviceInfoViewModel(DeviceViewModel deviceVM)
        {
            Debug.Assert(deviceVM != null);

            CurrentDevice = deviceVM;
        }
    }
}
