/*
 * Builds the property editor for the network translator device and sets its size and labels. The
 * constructor loads the markup, sets every caption from the translation catalog and takes the
 * design view model from the Locator resource. When the data context becomes a network device
 * editor view model holding a network device, the handler collapses the three FCP rows. It then
 * lowers the control's Height by their combined height.
 */
using System.Windows.Controls;
using GalraDor.TaurusConfigurator.Data;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;
namespace GalraDor.TaurusConfigurator.WPF.View.Design.DevicePropertiesEditor.NetworkDevices
{
    public partial class VegaTranslatorPropertiesEditorControl : AdaptableUserControl
    {
        /// <summary>
        /// Height in pixels with all rows visible, including the three 24-pixel FCP rows.
        /// </summary>
        private const int DEFAULT_HEIGHT = 506;
        private const int DEFAULT_ROW_HEIGHT = 24;

        private readonly DesignViewModel _designVM;

        public VegaTranslatorPropertiesEditorControl()
            : base(false)
        {
            InitializeComponent();

            ApplyLocalization();

            var locator = FindResource("Locator") as ViewModelLocator;
            _designVM = locator.Design;
        }

        private void UserControl_DataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Any other data context, null included, leaves both the row heights and Height
            // untouched, so the control keeps whatever height it last had.
            if (e.NewValue is NetworkDevicePropertiesEditorViewModel viewModel && viewModel.CurrentDevice is NetworkDeviceViewModel)
            {
                int height = DEFAULT_HEIGHT;
                // Set to false here, so each FCP row below gets a height of zero.
                bool showExtendedProperties = false;

                FCPNumberRow.Height = new System.Windows.GridLength(showExtendedProperties ? DEFAULT_ROW_HEIGHT : 0);
                FCPLoopNumberRow.Height = new System.Windows.GridLength(showExtendedProperties ? DEFAULT_ROW_HEIGHT : 0);
                FCPZoneNumberRow.Height = new System.Windows.GridLength(showExtendedProperties ? DEFAULT_ROW_HEIGHT : 0);

                // The 72 pixels are the three collapsed 24-pixel rows, so 506 minus 72 gives 434.
                height -= showExtendedProperties ? 0 : 72;

                Height = height;
            }
        }

        /// <summary>
        /// No part of the layout changes with the interaction mode.
        /// </summary>
        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
        }

        protected override void ApplyLocalization()
        {
            // Each caption is looked up in the translation catalog by its English text, so a
            // changed source string needs a matching catalog entry before it is translated.
            deviceTextBlock.Text = $"{Catalog.GetString("Device:")}";

            noteTextBlock.Text = $"{Catalog.GetString("Note:")}";
            radioAddrTextBlock.Text = $"{Catalog.GetString("Radio address:")}";
            uniqueIDTextBlock.Text = $"{Catalog.GetString("Unique ID")}";

            fcpNumberLabel.Text = $"{Catalog.GetString("FCP number:")}";
            fcpLoopNumberLabel.Text = $"{Catalog.GetString("FCP loop number:")}";
            fcpZoneNumberLabel.Text = $"{Catalog.GetString("FCP zone number:")}";

            firmwareTB.Text = $"{Catalog.GetString("Firmware version:")}";
            productionTB.Text = $"{Catalog.GetString("Production lot:")}";
            fieldTB.Text = $"{Catalog.GetString("Field channels:")}";
            currentNetChannelTB.Text = $"{Catalog.GetString("Current network channels:")}";
            currentFieldChannelTB.Text = $"{Catalog.GetString("Current field channels:")}";

            tamperTB.Text = $"{Catalog.GetString("Tamper:")}";
            enableSupervisionCB.Content = $"{Catalog.GetString("Enable supervision")}";
            powerSupplyTB.Text = $"{Catalog.GetString("EN54-4 Power Supply Unit:")}";
            tonesTB.Text = $"{Catalog.GetString("Tones synch. period (s):")}";

            compatibilityModeLabel.Text = $"{Catalog.GetString("Compatibility mode:")}";
            useLegacyBehaviourCheckBox.Content = $"{Catalog.GetString("Use legacy behaviour")}";
        }
    }
}
