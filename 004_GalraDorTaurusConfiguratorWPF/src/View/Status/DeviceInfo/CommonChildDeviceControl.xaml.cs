/*
 * Code-behind for a child-device status panel that sets its link quality caption from the gettext
 * catalog once the XAML is loaded. It makes no layout change when the interaction mode changes.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Status;
using GalraDor.TaurusConfigurator.Shared.View;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.DeviceInfo
{
  /// <summary>
  /// Interaction logic for CommonChildDeviceControl.xaml
  /// </summary>
  public partial class CommonChildDeviceControl : AdaptableUserControl
  {
    public CommonChildDeviceControl()
      : base(suppressTooltip:false)
    {
      // The named text block exists only after InitializeComponent.
      InitializeComponent();
      linkQualityTB.Text = GettextHelper.Catalog.GetString($"Link quality (last valid read):");
    }

    protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
    {
    }
  }
}
