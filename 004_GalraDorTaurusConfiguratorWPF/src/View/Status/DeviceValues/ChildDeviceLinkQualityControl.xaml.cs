/*
 * Shows an RSSI chart and a channel noise chart for a child device, with translated captions, a
 * rolling data window label and a monitoring-inactive note. Alternative chart backgrounds replace
 * the defaults when UseAlternativeColors is set. Each data context change copies the unit and the
 * monitoring flag from the new view model. Both that handler and ApplyLocalization rebuild the
 * window label from the stored unit.
 */
using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Status.DeviceValues;
using System.Windows;
using System.Windows.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.DeviceValues
{
	/// <summary>
	/// Interaction logic for ChildDeviceLinkQualityControl.xaml
	/// </summary>
	public partial class ChildDeviceLinkQualityControl : AdaptableUserControl
	{
		#region Private data
		/// <summary>
		/// Unit of the rolling data window, taken from the view model. It is null until the first
		/// data context change and empty when the context is not a child device view model; either
		/// case makes the label show hours.
		/// </summary>
		private string unitMeasure;
		#endregion

		#region Constructor
		public ChildDeviceLinkQualityControl() : base(false)
		{
			InitializeComponent();
			ApplyLocalization();

			// Change chart colors if required (legibility)
			if (UseAlternativeColors)
			{
				// FindResource throws when a key cannot be found, so both brush keys must be
				// resolvable from this control.
				rssiChart.AreaBackground = (System.Windows.Media.Brush)FindResource("rssiAlternativeBrush");
				backgroundNoiseChart.AreaBackground = (System.Windows.Media.Brush)FindResource("backgroundNoiseAlternativeBrush");
			}
		}
		#endregion
		#region Public properties
		public ChildDeviceValuesViewModel Device
		{
			get { return DataContext as ChildDeviceValuesViewModel; }
			set { DataContext = value; }
		}
		#endregion

		#region Event handler
		private void AdaptableUserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			bool monitoringActive = false;
			// Any other context, including null, clears the unit and leaves monitoring shown as
			// inactive.
			if (e.NewValue is ChildDeviceValuesViewModel device)
			{
				monitoringActive = device.IsMonitoringActive;
				unitMeasure = device.UnitMeasure;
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

			linkQualityAxisX.Header = Catalog.GetString("Time");
			linkQualityAxisY.Header = Catalog.GetString("Device RSSI (dBm)");
			backgroundNoiseAxisX.Header = Catalog.GetString("Time");
			backgroundNoiseAxisY.Header = Catalog.GetString("Channel noise (dBm)");
			backgroundNoiseSerieA.Label = Catalog.GetString("Channel A");
			backgroundNoiseSerieB.Label = Catalog.GetString("Channel B");
		}
		#endregion

		#region Private methods
		private void UpdateUnitMeasureLocalization()
		{
			rollingDataWindowTB.Text = Catalog.GetString("Rolling data window");
			// For example, a unit of minutes gives the translated prefix followed by "
			// (minutes):", while a null or empty unit gives " (hours):".
			if (string.IsNullOrEmpty(unitMeasure))
				rollingDataWindowTB.Text += " (hours):";
			else
				rollingDataWindowTB.Text += " (" + unitMeasure + "):";
		}
		#endregion
	}
}
