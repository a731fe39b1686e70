/*
 * Loads a XAML-defined control and gives its OK and Cancel buttons translated captions.
 */
using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
    /// <summary>
    /// Interaction logic for SystemSelectorControl.xaml
    /// </summary>
    public partial class SystemSelectorControl : AdaptableUserControl
    {
        public SystemSelectorControl()
            : base(false)
        {
            InitializeComponent();

            // These assignments must follow InitializeComponent, which creates the named buttons.
            okButton.Content = Catalog.GetString("OK");
            cancelButton.Content = Catalog.GetString("Cancel");
        }

        /// <summary>
        /// This override is empty, so a change of interaction mode leaves this control unchanged.
        /// </summary>
        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {

        }
    }
}
