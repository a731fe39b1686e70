/*
 * Code-behind for the FCP import wizard. It takes the importer from the Autofac scope, keeps a
 * FCPSettingsWizardViewModel as DataContext, and sets each page's next page in the Next handler.
 * From the file page it validates the chosen file, then either writes zones at once or routes to
 * the error list. From the error list it asks before writing.
 */
using Autofac;
using System.Diagnostics;
using System.Windows;
using System.Linq;
using GalraDor.TaurusConfigurator.Localization;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.WPF.ViewModel;

namespace GalraDor.TaurusConfigurator.WPF.Services.FCP
{
    public partial class FCPSettingsWizard
    {
        private readonly FCPSettingsImporter _settingsImporter;
        public FCPSettingsWizardViewModel ViewModel
        {
            get => DataContext as FCPSettingsWizardViewModel;
            private set => DataContext = value;
        }

        public FCPSettingsWizard()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The parameterless constructor leaves both _settingsImporter and the view model unset.
        /// This overload must be used for the Next handler to work.
        /// </summary>
        public FCPSettingsWizard(ILifetimeScope iocScope) : this()
        {
            Debug.Assert(iocScope != null);
            _settingsImporter = iocScope.Resolve<FCPSettingsImporter>();

            ViewModel = new FCPSettingsWizardViewModel();

            ApplyLocalization();
        }

        private void wizard_Next(object sender, RoutedEventArgs e)
        {
            // Setting NextPage picks the target page. operationPage shows operationMessage, and
            // validationItemPage lists the items.
            if(wizard.SelectedWizardPage == selectFCPFilePage)
            {
                bool importError = _settingsImporter.ValidateData(ViewModel.FilePath, out var validationItems);
                if (importError)
                {
                    selectFCPFilePage.NextPage = operationPage;
                    string message = GettextHelper.Catalog.GetString("Wrong file!");
                    operationMessage.Text = message;
                    DialogHelper.ShowError(message);
                    return;
                }

                if (validationItems == null)
                {
                    selectFCPFilePage.NextPage = operationPage;
                    string message = GettextHelper.Catalog.GetString("No device found!");
                    operationMessage.Text = message;
                    DialogHelper.ShowWarning(message);
                    return;
                }
                
                // Any error sends the user to the list page. Otherwise zones are written
                // immediately and the result page shows the completion text, replacing any
                // earlier error text.
                if(validationItems.Any(vi => !string.IsNullOrEmpty(vi.Result)))
                {
                    selectFCPFilePage.NextPage = validationItemPage;
                    ViewModel.ValidationItems = validationItems;
                    return;
                }
                else
                {
                    _settingsImporter.Execute(true);
                    operationMessage.Text = GettextHelper.Catalog.GetString("FCP settings file import completed.");
                    selectFCPFilePage.NextPage = operationPage;
                }
                
            }
            else if(wizard.SelectedWizardPage == validationItemPage)
            {
                // Execute skips systems whose coordinator failed and devices with no matching
                // address. Answering Yes therefore updates only error-free devices, while No
                // leaves the design unchanged.
                if (DialogHelper.AskQuestion(GettextHelper.Catalog.GetString("There are errors for some devices. Only devices without errors will be updated. Do you want to proceed?"), "", DialogButtons.YesNo, DialogImage.Question))
                {
                    _settingsImporter.Execute(true);
                    operationMessage.Text = GettextHelper.Catalog.GetString("FCP settings file import completed.");
                }
                else
                {
                    operationMessage.Text = GettextHelper.Catalog.GetString("FCP settings not imported.");
                }
            }
        }

        protected override void ApplyLocalization()
        {
            selectFCPFilePage.Title = GettextHelper.Catalog.GetString("Select a FCP settings file...");
            // Sets the completion text as the default message. The Next handler overwrites it in
            // the wrong-file, no-device and declined cases.
            operationMessage.Text = GettextHelper.Catalog.GetString("FCP settings file import completed.");
            validationItemPage.Title = GettextHelper.Catalog.GetString("Errors found");
        }
    }

}
