/*
 * Handles codes typed into a text box by a barcode scanner. On each Enter, the trimmed text is
 * taken and the box is cleared. The text then goes to the base class handler, which adds the
 * device. The outcome appears in resultTB together with a success or failure sound.
 */
using System.Windows;
using System.Windows.Input;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
    /// <summary>
    /// Reads codes from a barcode scanner that types them as keyboard input ended by Enter.
    /// </summary>
    public partial class QRCodeScannerDialog : QRCodeInputDialog
    {
        public QRCodeScannerDialog(DesignViewModel designVM, IDialogService dialogService)
            : base(designVM, dialogService)
        {
            InitializeComponent();
            ApplyLocalization();
        }

        private void Dialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus goes to the box when the dialog loads, so the scanner's keystrokes land there
            // without a click.
            codeTextBox.Focus();
        }

        private void CodeTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter)
                return;

            string text = codeTextBox.Text.Trim();
            // The box is emptied before the code is handled, even when handling fails, so each
            // scan starts from an empty box. Blank input is dropped with no message and no sound.
            codeTextBox.Text = string.Empty;
            if (text.Length == 0)
                return;

            // There are two failure paths: text that is no device code returns null with a reason,
            // and a device that cannot be added throws QRCodeException. Both show a message and
            // play the failure sound.
            try
            {
                DeviceIdentifier? parsedDevice = _HandleQRCode(text, out string error);
                if (parsedDevice != null)
                {
                    resultTB.Text = Catalog.GetString("Device added") + ": " + parsedDevice;
                    _PlaySuccessSound();
                }
                else
                {
                    resultTB.Text = error;
                    _PlayFailureSound();
                }
            }
            catch (QRCodeException exception)
            {
                resultTB.Text = exception.Message;
                _PlayFailureSound();
            }
        }

        protected override void ApplyLocalization()
        {
            Title = Catalog.GetString("Add device by QR code");
            instructionTB.Text = Catalog.GetString("Scan the code of the device to add");
        }
    }
}
