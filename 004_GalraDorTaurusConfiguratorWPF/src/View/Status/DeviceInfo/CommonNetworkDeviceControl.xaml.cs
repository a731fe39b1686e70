/*
 * Code-behind for a network device status panel. Its captions are translated on construction. Its
 * grid rows and total height are reshaped whenever its DataContext becomes a
 * NetworkDeviceInfoViewModel whose current device is a NetworkDeviceViewModel. The layout depends
 * on the device kind reported by DeviceIdentifierHelper: coordinator, expander, or any other
 * device. The connection-lost and configuration-fault indicators start collapsed.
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
  /// Interaction logic for CommonNetworkDeviceControl.xaml
  /// </summary>
  public partial class CommonNetworkDeviceControl : AdaptableUserControl
  {
    #region Constants

    /// <summary>
    /// Full control height in device-independent units, reduced by whole multiples of
    /// DEFAULT_ROW_HEIGHT when rows are hidden.
    /// </summary>
    private const double DEFAULT_GRID_HEIGHT = 332.0;
    private const double DEFAULT_ROW_HEIGHT = 24.0;

    #endregion

    public CommonNetworkDeviceControl()
      : base(suppressTooltip: false)
    {
      InitializeComponent();

      // Must follow InitializeComponent so the named text blocks exist.
      ApplyLocalization();

      connectionEllipse.Visibility = System.Windows.Visibility.Collapsed;
      connectionTestBlock.Visibility = System.Windows.Visibility.Collapsed;
      configurationEllispe.Visibility = System.Windows.Visibility.Collapsed;
      configurationTextBlock.Visibility = System.Windows.Visibility.Collapsed;

    }
    
    protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
    {
    }

    /// <summary>
    /// Any other DataContext leaves the rows and the height unchanged.
    /// </summary>
    private void AdaptableUserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      if (sender is AdaptableUserControl uc && 
        uc.DataContext is NetworkDeviceInfoViewModel deviceInfo && 
        deviceInfo.CurrentDevice is NetworkDeviceViewModel device)
      {
        double height = DEFAULT_GRID_HEIGHT;
        if (DeviceIdentifierHelper.IsCoordinator(device.Identifier))
        {
          // Coordinator: the link fault, link quality and substitution rows are hidden, and the
          // height becomes 332 - 5 * 24 = 212.
          linkFaultRow.Height = new GridLength(0.0);
          linkQualityRow.Height = new GridLength(0.0);
          substAttemptRow.Height = new GridLength(0.0);

          height -= 5 * DEFAULT_ROW_HEIGHT;
        }
        else
        {
          if (DeviceIdentifierHelper.IsExpander(device.Identifier))
          {
            // Expander: the link rows are shown, with link quality at a double row of 48. The
            // connection and configuration fault rows are hidden, and the height becomes 332 - 3 *
            // 24 = 260.
            linkFaultRow.Height = new GridLength(DEFAULT_ROW_HEIGHT);
            linkQualityRow.Height = new GridLength(2 * DEFAULT_ROW_HEIGHT);
            ConnectionRow.Height = new GridLength(0.0);
            ConfigFaultRow.Height = new GridLength(0.0);
            substAttemptRow.Height = new GridLength(DEFAULT_ROW_HEIGHT);

            height -= 3 * DEFAULT_ROW_HEIGHT;
          }
          else
          {
            // Other devices: the same rows as an expander but without the substitution row, and
            // the full height of 332.
            linkFaultRow.Height = new GridLength(DEFAULT_ROW_HEIGHT);
            linkQualityRow.Height = new GridLength(2 * DEFAULT_ROW_HEIGHT);
            ConnectionRow.Height = new GridLength(0.0);
            ConfigFaultRow.Height = new GridLength(0.0);
            substAttemptRow.Height = new GridLength(0.0);
          }
        }

        // Assigned on the sender, so the computed height applies to the control whose DataContext
        // changed.
        uc.Height = height;
      }
    }

    /// <summary>
    /// Called once from the constructor. Captions are looked up in the gettext catalog and assigned
    /// directly, so they are not refreshed unless this method runs again.
    /// </summary>
    protected override void ApplyLocalization()
    {
      linkQualityTB.Text = GettextHelper.Catalog.GetString($"Link quality(last valid read)");
      primaryPathTB.Text = GettextHelper.Catalog.GetString($"Primary path");
      backupPathTB.Text = GettextHelper.Catalog.GetString($"Backup path");
      tamperTB.Text = GettextHelper.Catalog.GetString($"Tamper");
      generalFaultTB.Text = GettextHelper.Catalog.GetString($"General fault");
      fatalFaultTB.Text = GettextHelper.Catalog.GetString($"Fatal fault");
      psuFaultTB.Text = GettextHelper.Catalog.GetString($"PSU mains fault");
      psuBatteryFaultTB.Text = GettextHelper.Catalog.GetString($"PSU battery fault");
      psuBatteryChargerTB.Text = GettextHelper.Catalog.GetString($"PSU battery charger fault");
      psuBatteryOcTB.Text = GettextHelper.Catalog.GetString($"PSU battery O/C");
      linkTB.Text = GettextHelper.Catalog.GetString($"Link");
      substitutionAttemptTB.Text = GettextHelper.Catalog.GetString($"Substitution Attempt");

      connectionTestBlock.Text = GettextHelper.Catalog.GetString($"Connection Lost");
      configurationTextBlock.Text = GettextHelper.Catalog.GetString($"Configuration Fault");
    }


  }
}
