/*
 * Single-device version of the UniqueID input control. It shows labels for the current and new
 * IDs, focuses the input box when loaded, and reduces any text that parses as barcode data to its
 * formatted UniqueID.
 */
using System.Windows;
using System.Windows.Controls;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.ReplaceDeviceWizardControls
{
    public partial class ReplaceUniqueIDControl : AdaptableUserControl
    {
        public ReplaceUniqueIDControl() : base(false)
        {
            InitializeComponent();

            ApplyLocalization();
        }

        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
        }

        protected override void ApplyLocalization()
        {
            currentUIDTextBlock.Text = Catalog.GetString("Current UniqueID:");
            newUIDTextBlock.Text = Catalog.GetString("New UniqueID:");
        }

        private void AdaptableUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus is set on Loaded because the control must be in the visual tree before it can
            // take keyboard focus.
            newUniqueIDTextBox.Focus();
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox != null)
            {
                BarcodeData barcodeData = BarcodeData.FromString(OEMVariant.Synevio, textBox.Text);
                if (barcodeData != null)
                {
                    // Only input that BarcodeData.FromString accepts (it returns non-null) is
                    // rewritten. Any other text stays exactly as entered.
                    textBox.Text = UniqueIDHelper.ToString(barcodeData.UniqueID);
                }
            }
        }
    }
}
