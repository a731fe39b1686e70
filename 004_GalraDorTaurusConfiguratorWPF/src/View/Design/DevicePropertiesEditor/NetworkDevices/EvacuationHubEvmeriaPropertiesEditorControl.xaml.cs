using GalraDor.TaurusConfigurator.Shared.View;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.DevicePropertiesEditor.NetworkDevices
{
    /// <summary>
    /// Interaction logic for EvacuationHubEvmeriaPropertiesEditorControl.xaml
    /// </summary>
    public partial class EvacuationHubEvmeriaPropertiesEditorControl
        : AdaptableUserControl
    {
        #region Ctors
        public EvacuationHubEvmeriaPropertiesEditorControl()
            : base(false)
        {
            InitializeComponent();

            // Must follow InitializeComponent, because durationTestLabel is created there.
            ApplyLocalization();
        }
        #endregion Ctors

        #region Overrides of AdaptableUserControl
        /// <summary>
        /// Adapts the visual appearance to the specified <see cref="InteractionMode"/>.
        /// </summary>
        /// <param name="interactionMode">The mode to adapt to.</param>
        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
        }

        /// <summary>
        /// The duration test label is the only text set from code in this editor.
        /// </summary>
        protected override void ApplyLocalization()
        {
            durationTestLabel.Text = GettextHelper.Catalog.GetString("Duration test (h):");
        }
        #endregion Overrides of AdaptableUserControl
    }
}
