/*
 * Code-behind for the Mark 2 expander's properties panel. The constructor loads the XAML,
 * localizes the labels and fetches the design view model from the "Locator" resource. On a data
 * context change to a network device editor with a current network device, it finds that device's
 * coordinator. It collapses the virtual address row under a bridge MCU coordinator and always
 * collapses the three FCP rows. It then reduces the control height accordingly. Interaction mode
 * is ignored.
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
    /// Interaction logic for ExpanderMark2PropertiesEditorControl.xaml
    /// </summary>
    public partial class ExpanderMark2PropertiesEditorControl : AdaptableUserControl
    {
        /// <summary>
        /// Full height with all rows shown; collapsed rows are deducted from it.
        /// </summary>
        private const Int32 DEFAULT_HEIGHT = 424;
        private const Int32 DEFAULT_ROW_HEIGHT = 24;

        private readonly DesignViewModel _designVM;

        public ExpanderMark2PropertiesEditorControl() : base(false)
        {
            this.InitializeComponent();

            // Must follow InitializeComponent, which creates the text blocks being filled.
            this.ApplyLocalization();

            // FindResource throws when "Locator" is missing, and the cast throws on a different
            // type.
            ViewModelLocator _viewModelLocator = (ViewModelLocator)FindResource("Locator");
            this._designVM = _viewModelLocator.Design;
        }

        private void UserControl_DataContextChanged(Object sender, DependencyPropertyChangedEventArgs e)
        {
            // If the pattern match fails, nothing is changed and the layout from the last matching
            // context remains.
            if (e.NewValue is NetworkDevicePropertiesEditorViewModel networkDeviceEditorVM && networkDeviceEditorVM.CurrentDevice is NetworkDeviceViewModel device)
            {
                Int32 height = DEFAULT_HEIGHT;

                // With no coordinator found, the virtual address row is shown.
                CoordinatorViewModel? coordinator = _designVM.GetCoordinator(device.System);

                if (coordinator is not null && DeviceIdentifierHelper.IsCoordinator_BridgeMCU(coordinator.Identifier))
                {
                    this.virtualAddressRow.Height = new GridLength(0);

                    // Example: 424 - 24 = 400.
                    height -= DEFAULT_ROW_HEIGHT;
                }
                else
                {
                    // Restores the row in case a prior bridge MCU device collapsed it on this
                    // instance.
                    this.virtualAddressRow.Height = new GridLength(DEFAULT_ROW_HEIGHT);
                }

                this.FCPNumberRow.Height = new GridLength(0);
                this.FCPLoopNumberRow.Height = new GridLength(0);
                this.FCPZoneNumberRow.Height = new GridLength(0);
                // Removes three 24-high FCP rows. Example: 424 - 72 = 352 normally, or 400 - 72 =
                // 328 under a bridge MCU.
                height -= 72;

                this.Height = height;
            }
        }

        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode) { /* Empty */ }

        protected override void ApplyLocalization()
        {
            // The English strings double as the catalog keys for their translations.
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
