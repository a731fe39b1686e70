/*
 * Asks for two password values through up-down controls preset to 1 and 2, and exposes them as
 * ushort properties. The dialog is its own data context, so bindings in its markup resolve against
 * this class. OK copies both values and sets DialogResult to true. Cancel sets it to false and
 * leaves the properties at 0. Either button then closes the window.
 */
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using System;
#pragma warning disable CS0105 // Using directive appeared previously in this namespace
using System.Text;
using System.Windows;
using System.Windows.Controls;
#pragma warning restore CS0105 // Using directive appeared previously in this namespace

namespace GalraDor.TaurusConfigurator.WPF.View.Dialogs
{
    /// <summary>
    /// Interaction logic for NetworkDeviceCredentialsDialog.xaml
    /// </summary>
    public partial class NetworkDeviceCredentialsDialog : AdaptableDialog
    {
        /// <summary>
        /// Both stay 0 until OK is clicked, so callers should read them only after ShowDialog
        /// returns true.
        /// </summary>
        public ushort PasswordView { get; private set; }
        public ushort PasswordEdit { get; private set; }

        public NetworkDeviceCredentialsDialog()
        {
            InitializeComponent();

            ApplyLocalization();

            passwordViewUpDown.Value = 1;
            passwordEditUpDown.Value = 2;

            DataContext = this;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // A click from any other sender falls through this check and nothing happens.
            if (sender == okButton || sender == cancelButton)
            {
                // Both values are read on OK only. Value.Value throws when an UpDown is
                // empty. Convert.ToUInt16 rounds to the nearest value (1.6 becomes 2) and throws
                // outside 0 to 65535.
                if (sender == okButton)
                {
                    PasswordView = Convert.ToUInt16(passwordViewUpDown.Value.Value);
                    PasswordEdit = Convert.ToUInt16(passwordEditUpDown.Value.Value);
                }

                if (sender == okButton)
                {
                    DialogResult = true;
                }
                else if (sender == cancelButton)
                {
                    DialogResult = false;
                }

                Close();
            }
        }

        protected override void ApplyLocalization()
        {
            Title               = Catalog.GetString("Enter network device credentials");

            passViewTB.Text         = Catalog.GetString("Password view:");
            passEditTB.Text         = Catalog.GetString("Password edit:");

            okButton.Content        = Catalog.GetString("OK");
            cancelButton.Content    = Catalog.GetString("Cancel");
        }
    }
}
