/*
 * Lets the user enter new UniqueIDs for a master and a slave device, each in its own group box
 * with a replace check box. On load, focus goes to newUniqueIDTextBox. When text typed into a box
 * parses as barcode data, the handler replaces the raw scan with just the formatted UniqueID.
 */
using System.Windows;
using System.Windows.Controls;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.ReplaceDeviceWizardControls
{
    public partial class ReplaceRedundantUniqueIDControl : AdaptableUserControl
    {
        public ReplaceRedundantUniqueIDControl() : base(false)
        {
            InitializeComponent();

            ApplyLocalization();
        }

        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
        }

        protected override void ApplyLocalization()
        {
            masterGroupBox.Header = Catalog.GetString("Master");
            replaceMasterCheckBox.Content = Catalog.GetString("Replace device");
            currentUIDTextBlock.Text = Catalog.GetString("Current UniqueID:");
            newUIDTextBlock.Text = Catalog.GetString("New UniqueID:");

            slaveGroupBox.Header = Catalog.GetString("Slave");
            replaceSlaveCheckBox.Content = Catalog.GetString("Replace device");
            currentOtherUIDTextBlock.Text = Catalog.GetString("Current UniqueID:");
            newOtherUIDTextBlock.Text = Catalog.GetString("New UniqueID:");
        }

        private void AdaptableUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Puts the cursor in the input box as soon as the control appears, so a scan or typed
            // ID lands there without a click.
            newUniqueIDTextBox.Focus();
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Uses the sender rather than a named box, so one handler can serve every TextBox
            // wired to it.
            TextBox textBox = sender as TextBox;
            if (textBox != null)
            {
                BarcodeData barcodeData = BarcodeData.FromString(OEMVariant.Synevio, textBox.Text);
                if (barcodeData != null)
                {
                    // Assigning Text raises TextChanged again when the value differs, so the
                    // formatted ID passes through this handler a second time.
                    textBox.Text = UniqueIDHelper.ToString(barcodeData.UniqueID);
                }
            }
        }
    }
}
