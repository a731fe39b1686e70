/*
 * Shows the devices on other floors in two tabs, one for network devices and one for child
 * devices. The constructor only stores the device links. Dialog_Loaded splits them with
 * DeviceIdentifierHelper, so NetworkDevices and ChildDevices stay null until the dialog has
 * loaded. A tab is made visible only when its list has items, and the network tab is preferred for
 * selection over the child tab.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;

using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;

namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
  public partial class OtherFloorDevicesDialog
  {
    #region Attributes

    /// <summary>
    /// Set only by the parameterized constructor; the parameterless constructor leaves it null.
    /// </summary>
    private readonly IEnumerable<RemoteDeviceLinkViewModel> _devices;

    #endregion


    #region Properties

    public IReadOnlyList<RemoteDeviceLinkViewModel> NetworkDevices {
      get;

      private set;
    }


    public IReadOnlyList<RemoteDeviceLinkViewModel> ChildDevices {
      get;

      private set;
    }

    #endregion


    #region Constructors

    public OtherFloorDevicesDialog()
    {
      InitializeComponent();

      ApplyLocalization();
    }


    /// <summary>
    /// Chains to the parameterless constructor first, so the XAML parts exist and carry localized
    /// text before the devices are stored.
    /// </summary>
    public OtherFloorDevicesDialog(IEnumerable<RemoteDeviceLinkViewModel> devices)
      : this()
    {
      Debug.Assert(devices != null);

      _devices = devices;
    }

    #endregion


    #region Methods

    private void Dialog_Loaded(object sender, RoutedEventArgs e)
    {
      // First of all clear selected tab item, so exactly one of non-empty tabs will be selected afterwards. The opposite setting (DefaultTabItem) can't be used, because then the situation where every tab is empty so no tab will be selected would never happen.
      devicesTabControl.SelectedItem = null;

      // ToList takes a snapshot, so later changes to the source sequence do not reach the bound
      // tab.
      NetworkDevices = _devices
        .Where(d => DeviceIdentifierHelper.IsNetworkDevice(d.TargetDevice.Identifier))
        .ToList()
        .AsReadOnly();

      networkDevicesTabItem.DataContext = NetworkDevices;

      if (NetworkDevices.Any())
      {
        networkDevicesTabItem.Visibility = Visibility.Visible;
        networkDevicesTabItem.IsSelected = true;
      }

      ChildDevices = _devices
        .Where(d => DeviceIdentifierHelper.IsChildDevice(d.TargetDevice.Identifier))
        .ToList()
        .AsReadOnly();

      childDevicesTabItem.DataContext = ChildDevices;

      if (ChildDevices.Any())
      {
        childDevicesTabItem.Visibility = Visibility.Visible;

        // The network tab was selected above whenever it had items, so the child tab is selected
        // only when there are no network devices; with both lists empty, neither tab gets
        // selected.
        if (!networkDevicesTabItem.IsSelected)
        {
          childDevicesTabItem.IsSelected = true;
        }
      }
    }


    /// <summary>
    /// Runs from the parameterless constructor, which every instance passes through, so headers are
    /// set before any tab is shown.
    /// </summary>
    protected override void ApplyLocalization()
    {
      Title = GettextHelper.Catalog.GetString("Devices on other floors");

      networkDevicesTabItem.Header = GettextHelper.Catalog.GetString("Network devices");
      childDevicesTabItem.Header = GettextHelper.Catalog.GetString("Child devices");
    }
    #endregion
  }
}
