using System.ComponentModel;
using System.Diagnostics;
using System.IO;

using Autofac;

using Syncfusion.Windows.Tools.Controls;

using GalraDor.TaurusConfigurator.WPF.View.Status.DeviceValues;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Status;
using GalraDor.TaurusConfigurator.WPF.Services.Report;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.View.Status
{
    /// <summary>
    /// Logique d'interaction pour MaintenanceReportWizard.xaml
    /// </summary>
    public partial class MaintenanceReportWizard : AdaptableWizard
    {
        #region Fields
        /// <summary>
        /// These stay null when the parameterless constructor is used.
        /// </summary>
        private readonly ILifetimeScope _iocScope;
        private readonly StatusViewModel _statusVM;
        private readonly MaintenanceReportWizardViewModel _reportVM;

        /// <summary>
        /// Indique si une opération asynchrone est en cours.
        /// </summary>
        private bool _isBusy;
        #endregion

        public MaintenanceReportWizard() : base()
        {
            this.InitializeComponent();
            this.ApplyLocalization();
        }

        public MaintenanceReportWizard(ILifetimeScope iocScope) : this()
        {
            Debug.Assert(iocScope != null);

            // Owned by the main window from the same scope, so it stays above it.
            var mainWindow = iocScope.Resolve<MainWindow>();
            this.Owner = mainWindow;

            this._iocScope = iocScope;
            this._statusVM = iocScope.Resolve<StatusViewModel>();
            // The wizard pages bind to this view model, which wraps the shared status view model.
            this._reportVM = new MaintenanceReportWizardViewModel(this._statusVM);
            this._isBusy = false;
            this.DataContext = this._reportVM;
        }

        /// <summary>
        /// Fonction appelée lorsque l'utilisateur change de page dans le wizard,
        /// exécute du code asynchrone pour la génération d'un rapport de maintenance
        /// si l'utilisateur passe sur la page de génération.
        /// </summary>
        private async void wizard_SelectedPageChanging(object sender, WizardPageSelectionChangeEventArgs e)
        {
            // Passage à la page de génération
            if (e.NewPage == this.generationPage)
            {
                // Set before the await so Wizard_Closing refuses to close while generation runs.
                this._isBusy = true;
                this.generationBusyIndicator.IsBusy = true;
                // The message and the busy indicator share one grid cell, so the message is hidden
                // while the indicator shows.
                this.generationMessage.Visibility = System.Windows.Visibility.Collapsed;
                this.generationMessage.Text = Catalog.GetString("Report generation completed.");

                // N'autorise l'utilisateur qu'à terminer et non à aller en page précédente
                this.generationPage.FinishVisible = false;


                try
                {
                    // Génération du rapport de maintenance
                    var reportBuilder = new MaintenanceReportBuilder(this._reportVM);
                    await reportBuilder.GenerateReportAsync();
                }
                catch (System.Exception ex)
                {
                    // Replaces the completion text set in ApplyLocalization, so the same TextBlock
                    // reports either outcome.
                    this.generationMessage.Text = Catalog.GetString("Error: ") + ex.Message;
                }

                // Reached after success or after an exception. It re-enables closing, Finish and
                // the message.
                this._isBusy = false;
                this.generationBusyIndicator.IsBusy = false;
                this.generationMessage.Visibility = System.Windows.Visibility.Visible;
                this.generationPage.FinishVisible = true;
            }
        }

        /// <summary>
        /// Cancels any close attempt while _isBusy is true, so the window stays open until
        /// generation ends.
        /// </summary>
        private void Wizard_Closing(object sender, CancelEventArgs e)
        {
            if (this._isBusy)
            {
                e.Cancel = true;
            }
        }

        #region Localization
        /// <summary>
        /// Applique la localisation.
        /// </summary>
        protected override void ApplyLocalization()
        {
            this.Title = Catalog.GetString("Generate report");

            this.selectFilePage.Title = Catalog.GetString("Select report file");

            this.additionalPhotosPage.Title = Catalog.GetString("Additional photos (optional)");
            this.additionalPhotosPage.Description = Catalog.GetString("These photos will be appended to the report.");

            this.additionalNotesPage.Title = Catalog.GetString("Additional notes (optional)");
            this.additionalNotesPage.Description = Catalog.GetString("These notes will be appended to the report");

            this.generationPage.Title = Catalog.GetString("Report generation");
            this.generationBusyIndicator.Header = Catalog.GetString("Generating report...");
            // Default text for generationMessage. It is shown after generation unless an
            // exception replaces it.
            this.generationMessage.Text = Catalog.GetString("Report generation completed.");

            this.wizard.BackText = Catalog.GetString("Back");
            this.wizard.NextText = Catalog.GetString("Next");
            this.wizard.FinishText = Catalog.GetString("Finish");
            this.wizard.HelpText = Catalog.GetString("Help");
            this.wizard.CancelText = Catalog.GetString("Cancel");
        }
        #endregion
    }
}
