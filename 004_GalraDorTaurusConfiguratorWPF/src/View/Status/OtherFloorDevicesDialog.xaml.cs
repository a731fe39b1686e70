/*
 * Dialog that splits remote device links into a network-device tab and a child-device tab. The
 * constructor only stores the links. Dialog_Loaded filters them by each target device identifier,
 * gives each tab its list as data context, and shows each tab only when its list has items. The
 * network tab is selected first, and the child tab is selected only when there are no network
 * links.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View.Status;

public partial class OtherFloorDevicesDialog : AdaptableDialog
{
    public IReadOnlyList<RemoteDeviceLinkViewModel> NetworkDevices { get; private set; }
    public IReadOnlyList<RemoteDeviceLinkViewModel> ChildDevices { get; private set; }

    private readonly IEnumerable<RemoteDeviceLinkViewModel> _devices;

    public OtherFloorDevicesDialog()
    {
        InitializeComponent();
        ApplyLocalization();
    }
    public OtherFloorDevicesDialog(IEnumerable<RemoteDeviceLinkViewModel> devices) : this()
    {
        Debug.Assert(devices is not null);
        // Filtering waits for Dialog_Loaded, so the sequence is enumerated there.
        _devices = devices;
    }

    private void Dialog_Loaded(object sender, RoutedEventArgs e)
    {
        // This lets the IsSelected check further down reflect only the choice made in this
        // handler.
        devicesTabControl.SelectedItem = null; // init check TabItems.IsSelected here

        NetworkDevices = _devices.Where(d => DeviceIdentifierHelper.IsNetworkDevice(d.TargetDevice.Identifier)).ToList().AsReadOnly();
        networkDevicesTabItem.DataContext = NetworkDevices;
        // An empty list leaves the tab as XAML set it, though it still gets the empty list as its
        // data context.
        if (NetworkDevices.Any())
        {
            networkDevicesTabItem.Visibility = Visibility.Visible;
            networkDevicesTabItem.IsSelected = true;
        }

        ChildDevices = _devices.Where(d => DeviceIdentifierHelper.IsChildDevice(d.TargetDevice.Identifier)).ToList().AsReadOnly();
        childDevicesTabItem.DataContext = ChildDevices;
        if (ChildDevices.Any())
        {
            childDevicesTabItem.Visibility = Visibility.Visible;

            // For example, with 2 network and 3 child links both tabs show and the network tab
            // stays selected. With 0 network links the child tab is selected.
            if (!networkDevicesTabItem.IsSelected)
            {
                childDevicesTabItem.IsSelected = true;
            }
        }
    }

    protected override void ApplyLocalization()
    {
        Title = GettextHelper.Catalog.GetString("Devices on the floors");
        networkDevicesTabItem.Header = GettextHelper.Catalog.GetString("Network devices");
        childDevicesTabItem.Header = GettextHelper.Catalog.GetString("Child devices");
    }
}
