/*
 * Code-behind for a device status panel that fills its device, radio address, virtual address and
 * unique ID captions with translated strings from the gettext catalog. Interaction-mode changes
 * cause no layout change.
 */
using System.Windows;
using System.Windows.Controls;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Status;
using GalraDor.TaurusConfigurator.Shared.View;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.DeviceInfo
{
  public partial class CommonDeviceControl : AdaptableUserControl
  {
    public CommonDeviceControl()
      : base(suppressTooltip:false)
    {
      InitializeComponent();
      deviceTB.Text = GettextHelper.Catalog.GetString($"Device:");

      radioAddrTB.Text = GettextHelper.Catalog.GetString($"Radio address:");
      virtualAddressLabel.Text = GettextHelper.Catalog.GetString($"Virtual address:");

      uidTB.Text = GettextHelper.Catalog.GetString($"Unique ID");
    }

    protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
    {
    }
  }
}
