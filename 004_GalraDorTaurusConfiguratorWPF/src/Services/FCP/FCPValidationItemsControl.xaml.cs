/*
 * Fills the validation grid's column headers from the localization catalog when the control is
 * built.
 */
using GalraDor.TaurusConfigurator.Localization;
using GalraDor.TaurusConfigurator.Shared.View;

namespace GalraDor.TaurusConfigurator.WPF.Services.FCP
{
    public partial class FCPValidationItemsControl : AdaptableUserControl
    {
        public FCPValidationItemsControl() : base(false)
        {
            InitializeComponent();

            ApplyLocalization();
        }

        /// <summary>
        /// Called from the constructor after InitializeComponent, which must run first so the
        /// column fields exist.
        /// </summary>
        protected override void ApplyLocalization()
        {
            systemColumn.HeaderText = GettextHelper.Catalog.GetString("System");
            nameColumn.HeaderText = GettextHelper.Catalog.GetString("Name");
            descriptionColumn.HeaderText = GettextHelper.Catalog.GetString("Description");
            loopAddressColum.HeaderText = GettextHelper.Catalog.GetString("Loop Address");
            errorMessageColumn.HeaderText = GettextHelper.Catalog.GetString("Result");

        }
    }
}
