/*
 * Hosts a child device's value views under two tabs, link quality and analog values, and sets
 * their translated headers at construction. Device gives the data context typed as
 * ChildDeviceValuesViewModel and returns null when the context is of another type; setting Device
 * replaces the data context.
 */
using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Status.DeviceValues;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.DeviceValues
{
	/// <summary>
	/// Interaction logic for ChildDeviceValuesControl.xaml
	/// </summary>
	public partial class ChildDeviceValuesControl : AdaptableUserControl
	{
		#region Constructor
		public ChildDeviceValuesControl() : base(false)
		{
			InitializeComponent();
			ApplyLocalization();
		}
		#endregion
		#region Public properties
		public ChildDeviceValuesViewModel Device
		{
			get { return DataContext as ChildDeviceValuesViewModel; }
			set { DataContext = value; }
		}
		#endregion

		#region Public methods
		protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
		{
		}
		protected override void ApplyLocalization()
		{
			linkQualityTabItem.Header = Catalog.GetString("Link quality");
			analogValuesTabItem.Header = Catalog.GetString("Analog values");
		}
		#endregion
	}
}
