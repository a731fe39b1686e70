/*
 * Supplies the report wizard's file step, where the PDF save path is chosen through a save dialog
 * and the device order is picked from a list with translated labels. Translations are loaded once
 * during construction, and the order list pairs each report ordering value with its translated
 * text.
 */
namespace GalraDor.TaurusConfigurator.WPF.View.Design.ReportWizard
{
    using Microsoft.Win32;
    using ViewModel.Design;
    using System.Windows;
    using Services;
    using System.Collections.Generic;
    using System.IO;

    public partial class FileSelectorControl
    {
        private string radioAddress_Localized;
        private string virtualAddress_Localized;

        public FileSelectorControl() : base(false)
        {
            this.InitializeComponent();

            // Must run before the dictionary is built, because it fills the two label fields used
            // as its values; otherwise both entries would show null.
            this.ApplyLocalization();
            this.orderComboBox.ItemsSource = new Dictionary<Services.Report.DevicesOrder, string>
            {
                { Services.Report.DevicesOrder.RadioAddress, this.radioAddress_Localized },
                { Services.Report.DevicesOrder.VirtualAddress, this.virtualAddress_Localized }
            };
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing unless the control is bound to the report wizard view model.
            if (this.DataContext is EditReportWizardViewModel vm)
            {
                string dir = Path.GetDirectoryName(vm.ReportFilePath);
                string fileName = Path.GetFileName(vm.ReportFilePath);
                var dialog = DialogHelper.CreateSavePDFDialog(dir, fileName);
                var active = DialogHelper.TryGetActiveWindow();
                // Only an explicit OK updates the path; cancelling or closing leaves the view
                // model unchanged.
                if (dialog.ShowDialog(active) == true)
                {
                    vm.ReportFilePath = dialog.FileName;
                }
            }
        }

        protected override void ApplyLocalization()
        {
            this.filePathLabel.Content = GettextHelper.Catalog.GetString("File path:");
            this.selectFilePathButton.ToolTip = GettextHelper.Catalog.GetString("Select file path");
            this.authorLabel.Content = GettextHelper.Catalog.GetString("Author:");
            this.orderByLabel.Content = GettextHelper.Catalog.GetString("Order by:");
            this.radioAddress_Localized = GettextHelper.Catalog.GetString("Radio address");
            this.virtualAddress_Localized = GettextHelper.Catalog.GetString("Virtual/Loop address");
        }
    }
}
