using System.Collections.ObjectModel;
using GalraDor.TaurusConfigurator.Data.ViewModels;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Design.BuildSystemWizard {
    /// <summary>
    /// A list of devices for a wizard step, shown by DevicesListControl.
    /// </summary>
    public class DevicesListViewModel {
        public ObservableCollection<DeviceListItem> Items { get; } = new ObservableCollection<DeviceListItem>();
    } // class DevicesListViewModel

    /// <summary>
    /// One row of a devices list: the device's image, name, description and addresses, as the
    /// validation list shows them.
    /// </summary>
    public class DeviceListItem : ValidationItem {
        public DeviceListItem(ChildDeviceViewModel device)
            : base(device) {
        }
    } // class DeviceListItem
} // GalraDor.TaurusConfigurator.WPF.ViewModel.Design.BuildSystemWizard
