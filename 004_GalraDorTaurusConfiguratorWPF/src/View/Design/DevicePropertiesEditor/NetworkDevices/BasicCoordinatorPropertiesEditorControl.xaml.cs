/*
 * Shows and labels the properties of a basic coordinator network device in a WPF panel.
 * Construction loads the XAML, fills each label from the gettext catalog and takes the design view
 * model from the shared Locator resource. When the data context becomes a network device
 * properties editor holding a network device, both FCP rows collapse and the panel shrinks to
 * match.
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
    /// Interaction logic for BasicCoordinatorPropertiesEditorControl.xaml
    /// </summary>
    public partial class BasicCoordinatorPropertiesEditorControl : AdaptableUserControl
    {
        /// <summary>
        /// 352 in total, the full height with both FCP rows showing.
        /// </summary>
        private const int DEFAULT_HEIGHT = 304 + 48; // Add 48 because there are two more rows
        private const int DEFAULT_ROW_HEIGHT = 24;
        private readonly DesignViewModel _designVM;

        public BasicCoordinatorPropertiesEditorControl()
            : base(false)
        {
            InitializeComponent();
            // Must follow InitializeComponent, since the named text blocks it writes to exist only
            // once the XAML is loaded.
            ApplyLocalization();

            // FindResource throws if no resource is keyed Locator, and the cast throws if that
            // resource is not a ViewModelLocator.
            var locator = (ViewModelLocator)FindResource("Locator");
            this._designVM = locator.Design;
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A null or any other new data context fails this test and leaves the height and rows
            // as they are.
            if (e.NewValue is NetworkDevicePropertiesEditorViewModel viewModel &&
                viewModel.CurrentDevice is NetworkDeviceViewModel)
            {
                double height = DEFAULT_HEIGHT;

                // Zero height hides the FCP number and zone rows; nothing here restores them, so
                // they stay collapsed for later data contexts.
                this.FCPNumberRow.Height = new GridLength(0);
                this.FCPZoneNumberRow.Height = new GridLength(0);
                // 352 minus 2 × 24 gives 304, so the control loses exactly the space of the two
                // hidden rows.
                height -= 2 * DEFAULT_ROW_HEIGHT;
                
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
            this.fcpZoneNumberLabel.Text = GettextHelper.Catalog.GetString("FCP zone number:");
            this.firmwareTB.Text = GettextHelper.Catalog.GetString("Firmware version:");
            this.productionTB.Text = GettextHelper.Catalog.GetString("Production lot:");
            this.fieldTB.Text = GettextHelper.Catalog.GetString("Field channels:");
            this.currentNetChannelTB.Text = GettextHelper.Catalog.GetString("Current network channels:");
            this.currentFieldChannelTB.Text = GettextHelper.Catalog.GetString("Current field channels:");
            this.tonesTB.Text = GettextHelper.Catalog.GetString("Tones synch. period (s):");
        }
    }
}
