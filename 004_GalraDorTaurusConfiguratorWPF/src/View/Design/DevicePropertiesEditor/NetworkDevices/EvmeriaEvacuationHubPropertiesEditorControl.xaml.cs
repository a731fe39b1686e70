/*
 * Shows and labels the properties of an Evmeria evacuation hub network device, including FCP loop,
 * tamper, supervision and duration test fields. Construction loads the XAML, fills each label and
 * the supervision check box from the gettext catalog, then takes the design view model from the
 * shared Locator resource. When the data context becomes a network device properties editor
 * holding a network device, the height is set to a fixed 424 and no rows are hidden.
 */
namespace GalraDor.TaurusConfigurator.WPF.View.Design.DevicePropertiesEditor.NetworkDevices
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using GalraDor.TaurusConfigurator.Data;
    using GalraDor.TaurusConfigurator.Data.ViewModels;
    using GalraDor.TaurusConfigurator.Shared.View;
    using GalraDor.TaurusConfigurator.WPF.ViewModel;
    using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;
    
    
    /// <summary>
    /// Interaction logic for EvmeriaEvacuationHubPropertiesEditorControl.xaml
    /// </summary>
    public partial class EvmeriaEvacuationHubPropertiesEditorControl : AdaptableUserControl
    {
        /// <summary>
        /// 424 in total; the extra 24 equals one row of DEFAULT_ROW_HEIGHT.
        /// </summary>
        private const int DEFAULT_HEIGHT = 400 + 24;
        private const int DEFAULT_ROW_HEIGHT = 24;
        private readonly DesignViewModel _designVM;

        public EvmeriaEvacuationHubPropertiesEditorControl()
            : base(false)
        {
            InitializeComponent();
            // Runs after InitializeComponent because it writes to named elements that exist only
            // once the XAML is loaded.
            ApplyLocalization();

            var locator = (ViewModelLocator)FindResource("Locator");
            this._designVM = locator.Design;
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Any other data context, including null, leaves the current height unchanged.
            if (e.NewValue is NetworkDevicePropertiesEditorViewModel viewModel &&
                viewModel.CurrentDevice is NetworkDeviceViewModel)
            {
                // Unlike the coordinator editor, no FCP row is collapsed, so the height stays at
                // the full 424.
                const double height = DEFAULT_HEIGHT;

                this.Height = height;
            }
        }

        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
            // Do nothing for the moment
        }

        protected override void ApplyLocalization()
        {
            this.deviceTextBlock.Text = GettextHelper.Catalog.GetString("Device:");
            this.noteTextBlock.Text = GettextHelper.Catalog.GetString("Note:");
            this.radioAddrTextBlock.Text = GettextHelper.Catalog.GetString("Radio address:");
            this.uniqueIDTextBlock.Text = GettextHelper.Catalog.GetString("Unique ID");
            this.fcpNumberLabel.Text = GettextHelper.Catalog.GetString("FCP number:");
            this.fcpLoopNumberLabel.Text = GettextHelper.Catalog.GetString("FCP loop number:");
            this.fcpZoneNumberLabel.Text = GettextHelper.Catalog.GetString("FCP zone number:");
            this.firmwareTB.Text = GettextHelper.Catalog.GetString("Firmware version:");
            this.productionTB.Text = GettextHelper.Catalog.GetString("Production lot:");
            this.fieldTB.Text = GettextHelper.Catalog.GetString("Field channels:");
            this.currentNetChannelTB.Text = GettextHelper.Catalog.GetString("Current network channels:");
            this.currentFieldChannelTB.Text = GettextHelper.Catalog.GetString("Current field channels:");
            this.tamperTB.Text = GettextHelper.Catalog.GetString("Tamper:");
            // A check box shows its caption through Content, not through a Text property.
            this.enableSupervisionCB.Content = GettextHelper.Catalog.GetString("Enable supervision");
            this.tonesTB.Text = GettextHelper.Catalog.GetString("Tones synch. period (s):");
            this.durationTestLabel.Text = GettextHelper.Catalog.GetString("Duration test (h):");
        }
    }
}
