/*
 * Code-behind for a grid of remote device links that fits its columns to the links it is given.
 * The constructor sets default column headers and, through the "Locator" resource, gets the status
 * view model that feeds the floor converter. When the control loads, the first link in its data
 * context picks the link-quality cell template, and the coordinator of that link's target device
 * system picks the address column header. The floor column is bound to each link's target device
 * floor ID, shown through the converter.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Shared.View;
using GalraDor.TaurusConfigurator.WPF.Converters;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace GalraDor.TaurusConfigurator.WPF.View.Status;

public partial class OtherFloorDevicesControl : AdaptableUserControl
{
    private readonly StatusViewModel _statusVM;
    /// <summary>
    /// Built from the status view model, so it exists only when the "Locator" resource was found.
    /// </summary>
    private readonly FloorIDToDescriptionConverter _floorConverter;

	public OtherFloorDevicesControl() : base(false)
	{
		InitializeComponent();
		// Sets the default headers before any data context arrives, so the headers are set even if
		// Loaded finds no links.
		ApplyLocalization();
		
        if (TryFindResource("Locator") is ViewModelLocator vmLocator)
        {
            _statusVM = vmLocator.Status;
            _floorConverter = new(_statusVM);
        }
	}

    /// <summary>
    /// Does nothing unless DataContext is a non-empty sequence of links. In that case the columns
    /// keep the headers and templates set before Loaded.
    /// </summary>
    private void AdaptableUserControl_Loaded(object sender, RoutedEventArgs e)
    {
        if (DataContext is IEnumerable<RemoteDeviceLinkViewModel> link
            && link.Any())
        {
            // The first link alone chooses the template and the coordinator for the whole list.
            RemoteDeviceLinkViewModel first = link.First();
            CoordinatorViewModel? vm = _statusVM.GetCoordinator(first.TargetDevice.System);

            // A link of neither subtype leaves the cell template unchanged.
            if (first is RemoteNetworkDeviceLinkViewModel)
            {
                linkLineColumn.CellTemplate = TryFindResource("networkDeviceLinkQualityTemplate") as DataTemplate;
            }
            else if (first is RemoteChildDeviceLinkViewModel)
            {
                linkLineColumn.CellTemplate = TryFindResource("childDeviceLinkQualityTemplate") as DataTemplate;
            }
            
            floorDescriptionColumn.DisplayBinding = new Binding()
            {
                Path = new PropertyPath(nameof(RemoteDeviceLinkViewModel.TargetDevice) + "." + nameof(DeviceViewModel.FloorID)),
                Converter = _floorConverter,
            };
            // Only a coordinator with loop addresses gets "Loop address"; any other coordinator, or none
            // found, gets "Virtual address".
            if (vm is not null && vm.Identifier.HasLoopAddress())
            {
                virtualAddressColumn.HeaderText = GettextHelper.Catalog.GetString("Loop address");
            }
            else
            {
                virtualAddressColumn.HeaderText = GettextHelper.Catalog.GetString("Virtual address");
            }
        }
    }

    protected override void ApplyLocalization()
    {
        linkLineColumn.HeaderText = GettextHelper.Catalog.GetString("Link");
        floorDescriptionColumn.HeaderText = GettextHelper.Catalog.GetString("Floor");
        deviceColumn.HeaderText = GettextHelper.Catalog.GetString("Device");
        // This is the default, and Loaded may change it to "Loop address".
        virtualAddressColumn.HeaderText = GettextHelper.Catalog.GetString("Virtual address");
        radioAddressColumn.HeaderText = GettextHelper.Catalog.GetString("Radio address");
        uidColumn.HeaderText = GettextHelper.Catalog.GetString("Unique ID");
    }
}
