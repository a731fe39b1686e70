/*
 * Turns check box changes in a list of network devices into DeviceSelected and DeviceUnselected
 * events. Each event carries the SelectableNetworkDevice bound to the check box that changed.
 * Localization and interaction mode adaptation do nothing here.
 */
using GalraDor.TaurusConfigurator.Shared.View;
using GalraDor.TaurusConfigurator.WPF.View.Controls.LogicalDiagram;
using System;
using System.Windows;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.DeviceValues
{
	/// <summary>
	/// Interaction logic for NetworkDeviceSelectorControl.xaml
	/// </summary>
	public partial class NetworkDeviceSelectorControl : AdaptableUserControl
	{
		#region Constructor
		public NetworkDeviceSelectorControl() : base(false)
		{
			InitializeComponent();
			ApplyLocalization();
		}
		#endregion
		#region Events
		/// <summary>
		/// Event notifying that a network device has been selected
		/// </summary>
		public event EventHandler<SelectableNetworkDevice> DeviceSelected;
		/// <summary>
		/// Event notifying that a network device has been unselected
		/// </summary>
		public event EventHandler<SelectableNetworkDevice> DeviceUnselected;
		#endregion

		#region Event handlers
		private void CheckBox_Checked(object sender, RoutedEventArgs e)
		{
			// The event is raised only when the sender is a check box whose data context is a
			// SelectableNetworkDevice. Other senders are ignored, and nothing happens when no
			// handler is subscribed.
			if(sender is System.Windows.Controls.CheckBox checkBox 
				&& checkBox.DataContext is SelectableNetworkDevice device)
			{
				DeviceSelected?.Invoke(this, device);
			}
		}
		private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
		{
			if (sender is System.Windows.Controls.CheckBox checkBox
				&& checkBox.DataContext is SelectableNetworkDevice device)
			{
				DeviceUnselected?.Invoke(this, device);
			}
		}
		#endregion

		#region Public methods
		protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
		{
		}
		protected override void ApplyLocalization()
		{
		}
		#endregion
	}
}
