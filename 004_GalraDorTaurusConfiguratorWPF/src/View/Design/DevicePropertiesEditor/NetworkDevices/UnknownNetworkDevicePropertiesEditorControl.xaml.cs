/*
 * Code-behind for a WPF editor that shows a network device's properties. The constructor loads the
 * XAML, fills every label through the gettext Catalog, and takes the design view model from the
 * "Locator" resource. When the DataContext becomes a NetworkDevicePropertiesEditorViewModel whose
 * CurrentDevice is a NetworkDeviceViewModel, the handler hides some grid rows and shrinks the
 * control's own Height to match. Changes of interaction mode have no effect on this editor.
 */
namespace GalraDor.TaurusConfigurator.WPF.View.Design.DevicePropertiesEditor.NetworkDevices;

using System.Windows;

using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;

public partial class UnknownNetworkDevicePropertiesEditorControl : AdaptableUserControl
{
    /// <summary>
    /// Height with every row shown; each row the data-context handler hides takes
    /// DEFAULT_ROW_HEIGHT (24) off it.
    /// </summary>
    private const int DEFAULT_HEIGHT = 352;
    private const int DEFAULT_ROW_HEIGHT = 24;

    private readonly DesignViewModel _designVM;

    public UnknownNetworkDevicePropertiesEditorControl()
        : base(false)
    {
        this.InitializeComponent();
        this.ApplyLocalization();

        // The cast expects the "Locator" resource to be a ViewModelLocator, and FindResource
        // throws if no resource with that key is found.
        var vml = (ViewModelLocator)this.FindResource("Locator");
        this._designVM = vml.Design;
    }

    private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // Any other DataContext, including null, leaves the row heights and Height as they were.
        if (e.NewValue is NetworkDevicePropertiesEditorViewModel vm
            && vm?.CurrentDevice is NetworkDeviceViewModel device)
        {
            var height = DEFAULT_HEIGHT;

            // adjust layout if we have an expander part of a bridge
            var coordinatorVM = this._designVM.GetCoordinator(device.System);
            // The virtual address row is hidden only for an expander whose system coordinator is a
            // bridge MCU; a missing coordinator falls to the else branch.
            if (coordinatorVM != null
                && coordinatorVM?.Identifier.IsCoordinator_BridgeMCU() == true
                && device.Identifier.IsExpander() == true)
            {
                this.virtualAddressRow.Height = new GridLength(0);
                height -= DEFAULT_ROW_HEIGHT;
            }
            else
            {
                // Restoring the row here matters because the control can be reused for another
                // device after a bridge expander collapsed it.
                this.virtualAddressRow.Height = new GridLength(DEFAULT_ROW_HEIGHT);
            }

            // The three FCP rows are hidden for every device this editor shows.
            this.FCPNumberRow.Height = new GridLength(0);
            this.FCPLoopNumberRow.Height = new GridLength(0);
            this.FCPZoneNumberRow.Height = new GridLength(0);
            // 72 is three rows of 24, one per hidden FCP row; for a bridge expander 352 − 24 − 72
            // = 256, otherwise 280.
            height -= 72;

            this.Height = height;
        }
    }

    /// <summary>
    /// Left empty, so the layout stays the same in every interaction mode.
    /// </summary>
    protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
    {
    }

    /// <summary>
    /// Runs once from the constructor, after InitializeComponent has created the named elements.
    /// </summary>
    protected override void ApplyLocalization()
    {
        this.deviceTextBlock.Text = Catalog.GetString("Device:");
        this.noteTextBlock.Text = Catalog.GetString("Note:");
        this.radioAddrTextBlock.Text = Catalog.GetString("Radio address:");

        this.uniqueIDTextBlock.Text= Catalog.GetString("Unique ID");
        this.fcpNumberLabel.Text = Catalog.GetString("FCP number:");
        this.fcpLoopNumberLabel.Text = Catalog.GetString("FCP loop number:");
        this.fcpZoneNumberLabel.Text = Catalog.GetString("FCP zone number:");
        this.firmwareTB.Text = Catalog.GetString("Firmware version:");
        this.productionTB.Text = Catalog.GetString("Production lot:");
        this.fieldTB.Text = Catalog.GetString("Field channels:");
        this.currentNetChannelTB.Text = Catalog.GetString("Current network channels:");
        this.currentFieldChannelTB.Text = Catalog.GetString("Current field channels:");
    }
}
