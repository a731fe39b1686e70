using System;
using System.Windows;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.WPF.View.Design.ReplaceDeviceWizardControls;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design.ReplaceDeviceWizard;
using Syncfusion.Windows.Tools.Controls;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
    /// <summary>
    /// Replaces a device of the design with a new one: identifier (when there is a choice), new
    /// unique ID, confirmation. A coordinator or child device is replaced on Finish; an expander is
    /// replaced on Next, and the result is shown on the last page.
    /// </summary>
    public partial class ReplaceDeviceWizard : AdaptableWizard
    {
        private const string CONFIRMATION_PAGE_NAME = "confirmationPage";

        private WizardPage _confirmationPage;

        public ReplaceDeviceViewModel ViewModel
        {
            get { return DataContext as ReplaceDeviceViewModel; }
        }

        public ReplaceDeviceWizard()
        {
            InitializeComponent();
            ApplyLocalization();
        }

        /// <summary>
        /// The pages depend on the device, which is known only once the DataContext is set.
        /// </summary>
        private void Wizard_Loaded(object sender, RoutedEventArgs e)
        {
            if (!ViewModel.HasReplaceableIdentifier)
            {
                wizard.Items.Remove(identifierPage);
            }

            if (ViewModel is ReplaceRedundantNetworkDeviceViewModel)
                uniqueIDPage.Content = new ReplaceRedundantUniqueIDControl();
            else
                uniqueIDPage.Content = new ReplaceUniqueIDControl();

            MessageID messageID = _GetConfirmationMessageID();
            _confirmationPage = WizardPageHelper.CreateQuestionPage(CONFIRMATION_PAGE_NAME, messageID, Catalog.GetString("Replace device"));
            wizard.Items.Insert(wizard.Items.IndexOf(operationPage), _confirmationPage);

            // Only the expander texts ask for Next; the others end on the confirmation page.
            if (ViewModel is ReplaceExpanderViewModel)
            {
                _confirmationPage.FinishVisible = false;
            }
            else
            {
                wizard.Items.Remove(operationPage);
                _confirmationPage.NextEnabled = false;
                _confirmationPage.FinishVisible = true;
            }
        }

        private MessageID _GetConfirmationMessageID()
        {
            DeviceIdentifier identifier = ViewModel.Device.Identifier;
            if (ViewModel is ReplaceChildDeviceViewModel)
                return MessageID.ChildDeviceConfirmation;
            if (ViewModel is ReplaceExpanderViewModel)
                return DeviceIdentifierHelper.IsNetworkDevice_Mark2(identifier) ? MessageID.ExpanderConfirmation_Mark2Warning : MessageID.ExpanderConfirmation;
            return MessageID.CoordinatorConfirmation;
        }

        /// <summary>
        /// The new unique ID must be valid and unused before the wizard moves on; the expander is
        /// replaced when the last page is reached.
        /// </summary>
        private void wizard_SelectedPageChanging(object sender, WizardPageSelectionChangeEventArgs e)
        {
            if (e.NewPage == _confirmationPage && ViewModel.Validate())
            {
                e.Cancel = true;
            }
            else if (e.NewPage == operationPage)
            {
                operationMessage.Text = _ReplaceDevice();
                operationPage.FinishVisible = true;
            }
        }

        private void wizard_Finish(object sender, RoutedEventArgs e)
        {
            if (wizard.SelectedWizardPage == _confirmationPage)
            {
                _ReplaceDevice();
            }
        }

        private string _ReplaceDevice()
        {
            if (!ViewModel.ReplaceDevice.CanExecute(null))
            {
                return Catalog.GetString("The device has not been replaced");
            }

            try
            {
                ViewModel.ReplaceDevice.Execute(null);
                return Catalog.GetString("Operation completed");
            }
            catch (Exception exception)
            {
                // The expander keeps its previous identity when the replacement fails.
                if (ViewModel is ReplaceExpanderViewModel expanderVM)
                {
                    expanderVM.RestoreIdentifier();
                    expanderVM.RestoreCoordinator();
                }

                return exception.Message;
            }
        }

        protected override void ApplyLocalization()
        {
            Title = Catalog.GetString("Replace device");
            identifierPage.Title = Catalog.GetString("Select the new device");
            uniqueIDPage.Title = Catalog.GetString("Insert the new UniqueID");
            operationPage.Title = Catalog.GetString("Replace device");

            wizard.BackText = Catalog.GetString("Back");
            wizard.NextText = Catalog.GetString("Next");
            wizard.FinishText = Catalog.GetString("Finish");
            wizard.HelpText = Catalog.GetString("Help");
            wizard.CancelText = Catalog.GetString("Cancel");
        }
    }
}
