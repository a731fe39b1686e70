using GalraDor.TaurusConfigurator.Shared.View;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.DevicePropertiesEditor.NetworkDevices
{
    /// <summary>
    /// Interaction logic for ExpanderPropertiesEditorControl.xaml
    /// </summary>
    public partial class ExpanderPropertiesEditorControl
        : AdaptableUserControl
    {
        #region Ctors
        /// <summary>
        /// This editor sets no text from code, so it has no ApplyLocalization call.
        /// </summary>
        public ExpanderPropertiesEditorControl()
            : base(false)
        {
            InitializeComponent();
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
        #endregion Overrides of AdaptableUserControl
    }
}
