/*
 * A toolbar control that shows two localized lines of text about associating several child devices
 * with a target network device. It loads its XAML in the constructor and then fills in the text.
 * It also overrides the base class hooks to change the text panel's margin for the current
 * interaction mode.
 */
namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
    using GalraDor.TaurusConfigurator.Shared.View;

    /// <summary>
    /// Interaction logic for MultipleChildDeviceAssignmentToolBarControl.xaml
    /// </summary>
    public partial class MultipleChildDeviceAssignmentToolBarControl : AdaptableUserControl
    {
        public MultipleChildDeviceAssignmentToolBarControl()
            : base(false)
        {
            // InitializeComponent must run before ApplyLocalization, since it creates the named
            // text elements that localization writes to; in the other order they would still be
            // null.
            this.InitializeComponent();

            this.ApplyLocalization();
        }

        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
            // Tablet mode pads all four sides by 4; other modes keep only the left and right
            // padding of 4.
            if (interactionMode == InteractionMode.Tablet)
            {
                this.textStackPanel.Margin = new System.Windows.Thickness(4);
            }
            else
            {
                this.textStackPanel.Margin = new System.Windows.Thickness(4, 0, 4, 0);
            }
        }

        /// <summary>
        /// Each English string is passed to the gettext catalog, and the returned text is what gets
        /// displayed.
        /// </summary>
        protected override void ApplyLocalization()
        {
            this.childDevicesText.Text = GettextHelper.Catalog.GetString($"Multiple child devices association");
            this.selectTargetText.Text = GettextHelper.Catalog.GetString($"Select target network device...");
        }
    }
}
