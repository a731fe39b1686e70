/*
 * Settings panel that builds its controls, writes translated texts into its labels, group boxes
 * and buttons, and lists the available languages in a combo box. Localization runs after
 * InitializeComponent because the named controls exist only once the markup is loaded.
 */
using GalraDor.TaurusConfigurator.Shared.View;

namespace GalraDor.TaurusConfigurator.WPF.View
{
    public partial class SettingsControl : AdaptableUserControl
    {
        // Constructors.
        public SettingsControl() : base(true)
        {
            InitializeComponent();
            ApplyLocalization();

            languageChoiceComboBox.ItemsSource = GettextHelper.Languages;
        }

        // Applies the translated texts to the controls.
        protected override void ApplyLocalization()
        {
            // Each text goes through the current catalog, so the shown wording follows the
            // catalog's language.
            languageChoiceLabel.Content = GettextHelper.Catalog.GetString("Choose the language:");

            languageGroupBox.Header = GettextHelper.Catalog.GetString("Language");
            communicationInterfaceGB.Header = GettextHelper.Catalog.GetString("Communication interface:");
            logsGB.Header = GettextHelper.Catalog.GetString("Logs:");
            othersGB.Header = GettextHelper.Catalog.GetString("Others:");

            applyButton.Content = GettextHelper.Catalog.GetString("Apply");
            restoreButton.Content = GettextHelper.Catalog.GetString("Restore");
        }
    }
}
