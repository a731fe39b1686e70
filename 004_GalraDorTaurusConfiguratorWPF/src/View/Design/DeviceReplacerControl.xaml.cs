/*
 * Lets the user enter a replacement UniqueID next to the current one, with OK and Cancel buttons.
 * Text typed into the box is tried as barcode data. When it parses, the box is rewritten to hold
 * only its UniqueID. Cancel closes the hosting window.
 */
using System.Windows;
using System.Windows.Controls;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;
using GalraDor.TaurusConfigurator.Shared.View;

namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
    /// <summary>
    /// Interaction logic for DeviceReplacerControl.xaml
    /// </summary>
    public partial class DeviceReplacerControl : AdaptableUserControl
    {
        public DeviceReplacerControl()
            : base(false)
        {
            InitializeComponent();
            ApplyLocalization();
        }

        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {

        }

        protected override void ApplyLocalization()
        {
            currentUIDTextBlock.Text = GettextHelper.Catalog.GetString("Current UniqueID:");
            newUIDTextBlock.Text = GettextHelper.Catalog.GetString("New UniqueID:");
            okButton.Content = GettextHelper.Catalog.GetString("OK");
            cancelButton.Content = GettextHelper.Catalog.GetString("Cancel");
        }

        private void AdaptableUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus goes to the new UniqueID box on load so typed or scanned input lands there
            // without a click.
            newUniqueIDTextBox.Focus();
        }

        /// <summary>
        /// Closes the dialog without a result, so its caller takes nothing.
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).Close();
        }

        /// <summary>
        /// Assigning tb.Text below raises TextChanged again, so this handler also runs for the
        /// rewritten UniqueID text.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox? tb = sender as TextBox;
            if (tb != null)
            {
                // Parsing uses OEMVariant.NoAuth; when it returns null the text is left exactly as
                // entered.
                BarcodeData? barcodeData = BarcodeData.FromString(OEMVariant.NoAuth, tb.Text);
                if (barcodeData != null)
                {
                    tb.Text = UniqueIDHelper.ToString(barcodeData.UniqueID);
                }
            }
        }
    }
}
