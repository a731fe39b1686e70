/*
 * Asks for a single network device unique ID, kept in a NetworkDeviceUniqueIDViewModel that serves
 * as DataContext. The TextChanged handler normalizes text typed or pasted into the box. OK closes
 * with a true DialogResult only when Validate returns false; otherwise an error box appears and
 * the dialog stays open. Cancel closes with false without validating.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using GalraDor.TaurusConfigurator.WPF.Services;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Dialogs;
#pragma warning disable CS0105 // Using directive appeared previously in this namespace
using System.Text;
using System.Windows;
using System.Windows.Controls;
#pragma warning restore CS0105 // Using directive appeared previously in this namespace

namespace GalraDor.TaurusConfigurator.WPF.View.Dialogs
{
    /// <summary>
    /// Interaction logic for NetworkDeviceUniqueIDDialog.xaml
    /// </summary>
    public partial class NetworkDeviceUniqueIDDialog : AdaptableDialog
    {
        /// <summary>
        /// The getter casts DataContext, so it returns null if the context has been replaced with
        /// another type.
        /// </summary>
        public NetworkDeviceUniqueIDViewModel ViewModel
        {
            get => DataContext as NetworkDeviceUniqueIDViewModel;
            private set => DataContext = value;
        }

        public NetworkDeviceUniqueIDDialog()
        {
            InitializeComponent();

            ApplyLocalization();

            ViewModel = new NetworkDeviceUniqueIDViewModel();
        }

        /// <summary>
        /// Text that parses as a ZALLEFEN barcode is replaced by the formatted unique ID. Setting
        /// Text raises TextChanged again when the text changes, so this handler reruns on the ID
        /// string.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender is TextBox textBox)
            {
                if (BarcodeData.FromString(OEMVariant.ZALLEFEN, textBox.Text) is BarcodeData barcodeData)
                {
                    // The parsed UniqueID is formatted with UniqueIDHelper, the same way as in the
                    // remote credentials dialog.
                    textBox.Text = UniqueIDHelper.ToString(barcodeData.UniqueID);
                }
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (sender == okButton)
            {
                // A true result means errors remain; the user must correct them and click OK
                // again.
                if (ViewModel.Validate())
                {
                    string errorMessage = Catalog.GetString("Please fix errors before proceed");

                    DialogHelper.ShowError(errorMessage);
                }
                else
                {
                    DialogResult = true;
                    Close();
                }
            }
            else if (sender == cancelButton)
            {
                DialogResult = false;
                Close();
            }
        }

        protected override void ApplyLocalization()
        {
            Title                       = Catalog.GetString("Enter network device identifier");

            uniqueIDTextBlock.Text      = Catalog.GetString("Unique ID:");

            okButton.Content            = Catalog.GetString("OK");
            cancelButton.Content        = Catalog.GetString("Cancel");
        }
    }
}
