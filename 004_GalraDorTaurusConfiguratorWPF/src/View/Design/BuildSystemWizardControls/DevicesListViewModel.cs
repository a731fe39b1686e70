/*
 * Holds the rows of the devices list. Each DeviceListItem is built once from a child device view
 * model: it takes a localized name and description from the device identifier and copies the radio
 * and virtual addresses. Rows have private setters and raise no change notifications, so a row
 * does not follow later edits to its device.
 */
using System.Collections.ObjectModel;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.WPF.Resources;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.BuildSystemWizardControls
{
    /// <summary>
    /// Rows of the devices list control; the columns map Name, Description, RadioAddress and
    /// VirtualAddress.
    /// </summary>
    public class DevicesListViewModel
    {
        /// <summary>
        /// The collection is observable, so rows added or removed after binding show up in the
        /// list. The instance itself is never replaced.
        /// </summary>
        public ObservableCollection<DeviceListItem> Items { get; } = new ObservableCollection<DeviceListItem>();
    }

    public class DeviceListItem
    {
        public string Name { get; private set; }
        public string Description { get; private set; }
        public DeviceAddress RadioAddress { get; private set; }
        public ushort VirtualAddress { get; private set; }

        public DeviceListItem(ChildDeviceViewModel device)
        {
            Name = DeviceResourcesHelper.GetDeviceNameString(device.Identifier);
            Description = DeviceResourcesHelper.GetDeviceDescriptionString(device.Identifier);
            RadioAddress = device.Address;
            VirtualAddress = device.VirtualAddress;
        }
    }
}
