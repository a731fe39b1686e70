/*
 * Lists a device's links to remote devices in a grid whose DataContext is a sequence of
 * RemoteDeviceLinkViewModel. The constructor localizes the column headers, takes the design view
 * model from the "Locator" resource and builds a converter that turns floor IDs into descriptions.
 * On load, the floor column is bound through that converter. The virtual-address column header is
 * then chosen from the coordinator of the first link's target system.
 */
using System.Linq;
using System.Windows;
using System.Windows.Data;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Shared.View;
using GalraDor.TaurusConfigurator.WPF;
using GalraDor.TaurusConfigurator.WPF.Converters;
using GalraDor.TaurusConfigurator.WPF.ViewModel;

namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
    /// <summary>
    /// Interaction logic to show the devices a device has a link to, but which are not
    /// located on the same floor as the device.
    /// </summary>
    public partial class OtherFloorDevicesControl : AdaptableUserControl
    {
        /// <summary>
        /// Stays null if the "Locator" resource is not found, and so does _floorConverter.
        /// </summary>
        private readonly DesignViewModel _designVM;
        private readonly FloorIDToDescriptionConverter _floorConverter;

        /// <summary>
        /// Constructor for the control
        /// </summary>
        public OtherFloorDevicesControl() : base(false)
        {
            this.InitializeComponent();

            // apply the localization to the columns
            this.linkColumn.HeaderText = GettextHelper.Catalog.GetString("Link");
            this.floorDescriptionColumn.HeaderText = GettextHelper.Catalog.GetString("Floor");
            this.deviceColumn.HeaderText = GettextHelper.Catalog.GetString("Device");
            this.radioAddressColumn.HeaderText = GettextHelper.Catalog.GetString("Radio address");
            this.UIDColumn.HeaderText = GettextHelper.Catalog.GetString("Unique ID");

            // TryFindResource searches the element tree and application resources and returns null
            // instead of throwing when nothing matches, so the pattern test simply fails.
            if (this.TryFindResource("Locator") is ViewModelLocator locator)
            {
                this._designVM = locator.Design;
                this._floorConverter = new FloorIDToDescriptionConverter(this._designVM);
            }
        }


        private void AdaptableUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // With an empty list or any other kind of DataContext, nothing here runs, and the
            // floor column and address header keep their XAML settings.
            if (this.DataContext is System.Collections.Generic.IEnumerable<RemoteDeviceLinkViewModel> linkVMs && linkVMs.Any())
            {
                // The header choice below is taken from the first link's system only and applies
                // to every row.
                var deviceVM = linkVMs.First().TargetDevice;
                var coordinator = this._designVM.GetCoordinator(deviceVM.System);

                // The binding is built in code because the converter needs the design view model
                // instance, which is only available at run time.
                this.floorDescriptionColumn.DisplayBinding = new Binding { Path = new PropertyPath("TargetDevice.FloorID"), Converter = this._floorConverter };

                // A null coordinator falls through to the plain "Virtual address" header.
                if (coordinator != null && coordinator.Identifier.HasLoopAddress())
                {
                    // in a slave, the device virtual address is a loop address
                    this.virtualAddressColumn.HeaderText = GettextHelper.Catalog.GetString("Loop address");
                }
                else
                {
                    // normal virtual address
                    this.virtualAddressColumn.HeaderText = GettextHelper.Catalog.GetString("Virtual address");
                }
            }
        }
    }
}
