/*
 * Builds the device list control from its XAML and then fills the four column headers with
 * localized text. Changes in interaction mode are ignored.
 */
using GalraDor.TaurusConfigurator.Shared.View;
using GalraDor.TaurusConfigurator.WPF.ViewModel;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.BuildSystemWizardControls
{
    /// <summary>
    /// Interaction logic for DevicesListControl.xaml
    /// </summary>
    public partial class DevicesListControl : AdaptableUserControl
    {
        public DevicesListControl() : base(false)
        {
            InitializeComponent();

            // This runs after InitializeComponent because the named columns only exist once the
            // XAML has been loaded.
            ApplyLocalization();
        }

        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
            // none
        }

        protected override void ApplyLocalization()
        {
            nameColumn.HeaderText = GettextHelper.Catalog.GetString("Name");
            descriptionColumn.HeaderText = GettextHelper.Catalog.GetString("Description:");
            radioAddressColumn.HeaderText = GettextHelper.Catalog.GetString("Radio address");
            virtualAddressColumn.HeaderText = GettextHelper.Catalog.GetString("Virtual address");
        }
    }
}
