/*
 * Lets the user pick where the maintenance report PDF is saved, and fills in the translated
 * labels, tooltips and ordering choices of this report wizard page. The constructor loads the
 * XAML, then translates the texts, then builds the ordering list from the two translated names.
 * ApplyLocalization must therefore run before that list is built. The browse button reads and
 * writes ReportFilePath on the data context, but only when that context is a
 * MaintenanceReportWizardViewModel.
 */
using System.Collections.Generic;
using System.Windows;
using GalraDor.TaurusConfigurator.WPF.Services;
using GalraDor.TaurusConfigurator.WPF.Services.Report;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Status;
using Microsoft.Win32;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.ReportWizard
{
    /// <summary>
    /// Interaction logic for FileSelectorControl.xaml
    /// </summary>
    public partial class FileSelectorControl
    {
        #region Fields
        /// <summary>
        /// Translated display names for the two DevicesOrder entries. They stay null until
        /// ApplyLocalization runs.
        /// </summary>
        string radioAddress_Localized;
        string virtualAddress_Localized;
        #endregion Fields

        #region Constructors
        public FileSelectorControl() : base(false)
        {
            this.InitializeComponent();
            this.ApplyLocalization();
            // Built after ApplyLocalization so that the dictionary values hold translated text
            // rather than null. Each key is a DevicesOrder value and each value is its display
            // name.
            this.orderComboBox.ItemsSource = new Dictionary<DevicesOrder, string>()
            {
                { DevicesOrder.RadioAddress, this.radioAddress_Localized },
                { DevicesOrder.VirtualAddress, this.virtualAddress_Localized },
            };
        }
        #endregion Constructors

        #region Event handlers
        void Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is MaintenanceReportWizardViewModel maintenanceReportViewModel)
            {
                // The dialog opens on the folder and file name of the current path. For example,
                // reports\site.pdf opens in the folder reports with site.pdf already filled in.
                string currentFolderPath = System.IO.Path.GetDirectoryName(maintenanceReportViewModel.ReportFilePath);
                string currentFileName = System.IO.Path.GetFileName(maintenanceReportViewModel.ReportFilePath);
                SaveFileDialog saveFileDialog = DialogHelper.CreateSavePDFDialog(currentFolderPath, currentFileName);

                Window currentWindow = DialogHelper.TryGetActiveWindow();
                // ShowDialog returns a nullable bool, so comparing with true treats both false and
                // null as no choice, and ReportFilePath is left unchanged.
                if (saveFileDialog.ShowDialog(currentWindow) == true)
                {
                    maintenanceReportViewModel.ReportFilePath = saveFileDialog.FileName;
                }
            }
        }
        #endregion Event handlers

        #region UserControl
        protected override void ApplyLocalization()
        {
            this.filePathLabel.Content = GettextHelper.Catalog.GetString("File path:");
            this.selectFilePathButton.ToolTip = GettextHelper.Catalog.GetString("Select file path");
            this.authorLabel.Content = GettextHelper.Catalog.GetString("Author:");
            this.orderByLabel.Content = GettextHelper.Catalog.GetString("Order by:");
            this.radioAddress_Localized = GettextHelper.Catalog.GetString("Radio address");
            this.virtualAddress_Localized = GettextHelper.Catalog.GetString("Virtual/Loop address");
            this.includeLabel.Content = GettextHelper.Catalog.GetString("Include:");
            this.eventLogsCheckBox.Content = GettextHelper.Catalog.GetString("Events log");
            this.networkPathsCheckBox.Content = GettextHelper.Catalog.GetString("Network paths");
            this.networkSetupDataCheckBox.Content = GettextHelper.Catalog.GetString("Network setup data");
        }
        #endregion UserControl
    }
}
