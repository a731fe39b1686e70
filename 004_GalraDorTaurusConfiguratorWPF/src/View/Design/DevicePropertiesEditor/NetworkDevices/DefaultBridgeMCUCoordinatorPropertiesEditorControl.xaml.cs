using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;

using System.Windows;
using GalraDor.TaurusConfigurator.Shared.View;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.DevicePropertiesEditor.NetworkDevices {
    /// <summary>
    /// Interaction logic for DefaultBridgeMCUCoordinatorPropertiesEditorControl.xaml
    /// </summary>
    public partial class DefaultBridgeMCUCoordinatorPropertiesEditorControl : AdaptableUserControl {
        #region constants
        /// <summary>
        /// Starting height before rows are hidden. The handler always recomputes from this value,
        /// so several data context changes give the same result as one.
        /// </summary>
        const int DEFAULT_HEIGHT = 400;
        /// <summary>
        /// Must equal the Height given to each row in the XAML grid, because this amount is
        /// subtracted once per collapsed row.
        /// </summary>
        const int DEFAULT_ROW_HEIGHT = 24;
        #endregion

        #region variables
        /// <summary>
        /// The design view model
        /// </summary>
        private readonly DesignViewModel _designVM;
        #endregion

        #region object life cycle
        /// <summary>
        /// Creates a control to view and edit the properties
        /// of a given bridge coordinator
        /// </summary>
        public DefaultBridgeMCUCoordinatorPropertiesEditorControl() : base(false) {
            // InitializeComponent creates the named elements, so it must come before
            // ApplyLocalization touches them.
            this.InitializeComponent();
            this.ApplyLocalization();

            // FindResource throws when the Locator key cannot be found up the element tree or in
            // application resources.
            ViewModelLocator viewModelLocator = (ViewModelLocator)this.FindResource("Locator");
            this._designVM = viewModelLocator.Design;
        }
        #endregion

        #region event handlers
        /// <summary>
        /// Changes the height of the control in order to
        /// fit within its window, in case not all items are displayed.
        /// This is done once at the beginning, so later changes on the
        /// internal layout don't affect the height of the control
        /// </summary>
        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
            // Only a network device view model with a current device resizes the control. Anything
            // else, including null, keeps the previous height.
            if ( e.NewValue is NetworkDevicePropertiesEditorViewModel networkDevicePropertiesEditorViewModel
                && networkDevicePropertiesEditorViewModel.CurrentDevice != null) {
                double controlHeight = DEFAULT_HEIGHT;

                //Hide FCP
                FCPNumberRow.Height = new GridLength(0);
                FCPLoopNumberRow.Height = new GridLength(0);
                FCPZoneNumberRow.Height = new GridLength(0);
                // Three rows are zeroed above, so the multiplier is 3: 400 - 3 * 24 = 328.
                controlHeight -= 3 * DEFAULT_ROW_HEIGHT;
                
                this.Height = controlHeight;
            }
        }
        #endregion

        #region protected methods
        /// <summary>
        /// Nothing to adapt to the interaction mode
        /// </summary>
        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode) {
        }

        /// <summary>
        /// Translate headers and labels to the UI language
        /// </summary>
        protected override void ApplyLocalization() {
            this.deviceTextBlock.Text = GettextHelper.Catalog.GetString("Device:");
            this.noteTextBlock.Text = GettextHelper.Catalog.GetString("Note:");
            this.radioAddrTextBlock.Text = GettextHelper.Catalog.GetString("Radio address:");
            this.uniqueIDTextBlock.Text = GettextHelper.Catalog.GetString("Unique ID");
            // The FCP labels are still translated, though their rows are collapsed to zero height
            // once a device is shown.
            this.fcpNumberLabel.Text = GettextHelper.Catalog.GetString("FCP number:");
            this.fcpLoopNumberLabel.Text = GettextHelper.Catalog.GetString("FCP loop number:");
            this.fcpZoneNumberLabel.Text = GettextHelper.Catalog.GetString("FCP zone number:");
            this.firmwareTB.Text = GettextHelper.Catalog.GetString("Firmware version:");
            this.productionTB.Text = GettextHelper.Catalog.GetString("Production lot:");
            this.fieldTB.Text = GettextHelper.Catalog.GetString("Field channels:");
            this.currentNetChannelTB.Text = GettextHelper.Catalog.GetString("Current network channels:");
            this.currentFieldChannelTB.Text = GettextHelper.Catalog.GetString("Current field channels:");
            this.tamperTB.Text = GettextHelper.Catalog.GetString("Tamper:");
            this.enableSupervisionCB.Content = GettextHelper.Catalog.GetString("Enable supervision");
            this.tonesTB.Text = GettextHelper.Catalog.GetString("Tones synch. period (s):");
        }
        #endregion
    }
}
