/*
 * Builds the property editor for a child device and sets its size and labels. The constructor
 * loads the markup, fills each caption with translated text and takes the design view model from
 * the Locator resource. When the data context becomes a child device editor view model, the
 * handler collapses some grid rows. It then subtracts their pixel heights from a fixed total so
 * that the control's Height matches the rows still shown.
 */
using System.Windows.Controls;
using GalraDor.TaurusConfigurator.Data;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;
namespace GalraDor.TaurusConfigurator.WPF.View.Design.DevicePropertiesEditor.ChildDevices
{
    public partial class HushButtonPropertiesEditorControl : AdaptableUserControl
    {
        private const int DEFAULT_HEIGHT = 318;
        private const int DEFAULT_ROW_HEIGHT = 24;
        private const int DEFAULT_CHECKBOX_HEIGHT = 20;
        private const int DEFAULT_LED_ROW_HEIGHT = 38;
        /// <summary>
        /// Design view model taken from the Locator resource in the constructor.
        /// </summary>
        private readonly DesignViewModel _designVM;

        public HushButtonPropertiesEditorControl()
            : base(false)
        {
            InitializeComponent();

            // Runs after InitializeComponent, because the named text blocks it writes to exist
            // only once the markup is loaded.
            ApplyLocalization();

            var locator = FindResource("Locator") as ViewModelLocator;
            _designVM = locator.Design;
        }

        private void UserControl_DataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Starts from the full height with every row shown. If the new data context is not a
            // child device editor holding a child device view model, this value is applied as it
            // is and the row heights keep their last values.
            int height = DEFAULT_HEIGHT;

            if (e.NewValue is ChildDevicePropertiesEditorViewModel viewModel && viewModel.CurrentDevice is ChildDeviceViewModel)
            {
                bool showExtendedProperties = false;

                fcpZoneNumberRow.Height = new System.Windows.GridLength(showExtendedProperties ? DEFAULT_ROW_HEIGHT : 0);

                // The collapsed zone row's 24 pixels come off the total, so 318 becomes 294.
                height -= showExtendedProperties ? 0 : DEFAULT_ROW_HEIGHT;
                // An Evmeria coordinator gets no LED row, so 294 minus 38 gives 256. With no
                // coordinator, or any other kind, the row keeps 38 pixels and the height stays
                // 294.
                if (viewModel.Coordinator != null && DeviceIdentifierHelper.IsCoordinator_Evmeria(viewModel.Coordinator.Identifier))
                {
                    ledRow.Height = new System.Windows.GridLength(0);
                    height -= DEFAULT_LED_ROW_HEIGHT;
                }
                else
                {
                    ledRow.Height = new System.Windows.GridLength(DEFAULT_LED_ROW_HEIGHT);
                }
            }

            Height = height;
        }

        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
        }

        protected override void ApplyLocalization()
        {
            deviceTextBlock.Text = $"{Catalog.GetString("Device:")}";

            noteTextBlock.Text = $"{Catalog.GetString("Note:")}";
            radioAddrTextBlock.Text = $"{Catalog.GetString("Radio address:")}";
            uniqueIDTextBlock.Text = $"{Catalog.GetString("Unique ID")}";

            fcpZoneNumberLabel.Text = $"{Catalog.GetString("FCP zone number:")}";

            fwVersionLabel.Text = $"{Catalog.GetString("Firmware version:")}";
            productionLotLabel.Text = $"{Catalog.GetString("Production lot:")}";
            ledLabel.Text = $"{Catalog.GetString("LED:")}";

            faultLabel.Content = $"{Catalog.GetString("Fault")}";
            communicationLabel.Content = $"{Catalog.GetString("Communication")}";
        }
    }
}
