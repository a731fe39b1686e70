using System.Windows;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
    /// <summary>
    /// Asks where QR codes are read from. SelectedSource stays None when the dialog is closed
    /// without a choice.
    /// </summary>
    public partial class QRCodeSelectionDialog : AdaptableDialog
    {
        public QRCodeSource SelectedSource { get; private set; }

        public QRCodeSelectionDialog()
        {
            InitializeComponent();
            ApplyLocalization();

            SelectedSource = QRCodeSource.None;
        }

        private void SourceButton_Click(object sender, RoutedEventArgs e)
        {
            SelectedSource = sender == cameraButton ? QRCodeSource.Camera : QRCodeSource.Scanner;
            DialogResult = true;
        }

        protected override void ApplyLocalization()
        {
            Title = Catalog.GetString("Add device by QR code");
            cameraButton.Content = Catalog.GetString("Camera");
            scannerButton.Content = Catalog.GetString("Scanner");
        }
    }
}
