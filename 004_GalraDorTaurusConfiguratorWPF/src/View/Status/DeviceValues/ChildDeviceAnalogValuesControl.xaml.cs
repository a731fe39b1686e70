/*
 * Shows a WPF control whose data context is a child device values view model, reached through the
 * typed Device property; its interaction-mode and localization overrides do nothing.
 */
using GalraDor.TaurusConfigurator.Shared.View;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Status;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Status.DeviceValues;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.DeviceValues
{
    public partial class ChildDeviceAnalogValuesControl : AdaptableUserControl
    {
        public ChildDeviceValuesViewModel Device
        {
            // Yields null when the data context holds any other type.
            get => DataContext as ChildDeviceValuesViewModel;
            set => DataContext = value;
        }

        public ChildDeviceAnalogValuesControl()
            : base(false)
        {
            // Builds the XAML elements before ApplyLocalization runs.
            InitializeComponent();
            ApplyLocalization();
        }

        protected override void AdaptUIToInteractionMode(
            InteractionMode interactionMode)
        {
        }

        protected override void ApplyLocalization()
        {
        }
    }
}
