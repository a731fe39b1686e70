/*
 * Code-behind for a WPF editor that shows a network device's properties at a fixed size. Like the
 * unknown-device editor, it loads its XAML, localizes its labels through the gettext Catalog, and
 * takes the design view model from the "Locator" resource. When the DataContext becomes a
 * NetworkDevicePropertiesEditorViewModel with a NetworkDeviceViewModel as CurrentDevice, it sets
 * the control's Height to 530 and hides no rows.
 */
namespace GalraDor.TaurusConfigurator.WPF.View.Design.DevicePropertiesEditor.NetworkDevices;

using System.Windows;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;


public partial class VegaEvacuationHubPropertiesEditorControl : AdaptableUserControl
{
    /// <summary>
    /// Taller than the unknown-device editor because this layout adds rows for tamper, power
    /// supply, tones, compatibility mode and duration test.
    /// </summary>
    private const int DEFAULT_HEIGHT = 530;
    private const int DEFAULT_ROW_HEIGHT = 24;

    private readonly DesignViewModel _designVM;
    public VegaEvacuationHubPropertiesEditorControl()
        : base(false)
    {
        this.InitializeComponent();
        this.ApplyLocalization();

        var vml = (ViewModelLocator)this.FindResource("Locator");
        this._designVM = vml.Design;
    }

    private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // Any other DataContext, including null, leaves Height unchanged.
        if (e.NewValue is NetworkDevicePropertiesEditorViewModel vm
            && vm?.CurrentDevice is NetworkDeviceViewModel device)
        {
            var height = DEFAULT_HEIGHT;
            this.Height = height;
        }
    }

    /// <summary>
    /// Left empty, so the layout stays the same in every interaction mode.
    /// </summary>
    protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
    {
    }

    protected override void ApplyLocalization()
    {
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

        // The check boxes take their text through Content, unlike the text blocks, which use Text.
        this.tamperTB.Text = Catalog.GetString("Tamper:");
        this.enableSupervisionCB.Content = Catalog.GetString("Enable supervision");
        this.powerSupplyTB.Text = Catalog.GetString("EN54-4 Power Supply Unit:");
        this.tonesTB.Text = Catalog.GetString("Tones synch. period (s):");
        this.compatibilityModeLabel.Text = Catalog.GetString("Compatibility mode:");
        this.useLegacyBehaviourCheckBox.Content = Catalog.GetString("Use legacy behaviour");
        this.durationTestLabel.Text = Catalog.GetString("Duration test(h):");
    }
}
