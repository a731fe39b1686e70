/*
 * Shows link quality for a network device: a chart of primary and secondary hop RSSI, and a chart
 * of noise on network and field channels A and B, each with translated captions. As in the child
 * device view, alternative chart backgrounds are used when UseAlternativeColors is set. A data
 * context handler copies the unit and the monitoring flag and rebuilds the rolling window label.
 * In addition, when the device is the coordinator, a no-data message takes the place of the RSSI
 * legend.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Status.DeviceValues;
using System.Windows;
using System.Windows.Controls;
using Media = System.Windows.Media;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.DeviceValues
{
	/// <summary>
	/// Interaction logic for NetworkDeviceLinkQualityControl.xaml
	/// </summary>
	public partial class NetworkDeviceLinkQualityControl : AdaptableUserControl
	{
		#region Private data
		/// <summary>
		/// Unit of the rolling data window from the last NetworkDeviceValuesViewModel set as data
		/// context; a null or empty value makes the label fall back to hours.
		/// </summary>
		private string unitMeasure;
		#endregion

		#region Constructor
		public NetworkDeviceLinkQualityControl() : base(false)
		{
			InitializeComponent();
			ApplyLocalization();

			// Change chart colors if required (legibility)
			if (UseAlternativeColors)
			{
				rssiChart.AreaBackground = (System.Windows.Media.Brush)FindResource("rssiAlternativeBrush");
				backgroundNoiseChart.AreaBackground = (System.Windows.Media.Brush)FindResource("backgroundNoiseAlternativeBrush");
			}
		}
		#endregion
		#region Public properties
		public NetworkDeviceValuesViewModel Device
		{
			get { return DataContext as NetworkDeviceValuesViewModel; }
			set { DataContext = value; }
		}
		#endregion
		#region Event handler
		private void AdaptableUserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			bool monitoringActive = false;
			if (e.NewValue is NetworkDeviceValuesViewModel device)
			{
				monitoringActive = device.IsMonitoringActive;
				unitMeasure = device.UnitMeasure;

				// Checks if device is the coordinator
				bool isCoordinator = DeviceIdentifierHelper.IsCoordinator(device.Device.Identifier);
				// For a coordinator the no-data message is shown and the RSSI legend collapsed,
				// and any other device gets the reverse. When the new context is not a network
				// device view model, both visibilities stay as they were.
				noDataAvailableTB.Visibility = isCoordinator ? Visibility.Visible : Visibility.Collapsed;
				rssiChartLegend.Visibility = isCoordinator ? Visibility.Collapsed : Visibility.Visible;
			}
			else
			{
				unitMeasure = string.Empty;
			}
			UpdateUnitMeasureLocalization();

			// Checks if monitoring is active
			if (monitoringActive)
			{
				inactiveText.Text = string.Empty;
			}
			else
			{
				inactiveText.Text = Catalog.GetString("(Monitoring inactive)");
			}
		}
		#endregion
		#region Public methods
		protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
		{
		}
		protected override void ApplyLocalization()
		{
			deviceRun.Text = Catalog.GetString("Device:");
			virtualAddressRun.Text = Catalog.GetString("Virtual address:");
			radioAddressRun.Text = Catalog.GetString("Radio address:");
			inactiveText.Text = Catalog.GetString("(Monitoring inactive)");

			UpdateUnitMeasureLocalization();

			// This message is visible only while the data context is a coordinator, as set in the
			// data context handler.
			noDataAvailableTB.Text = Catalog.GetString("No data available on coordinator");
			linkQualityAxisX.Header = Catalog.GetString("Time");
			linkQualityAxisY.Header = Catalog.GetString("Device RSSI (dBm)");
			primaryHopSerie.Label = Catalog.GetString("Primary hop");
			secondaryHopSerie.Label = Catalog.GetString("Secondary hop");

			backgroundNoiseAxisX.Header = Catalog.GetString("Time");
			backgroundNoiseAxisY.Header = Catalog.GetString("Channel noise (dBm)");
			networkBackgroundNoiseSerieA.Label = Catalog.GetString("Network channel A");
			networkBackgroundNoiseSerieB.Label = Catalog.GetString("Network channel B");
			fieldBackgroundNoiseSerieA.Label = Catalog.GetString("Field channel A");
			fieldBackgroundNoiseSerieB.Label = Catalog.GetString("Field channel B");
		}
		#endregion

		#region Private methods
		private void UpdateUnitMeasureLocalization()
		{
			rollingDataWindowTB.Text = Catalog.GetString("Rolling data window");
			// For example, a unit of seconds gives " (seconds):" after the translated prefix,
			// while a null or empty unit gives " (hours):".
			if (string.IsNullOrEmpty(unitMeasure))
				rollingDataWindowTB.Text += " (hours):";
			else
				rollingDataWindowTB.Text += " (" + unitMeasure + "):";
		}
		#endregion
	}
}
