/*
 * Edits the properties of one network device in the design view. When the DataContext changes, the
 * control detaches from the previous properties view model, hides the three FCP rows, shrinks its
 * own height, then listens to the new properties and calls RefreshUI. RefreshUI runs again
 * whenever IsRedundancyEnabled changes. It swaps editable and disabled controls for the other
 * unique ID and other virtual address, and writes OtherVirtualAddress, taking a free address from
 * the design view model that the constructor gets from the Locator resource.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Shared.View;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.DevicePropertiesEditor.NetworkDevices
{
    /// <summary>
    /// Interaction logic for VegaTranslatorMark2PropertiesEditorControl.xaml
    /// </summary>
    public partial class VegaTranslatorMark2PropertiesEditorControl : AdaptableUserControl
    {
        /// <summary>
        /// Full control height in device-independent pixels before any rows are hidden.
        /// </summary>
        private const int DEFAULT_HEIGHT = 520;

        /// <summary>
        /// Height of one hidden row; it is subtracted from DEFAULT_HEIGHT for each row collapsed.
        /// </summary>
        private const int DEFAULT_ROW_HEIGHT = 24;

        /// <summary>
        /// Shared design view model, used only to look up a free virtual address when redundancy is
        /// switched on.
        /// </summary>
        private readonly DesignViewModel _designVM;

        /// <summary>
        /// Initializes a new instance of the <see cref="VegaTranslatorMark2PropertiesEditorControl"/> class.
        /// </summary>
        public VegaTranslatorMark2PropertiesEditorControl() : base(false)
        {
            this.InitializeComponent();

            this.ApplyLocalization();

            // FindResource throws if no Locator resource can be found, so the control can only be
            // built where that resource is in scope.
            ViewModelLocator locator = (ViewModelLocator)this.FindResource("Locator");

            this._designVM = locator.Design;
        }

        /// <summary>
        /// Fires when the <see cref="P:System.Windows.FrameworkElement.DataContext"/> changes.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">The event data.</param>
        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Detaching from the old properties stops a device that is no longer shown from
            // refreshing this control.
            if (e.OldValue is NetworkDevicePropertiesEditorViewModel propertiesEditorOldValue
                && propertiesEditorOldValue?.Properties is VegaTranslatorMark2PropertiesViewModel oldProperties)
            {
                oldProperties.PropertyChanged -= this.DeviceProperties_PropertyChanged;
            }

            if (e.NewValue is NetworkDevicePropertiesEditorViewModel propertiesEditorNewValue
                && propertiesEditorNewValue?.Properties is VegaTranslatorMark2PropertiesViewModel properties)
            {
                int height = DEFAULT_HEIGHT;

                // The three FCP rows are always hidden for this device, so the height is always
                // 520 - 3 * 24 = 448.
                this.FCPNumberRow.Height = new GridLength(0);
                this.FCPLoopNumberRow.Height = new GridLength(0);
                this.FCPZoneNumberRow.Height = new GridLength(0);
                height -= 3 * DEFAULT_ROW_HEIGHT;

                this.Height = height;

                // The handler is attached before RefreshUI, so a change that RefreshUI makes to
                // OtherVirtualAddress falls through the switch in the handler and does not cause
                // another refresh.
                properties.PropertyChanged += this.DeviceProperties_PropertyChanged;

                // Sets the controls and OtherVirtualAddress to match the current redundancy state
                // as soon as a device is shown.
                this.RefreshUI(properties);
            }
        }

        private void DeviceProperties_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsRedundancyEnabled changes the layout; all other property names are ignored.
            if (sender is VegaTranslatorMark2PropertiesViewModel properties)
            {
                switch (e.PropertyName)
                {
                    case nameof(properties.IsRedundancyEnabled):
                        this.RefreshUI(properties);
                        break;
                }
            }
        }

        /// <summary>
        /// Adapts the UI to a specific interaction mode.
        /// </summary>
        /// <param name="interactionMode">The interaction mode.</param>
        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
        }

        /// <summary>
        /// Applies the localization to the UI.
        /// </summary>
        protected override void ApplyLocalization()
        {
            // Every label is set in code through the catalog, so the XAML text is overwritten in
            // the constructor.
            this.deviceTextBlock.Text = Catalog.GetString("Device:");
            this.noteTextBlock.Text = Catalog.GetString("Note:");
            this.radioAddrTextBlock.Text = Catalog.GetString("Radio address:");
            this.uniqueIDTextBlock.Text = Catalog.GetString("Unique ID:");
            this.fcpNumberLabel.Text = Catalog.GetString("FCP number:");
            this.fcpLoopNumberLabel.Text = Catalog.GetString("FCP loop number:");
            this.fcpZoneNumberLabel.Text = Catalog.GetString("FCP zone number:");
            this.firmwareTB.Text = Catalog.GetString("Firmware version:");
            this.productionTB.Text = Catalog.GetString("Production lot:");
            this.fieldTB.Text = Catalog.GetString("Field channels:");
            this.currentNetChannelTB.Text = Catalog.GetString("Current network channels:");
            this.currentFieldChannelTB.Text = Catalog.GetString("Current field channels:");
            this.tamperTB.Text = Catalog.GetString("Tamper:");
            this.enableSupervisionCB.Content = Catalog.GetString("Enable supervision");
            this.powerSupplyTB.Text = Catalog.GetString("EN54-4 Power Supply Unit:");
            this.tonesTB.Text = Catalog.GetString("Tones synch. period (s):");
            this.compatibilityModeLabel.Text = Catalog.GetString("Compatibility mode:");
            this.useLegacyBehaviourCheckBox.Content = Catalog.GetString("Use legacy behaviour");
            this.useBackwardIDModeCheckBox.Content = Catalog.GetString("Use backward ID mode");
            this.controlPanelSensitivityCheckBox.Content = Catalog.GetString("Control panel sensitivity control enabled");
            this.redundancyLabel.Text = Catalog.GetString("Redundancy:");
            this.enableRedundancyCheckBox.Content = Catalog.GetString("Enable redundancy");
        }

        /// <summary>
        /// The method that refreshes UI.
        /// </summary>
        /// <param name="properties">The device properties.</param>
        private void RefreshUI(VegaTranslatorMark2PropertiesViewModel properties)
        {
            // Keeps OtherVirtualAddress in step with the redundancy flag every time the layout is
            // refreshed.
            if (properties.IsRedundancyEnabled)
            {
                // 0 and 65535 are both replaced, so an address already chosen is kept when
                // redundancy is toggled on or the device is shown again.
                if (properties.OtherVirtualAddress == 0
                    || properties.OtherVirtualAddress == 65535)
                {
                    // The free address is looked up within the device's own SystemID.
                    properties.OtherVirtualAddress = this._designVM.GetFirstAvailableVirtualAddress(properties.SystemID);
                }

                this.otherUniqueIDTextBox.Visibility = Visibility.Visible;
                this.otherUniqueIDDisabledTextBox.Visibility = Visibility.Collapsed;

                this.otherVirtualAddressSelector.Visibility = Visibility.Visible;
                this.otherVirtualAddressDisabledTextBlock.Visibility = Visibility.Collapsed;
            }

            else
            {
                // Turning redundancy off always overwrites the stored address with 65535. Turning
                // it back on therefore requests a fresh address rather than restoring the earlier
                // one.
                properties.OtherVirtualAddress = 65535;

                this.otherUniqueIDTextBox.Visibility = Visibility.Collapsed;
                this.otherUniqueIDDisabledTextBox.Visibility = Visibility.Visible;

                this.otherVirtualAddressSelector.Visibility = Visibility.Collapsed;
                this.otherVirtualAddressDisabledTextBlock.Visibility = Visibility.Visible;
            }
        }
    }
}
