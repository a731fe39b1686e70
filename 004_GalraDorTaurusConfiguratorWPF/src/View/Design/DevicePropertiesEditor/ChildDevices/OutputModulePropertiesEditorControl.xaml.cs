/*
 * Edits an output module child device, with output and relay channel sections. Labels are
 * localized once in the constructor. Each data context change recomputes the control's height from
 * a fixed full height by collapsing grid rows: the FCP zone number row is always collapsed for a
 * device, and the LED row is also collapsed under an Evmeria coordinator. The design view model is
 * taken from the Locator resource at construction.
 */
using System.Windows;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices;
using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.DevicePropertiesEditor.ChildDevices
{
    public partial class OutputModulePropertiesEditorControl
    {
        /// <summary>
        /// Full height with every row shown. The row heights below are subtracted from it for each
        /// collapsed row.
        /// </summary>
        private const int DEFAULT_HEIGHT = 370;
        private const int DEFAULT_ROW_HEIGHT = 24;
        private const int DEFAULT_CHECKBOX_HEIGHT = 20;
        private const int DEFAULT_LED_ROW_HEIGHT = 38;

        private readonly DesignViewModel _designVM;

        public OutputModulePropertiesEditorControl()
            : base(false)
        {
            InitializeComponent();
            ApplyLocalization();

            // FindResource throws if no "Locator" resource is reachable from this control.
            ViewModelLocator locator = (ViewModelLocator) FindResource("Locator");
            _designVM = locator.Design;
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Starting from the full height on every change keeps earlier subtractions from adding
            // up. If there is no view model or no device, the height goes back to 370, and the row
            // heights are left as they were last set.
            int height = DEFAULT_HEIGHT;

            // Show/hide rows based on the device type
            if (e.NewValue is ChildDevicePropertiesEditorViewModel viewModel &&
                viewModel.CurrentDevice != null)
            {
                // The FCP zone number row is always hidden for a device here. With an Evmeria
                // coordinator the height is 370 - 24 - 38 = 308.
                fcpZoneNumberRow.Height = new GridLength(0);
                height -= DEFAULT_ROW_HEIGHT;

                // Hide LED row for Evmeria coordinators
                if (viewModel.Coordinator != null &&
                    viewModel.Coordinator.Identifier.IsCoordinator_Evmeria())
                {
                    // The LED row height comes off the total together with the FCP zone number row
                    // subtracted above.
                    ledRow.Height = new GridLength(0);
                    height -= DEFAULT_LED_ROW_HEIGHT;
                }
                else
                {
                    // Auto brings back an LED row collapsed for an earlier Evmeria device, and the
                    // height stays at 370 - 24 = 346.
                    ledRow.Height = GridLength.Auto;
                }
            }

            // Adjust height
            Height = height;
        }

        /// <summary>
        /// Interaction mode changes leave this control unchanged.
        /// </summary>
        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
        }

        protected override void ApplyLocalization()
        {
            // Labels
            deviceTextBlock.Text = Catalog.GetString("Device:");
            // Labels use Text or Content depending on whether the element is a text block or a
            // content control.
            noteTextBlock.Text = Catalog.GetString("Note:");
            radioAddrTextBlock.Text = Catalog.GetString("Radio address:");
            uniqueIDTextBlock.Text = Catalog.GetString("Unique ID");
            fcpZoneNumberLabel.Text = Catalog.GetString("FCP zone number:");
            fwVersionLabel.Text = Catalog.GetString("Firmware version:");
            productionLotLabel.Text = Catalog.GetString("Production lot:");
            ledLabel.Text = Catalog.GetString("LED:");
            faultLabel.Content = Catalog.GetString("Fault");
            communicationLabel.Content = Catalog.GetString("Communication");
            
            // Output
            var enableUotputString = Catalog.GetString("Enable channel");
            // Both strings are looked up once and reused for the relay checkboxes below, so the
            // output and relay sections show the same wording.
            var enableOutputSupervisionString = Catalog.GetString("Enable Supervision");
            outputChannelTB.Text = Catalog.GetString("Output Channel:");
            enableOutputCheckbox.Content = enableUotputString;
            enableOutputSupervisionCB.Content = enableOutputSupervisionString;
            voltageTB.Text = Catalog.GetString("Voltage:");
            
            // Relay 
            relayChannelTB.Text = Catalog.GetString("Relay channel:");
            // Relay checkboxes share the output section's strings.
            enableRelayCheckbox.Content = enableUotputString;
            enableSupervisionRelayCB.Content = enableOutputSupervisionString;
        }
    }
}
