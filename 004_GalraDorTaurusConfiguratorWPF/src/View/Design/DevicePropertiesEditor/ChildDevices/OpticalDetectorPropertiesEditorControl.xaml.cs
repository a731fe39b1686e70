/*
 * Code-behind for an editor panel showing an optical detector's properties, labelled from the
 * translation catalog at construction and sized to the rows it shows. When the data context
 * becomes a child-device editor view model with a current device, the zone-number row is collapsed
 * and the LED row is collapsed under an Evmeria coordinator. The sensitivity field also switches
 * between a combo box and a text box saying the control panel controls it. The text box is used
 * when the coordinator has control-panel sensitivity control enabled. Collapsed rows are
 * subtracted from a fixed starting height to set the control's Height.
 */
using GalraDor.TaurusConfigurator.Shared.View;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;
using System;
using System.Windows;
using System.Windows.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.DevicePropertiesEditor.ChildDevices {
    /// <summary>
    /// Interaction logic for OpticalDetectorPropertiesEditorControl.xaml
    /// </summary>
    public partial class OpticalDetectorPropertiesEditorControl : AdaptableUserControl {
        #region Constants

        /// <summary>
        /// Height of the panel with every row shown; the row constants below are subtracted from it
        /// once for each row that gets collapsed.
        /// </summary>
        private const int DEFAULT_HEIGHT = 294;
        private const int DEFAULT_ROW_HEIGHT = 24;
        private const int DEFAULT_CHECKBOX_HEIGHT = 20;
        private const int DEFAULT_LED_ROW_HEIGHT = 38;

        #endregion Constants

        #region Attributes

        private readonly DesignViewModel _designVM;

        #endregion Attributes

        #region Constructor

        public OpticalDetectorPropertiesEditorControl() : base(false) {
            InitializeComponent();
            // Runs after InitializeComponent because it writes to the named elements that call
            // creates.
            ApplyLocalization();

            // The cast expects a resource keyed "Locator" that is a ViewModelLocator; FindResource
            // throws if no such key can be found.
            ViewModelLocator locator = (ViewModelLocator)FindResource("Locator");
            _designVM = locator.Design;
        }

        #endregion Constructor

        #region Delegate Methods

        /// <summary>
        /// Worked height: 294 with no device, 294 - 24 = 270 with one, and 270 - 38 = 232 under an
        /// Evmeria coordinator.
        /// </summary>
        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
            // Starting from the full height on every change keeps reductions from an earlier data
            // context from piling up.
            int height = DEFAULT_HEIGHT;
            // Any other new value, null included, leaves the row heights and sensitivity
            // visibilities as last set but still resets Height to the full value.
            if (e.NewValue is ChildDevicePropertiesEditorViewModel viewModel && viewModel.CurrentDevice is not null) {
                fcpZoneNumberRow.Height = new GridLength(0);
                height -= DEFAULT_ROW_HEIGHT;
                // The null check comes first, so a detector with no coordinator keeps its LED row.
                if (viewModel.Coordinator is not null && DeviceIdentifierHelper.IsCoordinator_Evmeria(viewModel.Coordinator.Identifier)) {
                    ledRow.Height = new GridLength(0);
                    height -= DEFAULT_LED_ROW_HEIGHT;
                } else {
                    // Set back to Auto explicitly because a previous device may have collapsed the
                    // row.
                    ledRow.Height = GridLength.Auto;
                }

                // This branch only swaps visibility and does not change the computed height.
                if (DeviceViewModelHelper.HasControlPanelSensitivityControlEnabled(viewModel.Coordinator)) {
                    // After either branch exactly one of the two is visible, and Collapsed makes
                    // the hidden one take no layout space.
                    sensitivityComboBox.Visibility = Visibility.Collapsed;
                    sensitivityTextBox.Visibility = Visibility.Visible;
                } else {
                    sensitivityComboBox.Visibility = Visibility.Visible;
                    sensitivityTextBox.Visibility = Visibility.Collapsed;
                }
            }
            Height = height;
        }

        #endregion Delegate Methods

        #region Overriden Methods

        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode) {
        }

        protected override void ApplyLocalization() {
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
            optTextBlock.Text = Catalog.GetString("Optical sensitivity:");
            // The text box gets this fixed message, which is what the user sees whenever the
            // branch above shows it in place of the combo box.
            sensitivityTextBox.Text = Catalog.GetString("Controlled by control panel");
        }

        #endregion Overriden Methods

    }
}
