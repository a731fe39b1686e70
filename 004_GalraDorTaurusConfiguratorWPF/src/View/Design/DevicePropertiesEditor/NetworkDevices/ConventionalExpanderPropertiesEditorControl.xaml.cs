using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;

using System.Windows;
using GalraDor.TaurusConfigurator.Shared.View;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.DevicePropertiesEditor.NetworkDevices {
    /// <summary>
    /// Interaction logic for ConventionalExpanderPropertiesEditorControl.xaml
    /// </summary>
    public partial class ConventionalExpanderPropertiesEditorControl : AdaptableUserControl {
        #region constants
        /// <summary>
        /// Starting height before rows are hidden. Each handled change recomputes from this value,
        /// so repeated changes never shrink the control twice.
        /// </summary>
        const int DEFAULT_HEIGHT = 482;
        /// <summary>
        /// Must equal the Height of each row in the XAML grid, because this amount is subtracted
        /// for every row collapsed to zero.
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
        /// of a given conventional expander
        /// </summary>
        public ConventionalExpanderPropertiesEditorControl() : base(false) {
            // InitializeComponent must run first, because it creates the named text blocks that
            // ApplyLocalization writes to.
            this.InitializeComponent();
            this.ApplyLocalization();

            // FindResource throws if no Locator resource is reachable from this control or the
            // application, so construction fails instead of leaving the view model unset.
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
            // A context of another type, or one with no current device, leaves the height as it
            // was.
            if ( e.NewValue is NetworkDevicePropertiesEditorViewModel networkDevicePropertiesEditorViewModel
                && networkDevicePropertiesEditorViewModel.CurrentDevice != null) {
                double controlHeight = DEFAULT_HEIGHT;

                //Hide FCP
                FCPNumberRow.Height = new GridLength(0);
                FCPZoneNumberRow.Height = new GridLength(0);
                // The multiplier must match the number of rows collapsed above: 482 - 2 * 24 =
                // 434.
                controlHeight -= 2 * DEFAULT_ROW_HEIGHT;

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
            // Each key is the exact English text. Gettext returns the key unchanged when no
            // translation exists, and editing a key detaches it from existing catalog entries.
            this.deviceTextBlock.Text = GettextHelper.Catalog.GetString("Device:");
            this.noteTextBlock.Text = GettextHelper.Catalog.GetString("Note:");
            this.radioAddrTextBlock.Text = GettextHelper.Catalog.GetString("Radio address:");
            this.uniqueIDTextBlock.Text = GettextHelper.Catalog.GetString("Unique ID");
            this.fcpNumberLabel.Text = GettextHelper.Catalog.GetString("FCP number:");
            this.fcpZoneNumberLabel.Text = GettextHelper.Catalog.GetString("FCP zone number:");
            this.firmwareTB.Text = GettextHelper.Catalog.GetString("Firmware version:");
            this.productionTB.Text = GettextHelper.Catalog.GetString("Production lot:");
            this.fieldTB.Text = GettextHelper.Catalog.GetString("Field channels:");
            this.currentNetChannelTB.Text = GettextHelper.Catalog.GetString("Current network channels:");
            this.currentFieldChannelTB.Text = GettextHelper.Catalog.GetString("Current field channels:");
            this.tamperTB.Text = GettextHelper.Catalog.GetString("Tamper:");
            this.enableSupervisionCB.Content = GettextHelper.Catalog.GetString("Enable supervision");
            this.powerSupplyTB.Text = GettextHelper.Catalog.GetString("EN54-4 Power Supply Unit:");
            this.tonesTB.Text = GettextHelper.Catalog.GetString("Tones synch. period (s):");
            this.defaultToneLabel.Text = GettextHelper.Catalog.GetString("Default tone:");
        }
        #endregion
    }
}
