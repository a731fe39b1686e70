/*
 * Runs an import wizard that reads a site file through a DatabaseImporter resolved from an Autofac
 * scope. On entering the summary page, it awaits a summary read and enables Next only on success;
 * on failure, it shows the error in red and offers Finish instead. On entering the operation page,
 * it awaits the import and then shows the result message and Finish. An _isBusy flag covers each
 * await, and the Closing handler refuses to close the window while it is set.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Linq;
using Autofac;
using System.Windows;
using GalraDor.TaurusConfigurator.Shared.View;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Sites;
using Syncfusion.Windows.Tools.Controls;
using GalraDor.TaurusConfigurator.Data.ViewModels.ImportExport;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using System.Diagnostics;

#nullable enable

namespace GalraDor.TaurusConfigurator.WPF.View.Sites
{
    /// <summary>
    /// Interaction logic for ImportSiteWizard.xaml
    /// </summary>
    public partial class ImportSiteWizard : AdaptableWizard
    {
        /// <summary>
        /// Assigned only by the constructor that takes a scope.
        /// </summary>
        private readonly DatabaseImporter _databaseImporter;
        /// <summary>
        /// Set across each awaited summary read or import, and checked by Wizard_Closing.
        /// </summary>
        private bool            _isBusy;


        /// <summary>
        /// Returns null when DataContext holds any other type. The setter is private, so only the
        /// scope constructor assigns it.
        /// </summary>
        public ImportSiteWizardViewModel ViewModel 
        { 
            get => DataContext as ImportSiteWizardViewModel; 
            private set => DataContext = value; 
        }

        public ImportSiteWizard()
        {
            InitializeComponent();
            ApplyLocalization();
        }
        
        /// <summary>
        /// Chains to the parameterless constructor, so components and localized texts exist before
        /// the importer and view model are set.
        /// </summary>
        public ImportSiteWizard(ILifetimeScope iocScope) : this()
        {
            Debug.Assert(iocScope is not null);
            
            _databaseImporter   = iocScope.Resolve<DatabaseImporter>();
            _isBusy             = false;
            
            var pDataContext    = iocScope.Resolve<Data.ViewModels.DataContextViewModel>();
            ViewModel           = new ImportSiteWizardViewModel(pDataContext);
        }

        /// <summary>
        /// Because this handler is async void, the wizard does not wait for it. Everything before
        /// the first await runs before the page switch completes, and the rest updates the page
        /// after the await finishes.
        /// </summary>
        private async void wizard_SelectedPageChanging(object sender, WizardPageSelectionChangeEventArgs e)
        {
            var currentApp              = Application.Current as App;
            // The frequency band comes from the running App on every page change, and OEMVariant
            // is always set to Default before any read or import.
            _databaseImporter.FrequencyBand    = currentApp.FrequencyBand;
            _databaseImporter.OEMVariant       = OEMVariant.Default; 

            if (e.NewPage == siteSummaryPage)
            {   // going to site summary page
                _isBusy                               = true;
                
                summaryBusyIndicator.IsBusy           = true;
                // Reset to black each time, because an earlier failure on this page leaves the
                // text Firebrick.
                summaryTextBox.Foreground             = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                summaryTextBox.Visibility             = Visibility.Hidden;

                // Next and Finish are blocked while the summary is read, so the user cannot leave
                // the page before a result exists.
                siteSummaryPage.NextEnabled           = false;
                siteSummaryPage.FinishVisible         = false;
                siteSummaryPage.FinishEnabled         = false;

                try
                {
                    summaryTextBox.Text               = await _databaseImporter.ReadSummary(ViewModel.FilePath);
                    
                    siteSummaryPage.NextEnabled       = true;
                }
                catch (Exception exc)
                {
                    summaryTextBox.Text               = exc.Message;
                    summaryTextBox.Foreground         = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Firebrick);

                    // After a failed read, Next stays disabled, so Finish is the only way out of
                    // the wizard.
                    siteSummaryPage.NextEnabled       = false;
                    siteSummaryPage.FinishVisible     = true;
                    siteSummaryPage.FinishEnabled     = true;
                }

                // Reached after both the success path and the failure path, because the catch
                // swallows the exception.
                _isBusy                              = false;
                
                summaryBusyIndicator.IsBusy          = false;
                summaryTextBox.Visibility            = Visibility.Visible;
            }
            else if (e.NewPage == operationPage)
            {   // going to operation page
                // import operation
                _isBusy                                 = true;
                
                operationBusyIndicator.IsBusy           = true;
                operationMessage.Foreground             = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                operationMessage.Text                   = GettextHelper.Catalog.GetString($"Site file import completed.");
                operationMessage.Visibility             = Visibility.Hidden;

                // Finish is hidden until the import has settled, whether it succeeded or failed.
                operationPage.FinishVisible             = false;

                try
                {   // import
                    // On success the message keeps the "completed" text set above.
                    // Only a failure replaces it, with the exception text in red.
                    await _databaseImporter.Execute(ViewModel.FilePath);
                }
                catch (Exception exc)
                {
                    operationMessage.Text               = exc.Message;
                    operationMessage.Foreground         = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Firebrick);
                }

                _isBusy                                 = false;
                
                operationBusyIndicator.IsBusy           = false;
                operationMessage.Visibility             = Visibility.Visible;

                operationPage.FinishVisible             = true;
            }
        }

        /// <summary>
        /// While a read or import is pending, closing is cancelled. Otherwise the close proceeds
        /// unchanged.
        /// </summary>
        private void Wizard_Closing(object sender, CancelEventArgs e)
        {
            if (_isBusy)
            {
                e.Cancel = true;
                return;
            }
        }

        protected override void ApplyLocalization()
        {
            // wizard related strings
            Title                               = GettextHelper.Catalog.GetString($"Import site");

            selectFilePage.Title                = GettextHelper.Catalog.GetString($"Selected exported file");
            siteSummaryPage.Title               = GettextHelper.Catalog.GetString($"Site summary");
            summaryBusyIndicator.Header         = GettextHelper.Catalog.GetString($"Reading site summary from file...");
            
            operationPage.Title                 = GettextHelper.Catalog.GetString($"Import site file");
            operationBusyIndicator.Header       = GettextHelper.Catalog.GetString($"Importing site from file...");
            // Also set here so the message has localized text before the first import; each import
            // run sets it again on entering the operation page.
            operationMessage.Text               = GettextHelper.Catalog.GetString($"Site file import completed.");      
            
            wizard.BackText                     = GettextHelper.Catalog.GetString($"Back");
            wizard.NextText                     = GettextHelper.Catalog.GetString($"Next");
            wizard.FinishText                   = GettextHelper.Catalog.GetString($"Finish");
            wizard.HelpText                     = GettextHelper.Catalog.GetString($"Help");
            wizard.CancelText                   = GettextHelper.Catalog.GetString($"Cancel");
        }
    }
}
