/*
 * Code-behind for a device property panel. Whenever its data context becomes a
 * DevicePropertiesEditorViewModel, it fills the virtual-address picker and resizes itself. The
 * constructor localizes the labels and takes the shared DesignViewModel from the "Locator"
 * resource. The DataContextChanged handler then asks that view model for the device's coordinator
 * and address list, relabels the address row, and may collapse it. The selection handler rejects
 * addresses flagged as used, and the unique-ID handler rewrites text that parses as barcode data.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;
using Syncfusion.Windows.Tools.Controls;
using System.Windows;
using System.Windows.Controls;
using GalraDor.TaurusConfigurator.Shared.View;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.DevicePropertiesEditor
{
    /// <summary>
    /// Interaction logic for CommonDeviceControl.xaml
    /// </summary>
    public partial class CommonDeviceControl
        : AdaptableUserControl
    {
        #region Fields
        /// <summary>
        /// Panel height with the address row shown; collapsing that row subtracts its 24, giving
        /// 156 - 24 = 132.
        /// </summary>
        private const int DEFAULT_HEIGHT = 156;
        private const int DEFAULT_VIRTUAL_ADDRESS_ROW_HEIGHT = 24;
        /// <summary>
        /// Set once in the constructor and read by the DataContextChanged handler.
        /// </summary>
        private DesignViewModel _designVM;
        #endregion Fields

        #region Ctors
        public CommonDeviceControl()
            : base(false)
        {
            InitializeComponent();

            ApplyLocalization();

            ViewModelLocator locator = (ViewModelLocator)FindResource("Locator");
            _designVM = locator.Design;
        }
        #endregion Ctors

        #region UI event handlers
        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Resets the label so a reused control does not keep "Loop address:" from a previous
            // device.
            virtualAddressLabel.Text = GettextHelper.Catalog.GetString("Virtual address:");

            if (this.DataContext is DevicePropertiesEditorViewModel vm)
            {
                var vmDevice = vm.CurrentDevice;
                // Height and row height are reset on every context change, so an earlier collapse
                // does not carry over.
                int height = DEFAULT_HEIGHT;
                VirtualAddressRow.Height = new GridLength(DEFAULT_VIRTUAL_ADDRESS_ROW_HEIGHT);

                // The coordinator may be null; both checks below test for it, so with no
                // coordinator the label stays "Virtual address:" and the row stays visible.
                var coordinator = _designVM.GetCoordinator(vmDevice.System);
                if (coordinator != null && DeviceIdentifierHelper.HasLoopAddress(coordinator.Identifier))
                {
                    virtualAddressLabel.Text = GettextHelper.Catalog.GetString("Loop address:");
                }

                var virtualAddresses = _designVM.GetVirtualAddresses(vmDevice);

                virtualAddressSelector.ItemsSource = virtualAddresses;

                // Only an expander under a BridgeMCU coordinator loses the address row.
                if (coordinator != null && DeviceIdentifierHelper.IsCoordinator_BridgeMCU(coordinator.Identifier))
                {
                    if (DeviceIdentifierHelper.IsExpander(vmDevice.Identifier)) //Vega BRIDGE+MCU MCU device
                    {
                        VirtualAddressRow.Height = new GridLength(0.0);
                        height -= DEFAULT_VIRTUAL_ADDRESS_ROW_HEIGHT;
                    }
                }

                Height = height;
            }
        }

        /// <summary>
        /// Vetoes any pick whose IsUsed is true by putting back the item from RemovedItems, which
        /// is null if nothing was selected before. Setting SelectedItem raises this event again
        /// with the restored item, and that item is accepted.
        /// </summary>
        private void VirtualAddressSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            VirtualAddressSelectionItem item = null;
            VirtualAddressSelectionItem selected = null;

            if (sender is ComboBoxAdv comboBox)
            {
                if (e.RemovedItems.Count > 0)
                {
                    item = e.RemovedItems[0] as VirtualAddressSelectionItem;
                }
                if (e.AddedItems.Count > 0)
                {
                    selected = e.AddedItems[0] as VirtualAddressSelectionItem;
                }

                // A deselection, or an added item that is not a VirtualAddressSelectionItem, is
                // let through unchecked.
                if (selected == null)
                {
                    return;
                }

                if (selected.IsUsed)
                {
                    comboBox.SelectedItem = item;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// If the text parses as Vega barcode data (FromString not null), it is replaced by the
        /// formatted unique ID; other text is left as typed. Assigning a different Text raises
        /// TextChanged, so this handler runs again on the new text.
        /// </summary>
        private void UniqueIDTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = sender as TextBox;

            if (tb != null)
            {
                var barcodeData = BarcodeData.FromString(OEMVariant.Vega, tb.Text);

                if (barcodeData != null)
                {
                    tb.Text = UniqueIDHelper.ToString(barcodeData.UniqueID);
                }
            }
        }
        #endregion UI event handlers

        #region Overrides of AdaptableUserControl
        /// <summary>
        /// Adapts the visual appearance to the specified <see cref="InteractionMode"/>.
        /// </summary>
        /// <param name="interactionMode">The mode to adapt to.</param>
        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
        }

        /// <summary>
        /// Called from the constructor after InitializeComponent, because the named elements exist
        /// only from then on.
        /// </summary>
        protected override void ApplyLocalization()
        {
            deviceTextBlock.Text = GettextHelper.Catalog.GetString("Device:");
            noteTextBlock.Text = GettextHelper.Catalog.GetString("Note:");
            radioAddrTextBlock.Text = GettextHelper.Catalog.GetString("Radio address:");
            virtualAddressLabel.Text = GettextHelper.Catalog.GetString("Virtual address:");
            uniqueIDTextBlock.Text = GettextHelper.Catalog.GetString("Unique ID");
        }
        #endregion Overrides of AdaptableUserControl
    }
}
