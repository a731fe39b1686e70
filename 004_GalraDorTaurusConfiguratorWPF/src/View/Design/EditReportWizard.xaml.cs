/*
 * Collects report options on its pages and generates the report when the user moves to the
 * generation page. The IoC constructor resolves the main window as owner and the shared
 * DesignViewModel, then wraps that view model in a new EditReportWizardViewModel and uses it as
 * the data context for all pages. Entering the generation page sets a busy flag, shows a busy
 * indicator, hides Finish and awaits EditReportBuilder.GenerateReportAsync. The closing handler
 * reads the same flag and refuses to close the window while generation is running.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Autofac;
using Syncfusion.Windows.Tools.Controls;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;
using GalraDor.TaurusConfigurator.WPF.Services.Report;
using System.IO;
using GalraDor.TaurusConfigurator.WPF;

namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
    /// <summary>
    /// Interaction logic for EditReportWizard.xaml
    /// </summary>
    public partial class EditReportWizard : AdaptableWizard
    {
        private readonly Autofac.ILifetimeScope _iocScope;
        private readonly DesignViewModel _designVM;
        private readonly EditReportWizardViewModel _reportVM;
        /// <summary>
        /// True from the moment the generation page is entered until generation ends, whether it
        /// succeeds or throws; Wizard_Closing reads it.
        /// </summary>
        private bool _isBusy;


        /// <summary>
        /// Constructor for the edit report wizard (don't want the empty constructor)
        /// </summary>
        public EditReportWizard() : base()
        {
            // Must run before ApplyLocalization, because that method writes to the named controls
            // InitializeComponent creates.
            this.InitializeComponent();

            this.ApplyLocalization();
        }

        /// <summary>
        /// Constructor for the edit report wizard
        /// </summary>
        public EditReportWizard(ILifetimeScope iocScope)
            : this()
        {
            // Checked only in debug builds.
            Debug.Assert(iocScope != null);

            // Setting Owner ties this window to the main window.
            var mainWindow = iocScope.Resolve<MainWindow>();
            this.Owner = mainWindow;

            _iocScope = iocScope;
            _designVM = iocScope.Resolve<DesignViewModel>();
            // A fresh view model is built for each wizard, so selections are not carried over from
            // a previous run.
            _reportVM = new EditReportWizardViewModel(_designVM);
            _isBusy = false;

            // Set last, after every field is assigned, so the XAML bindings resolve against the
            // finished view model.
            this.DataContext = _reportVM;
        }

        /// <summary>
        /// Because this handler is async void, it returns to the wizard at the first await, and the
        /// page change goes ahead while generation continues. Exceptions must be caught inside, as
        /// they are below. Going back and then returning to this page runs generation again.
        /// </summary>
        private async void wizard_SelectedPageChanging(object sender, WizardPageSelectionChangeEventArgs e)
        {
            if (e.NewPage == generationPage)
            {
                _isBusy = true;
                generationBusyIndicator.IsBusy = true;
                generationMessage.Visibility = Visibility.Collapsed;
                // Preset to the success text so that it is shown if no exception occurs; the catch
                // block overwrites it.
                generationMessage.Text = GettextHelper.Catalog.GetString("Report generation completed.");
                // Hiding Finish keeps the user from completing the wizard while the report is
                // still being built.
                generationPage.FinishVisible = false;

                try
                {
                    // The builder reads the systems, floors, file, photos and notes the user chose
                    // on the earlier pages from _reportVM.
                    var reportBuilder = new EditReportBuilder(_reportVM);
                    await reportBuilder.GenerateReportAsync();
                }
                catch (Exception exc)
                {
                    // Any exception is caught here; its message replaces the completion text
                    // set before the run.
                    generationMessage.Text = GettextHelper.Catalog.GetString("Error: ") + exc.Message;
                }

                // Reached after success or an exception, and restores Finish and the result
                // message.
                _isBusy = false;
                // The message is shown only here, so the user never sees the preset success text
                // while generation is still running.
                generationBusyIndicator.IsBusy = false;
                generationMessage.Visibility = Visibility.Visible;
                generationPage.FinishVisible = true;
            }
        }

        private void Wizard_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the event keeps the window open when the user tries to close it during
            // generation; once _isBusy is false again, closing works normally.
            if (_isBusy)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Applies the localization to the controls.
        /// </summary>
        protected override void ApplyLocalization()
        {
            this.Title = GettextHelper.Catalog.GetString("Generate Report");

            this.selectSystemsPage.Title = GettextHelper.Catalog.GetString("Select systems");
            this.selectSystemsPage.Description = GettextHelper.Catalog.GetString("Only selected systems will be exported. At least one system is required.");
            this.selectFloorsPage.Title = GettextHelper.Catalog.GetString("Select floors");
            this.selectFloorsPage.Description = GettextHelper.Catalog.GetString("Only selected floors will be exported. No floors are required.");
            this.selectFilePage.Title = GettextHelper.Catalog.GetString("Select report file");
            this.additionalPhotosPage.Title = GettextHelper.Catalog.GetString("Additional photos (optional)");
            this.additionalPhotosPage.Description = GettextHelper.Catalog.GetString("These photos will be appended to the report.");
            this.additionalNotesPage.Title = GettextHelper.Catalog.GetString("Additional notes (optional)");
            this.additionalNotesPage.Description = GettextHelper.Catalog.GetString("These notes will be appended to the report.");
            this.generationPage.Title = GettextHelper.Catalog.GetString("Report generation");
            this.generationBusyIndicator.Header = GettextHelper.Catalog.GetString("Generating report...");
            // Each generation run resets this text again.
            this.generationMessage.Text = GettextHelper.Catalog.GetString("Report generation completed.");

            // These are the texts of the wizard's navigation buttons.
            this.wizard.BackText = GettextHelper.Catalog.GetString("Back");
            this.wizard.NextText = GettextHelper.Catalog.GetString("Next");
            this.wizard.FinishText = GettextHelper.Catalog.GetString("Finish");
            this.wizard.HelpText = GettextHelper.Catalog.GetString("Help");
            this.wizard.CancelText = GettextHelper.Catalog.GetString("Cancel");
        }
    }
}
