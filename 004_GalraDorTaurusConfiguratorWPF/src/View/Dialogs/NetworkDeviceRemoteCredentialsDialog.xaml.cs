/*
 * Collects a remote device's system code, unique ID, network address and a pair of radio channels,
 * keeping the entries in a NetworkDeviceRemoteCredentialsViewModel that serves as DataContext. The
 * static constructor fetches the channel lists once, and every instance shares them; each new
 * dialog starts on the first channel of each list. On load the passwords are cleared, and the
 * address or unique ID rows collapse according to the constructor flags. OK closes with true only
 * when Validate returns false; otherwise an error box appears and the dialog stays open.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using GalraDor.TaurusConfigurator.WPF.Services;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Dialogs;
using System.Collections.Generic;
#pragma warning disable CS0105 // Using directive appeared previously in this namespace
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
#pragma warning restore CS0105 // Using directive appeared previously in this namespace

namespace GalraDor.TaurusConfigurator.WPF.View.Dialogs
{
    /// <summary>
    /// Interaction logic for NetworkDeviceRemoteCredentialsDialog.xaml
    /// </summary>
    public partial class NetworkDeviceRemoteCredentialsDialog : AdaptableDialog
    {
        public NetworkDeviceRemoteCredentialsViewModel ViewModel
        {
            get => DataContext as NetworkDeviceRemoteCredentialsViewModel;
            private set => DataContext = value;
        }

        /// <summary>
        /// These are copied from the constructor and read only in Dialog_Loaded, where false
        /// collapses the matching grid row.
        /// </summary>
        private bool _showAddress = false;
        private bool _showUUID = false;

        static NetworkDeviceRemoteCredentialsDialog()
        {
            _channelsA = RadioChannelSelectionHelper.GetNetworkChannelsA();
            _channelsB = RadioChannelSelectionHelper.GetNetworkChannelsB();
        }

        public NetworkDeviceRemoteCredentialsDialog(bool showAddress, bool showUUID)
        {
            InitializeComponent();

            ApplyLocalization();

            Owner = Application.Current.MainWindow;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar = false;

            channelASelector.ItemsSource = _channelsA;
            channelBSelector.ItemsSource = _channelsB;

            _showAddress = showAddress;
            _showUUID = showUUID;

            // ViewModel writes DataContext, so this replaces any context set earlier. First throws
            // if either channel list is empty.
            ViewModel = new NetworkDeviceRemoteCredentialsViewModel()
            {
                ChannelA = _channelsA.First().Channel,
                ChannelB = _channelsB.First().Channel,
            };
        }

        private static IEnumerable<RadioChannelSelectionItem> _channelsA;
        private static IEnumerable<RadioChannelSelectionItem> _channelsB;

        private void Dialog_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel.ClearPasswords();

            // Not all devices need to enter system code / unique ID, we'll hide corresponding UI parts for them
            if (_showAddress == false)
            {
                // A zero height hides the row, but its controls still exist. Both checks run in
                // turn, so when both flags are false, the systemCodeUpDon focus below overrides
                // the uniqueIDTextBox focus set here.
                ControlsGrid.RowDefinitions[2].Height = new GridLength(0.0);

                // Focus for UUID editing if address is not visible
                uniqueIDTextBox.Focus();
            }

            if (_showUUID == false)
            {
                ControlsGrid.RowDefinitions[1].Height = new GridLength(0.0);

                // Focus for device remote credentials if address is visible / UUID editing is not visible
                systemCodeUpDon.Focus();
            }
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender is TextBox textBox)
            {
                // Text that parses as a ZALLEFEN barcode is replaced with its formatted unique ID.
                // Setting Text raises TextChanged again, so the handler reruns on the ID string.
                if (BarcodeData.FromString(OEMVariant.ZALLEFEN, textBox.Text) is BarcodeData barcodeData)
                {
                    textBox.Text = UniqueIDHelper.ToString(barcodeData.UniqueID);
                }
            }
        }

        private void ChannelSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ganged channel change for both selectors
            if (sender == channelASelector)
            {
                // Both selectors always share one index, so picking index 3 in A moves B to index
                // 3 as well. The assignment raises SelectionChanged on the other selector, which
                // writes back the same index. WPF raises no event for an unchanged index, so the
                // exchange stops there.
                channelBSelector.SelectedIndex = channelASelector.SelectedIndex;
            }

            if (sender == channelBSelector)
            {
                channelASelector.SelectedIndex = channelBSelector.SelectedIndex;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (sender == okButton)
            {
                // A true result from Validate means errors remain, so the dialog shows the message
                // and stays open.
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
            Title                           = Catalog.GetString("Enter remote network device credentials");

            sysCodeTB.Text                  = Catalog.GetString("System code:");
            uidTB.Text                      = Catalog.GetString("Unique ID:");
            netAddrTB.Text                  = Catalog.GetString("Network address:");
            netChTB.Text                    = Catalog.GetString("Network channels:");

            okButton.Content                = Catalog.GetString("OK");
            cancelButton.Content            = Catalog.GetString("Cancel");
        }
    }
}
