/*
 * Code-behind for an expander's properties panel. The constructor loads the XAML, sets the
 * translated label text and takes the design view model from the "Locator" resource. When the data
 * context becomes a network device editor holding a network device, the handler looks up that
 * device's coordinator. It hides the virtual address row for a bridge MCU coordinator and hides
 * the three FCP rows in every case. It then shrinks the control's height by the rows it hid.
 * Interaction mode changes have no effect.
 */
using System;
using System.Windows;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.DevicePropertiesEditor.NetworkDevices
{
    /// <summary>
    /// Interaction logic for DefaultExpanderPropertiesEditorControl.xaml
    /// </summary>
    public partial class DefaultExpanderPropertiesEditorControl : AdaptableUserControl
    {
        /// <summary>
        /// Control height with every row visible; each hidden row's height is subtracted from it.
        /// </summary>
        private const Int32 DEFAULT_HEIGHT = 458;
        private const Int32 DEFAULT_ROW_HEIGHT = 24;

        private readonly DesignViewModel _designVM;

        public DefaultExpanderPropertiesEditorControl() : base(false)
        {
            this.InitializeComponent();

            // Runs after InitializeComponent because the named text blocks only exist once the
            // XAML has loaded.
            this.ApplyLocalization();

            // FindResource throws if no "Locator" resource is reachable, and the cast fails if it
            // holds another type.
            ViewModelLocator _viewModelLocator = (ViewModelLocator)FindResource("Locator");
            this._designVM = _viewModelLocator.Design;
        }

        private void UserControl_DataContextChanged(Object sender, DependencyPropertyChangedEventArgs e)
        {
            // Any other data context (null, another view model, or no current device) leaves the
            // row heights and Height as the previous call set them.
            if(e.NewValue is NetworkDevicePropertiesEditorViewModel networkDeviceEditorVM && networkDeviceEditorVM.CurrentDevice is NetworkDeviceViewModel device)
            {
                Int32 height = DEFAULT_HEIGHT;

                // A null coordinator falls to the else branch, so the virtual address row stays
                // visible.
                CoordinatorViewModel? coordinator = _designVM.GetCoordinator(device.System);

                if (coordinator is not null && DeviceIdentifierHelper.IsCoordinator_BridgeMCU(coordinator.Identifier))
                {
                    this.virtualAddressRow.Height = new GridLength(0);

                    // Example: 458 - 24 = 434.
                    height -= DEFAULT_ROW_HEIGHT;
                }
                else
                {
                    // Set explicitly because an earlier bridge MCU device may have collapsed this
                    // row on the same control instance.
                    this.virtualAddressRow.Height = new GridLength(DEFAULT_ROW_HEIGHT);
                }

                this.FCPNumberRow.Height = new GridLength(0);
                this.FCPLoopNumberRow.Height = new GridLength(0);
                this.FCPZoneNumberRow.Height = new GridLength(0);
                // 72 is the three collapsed FCP rows at 24 each. Example: 458 - 72 = 386 without a
                // bridge, or 434 - 72 = 362 with one.
                height -= 72;

                this.Height = height;
            }
        }

        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode) { /* Empty */ }

        protected override void ApplyLocalization()
        {
            // Each label text is used as the lookup key for its translation.
            this.deviceTextBlock.Text = Catalog.GetString("Device:");
            this.noteTextBlock.Text = Catalog.GetString("Note:");
            this.radioAddrTextBlock.Text = Catalog.GetString("Radio address:");
            this.uniqueIDTextBlock.Text = Catalog.GetString("Unique ID");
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
        }
    }
}
