/*
 * Sizes, localizes and handles the Category B option of the door holder editor. A data context
 * change starts the height at 294. For a ChildDevicePropertiesEditorViewModel with a current
 * device, it collapses the FCP zone number row, and sets the LED row either collapsed (Evmeria
 * coordinator) or full, subtracting each collapsed row. With no such view model or device, only
 * the height is reset, and both row heights stay as the previous change left them. Checking the
 * Cat B box shows a compatibility warning; unchecking it shows nothing.
 */
using System.Windows;
using System.Windows.Controls;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using GalraDor.TaurusConfigurator.WPF.Services;
using GalraDor.TaurusConfigurator.WPF.View.Design.Controls;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.DevicePropertiesEditor.ChildDevices
{
    /// <summary>
    /// Editor for the Door holder.
    /// </summary>
    public partial class DoorHolderPropertiesEditorControl : AdaptableUserControl
    {
        /// <summary>
        /// Full height with every row shown, including the Cat B row.
        /// </summary>
        private const int DEFAULT_HEIGHT = 294;
        private const int DEFAULT_ROW_HEIGHT = 24;
        private const int DEFAULT_CHECKBOX_HEIGHT = 20;
        private const int DEFAULT_LED_ROW_HEIGHT = 38;

        private readonly DesignViewModel _designVM;

        /// <summary>
        /// Initializes a new instance of the <see cref="DoorHolderPropertiesEditorControl"/> class.
        /// </summary>
        public DoorHolderPropertiesEditorControl() : base(false)
        {
            InitializeComponent();

            ApplyLocalization();

            var locator = (ViewModelLocator)FindResource("Locator");
            // The design view model comes from the shared "Locator" resource; the cast expects a
            // ViewModelLocator.
            _designVM = locator.Design;
        }

        #region Events

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Rows are not reset here, unlike the height.
            int newHeight = DEFAULT_HEIGHT;
            if (e.NewValue is ChildDevicePropertiesEditorViewModel viewModel && viewModel.CurrentDevice != null)
            {
                // Any current device hides the zone number row.
                fcpZoneNumberRow.Height = new GridLength(0);
                newHeight -= DEFAULT_ROW_HEIGHT;

                // Without a coordinator the LED row stays. Example: an Evmeria coordinator gives
                // 294 - 24 - 38 = 232, any other gives 294 - 24 = 270.
                if (viewModel.Coordinator != null && DeviceIdentifierHelper.IsCoordinator_Evmeria(viewModel.Coordinator.Identifier))
                {
                    ledRow.Height = new GridLength(0);
                    newHeight -= DEFAULT_LED_ROW_HEIGHT;
                }
                else
                {
                    // Restores the LED row, so moving from an Evmeria-coordinated device to
                    // another shows it again.
                    ledRow.Height = new GridLength(DEFAULT_LED_ROW_HEIGHT);
                }
            }

            Height = newHeight;
        }

        /// <summary>
        /// Handles the Cat B CheckBox click and warns about panel compatibility when it gets enabled.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void CatBCheckBox_Click(object sender, RoutedEventArgs e)
        {
            // The CheckBox toggles before Click is raised, so this reads the new state;
            // GetValueOrDefault treats a null IsChecked as unchecked.
            if (catBCheckBox.IsChecked.GetValueOrDefault())
            {
                string message = Catalog.GetString("Check panel compatibility with Category B function");
                // Nothing here unchecks the box, so it stays enabled after the warning.
                DialogHelper.ShowWarning(message, string.Empty);
            }
        }

        #endregion Events

        #region Methods

        /// <summary>
        /// Adapts User Interface to current InteractionMode
        /// </summary>
        /// <param name="interactionMode">The interaction mode.</param>
        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
        }

        /// <summary>
        /// Applies the localization.
        /// </summary>
        protected override void ApplyLocalization()
        {
            deviceTextBlock.Text = Catalog.GetString("Device:");
            noteTextBlock.Text = Catalog.GetString("Note:");
            radioAddrTextBlock.Text = Catalog.GetString("Radio address:");
            uniqueIDTextBlock.Text = Catalog.GetString("Unique ID");
            fcpZoneNumberLabel.Text = Catalog.GetString("FCP zone number:");

            fwVersionLabel.Text = Catalog.GetString("Firmware version:");
            productionLotLabel.Text = Catalog.GetString("Production lot:");
            ledLabel.Text = Catalog.GetString("LED:");

            faultLabel.Content = Catalog.GetString("Fault");
            communicationLabel.Content = Catalog.GetString("Communication");

            // Labels for the Cat B row, which only this editor has.
            catBTextBlock.Text = Catalog.GetString("BS7273 Cat B:");
            catBCheckBox.Content = Catalog.GetString("Enabled");
        }

        #endregion Methods
    }
}
