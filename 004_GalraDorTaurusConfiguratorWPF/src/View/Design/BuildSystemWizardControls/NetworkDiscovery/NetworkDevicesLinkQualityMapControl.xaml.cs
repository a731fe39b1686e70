/*
 * Shows a heat map of link quality between network devices. Two radio buttons switch its colour
 * mapping between a gradient set and a palette set, taken from resources by key. Button captions
 * are translated after the XAML loads, and the click handler swaps the heat map's
 * ColorMappingCollection.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using GalraDor.TaurusConfigurator.Shared.View;
using Syncfusion.UI.Xaml.HeatMap;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.BuildSystemWizardControls.NetworkDiscovery;

public partial class NetworkDevicesLinkQualityMapControl : AdaptableUserControl
{
    public NetworkDevicesLinkQualityMapControl()
        : base(false)
    {
        this.InitializeComponent();
        this.ApplyLocalization();
    }

    private void RadioButton_Click(object sender, RoutedEventArgs e)
    {
        // The "as" cast gives null for a source that is not a RadioButton. Null matches neither
        // branch, so the heat map colours stay as they were.
        var radioButton = e.Source as RadioButton;

        if (radioButton == this.showAsGradientRadioButton)
        {
            // FindResource searches this control's resources, then its ancestors and the
            // application, and throws if the key is missing. The "as" cast assigns null if the
            // resource is not a ColorMappingCollection.
            var gradientColors = this.FindResource("gradientColors") as ColorMappingCollection;
            this.heatMap.ColorMappingCollection = gradientColors;
        }
        else if (radioButton == this.showAsPaletteRadioButton)
        {
            var paletteColors = this.FindResource("paletteColors") as ColorMappingCollection;
            this.heatMap.ColorMappingCollection = paletteColors;
        }
    }

    protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
    {
    }

    protected override void ApplyLocalization()
    {
        this.showAsGradientRadioButton.Content = Catalog.GetString("Show as gradient");
        this.showAsPaletteRadioButton.Content = Catalog.GetString("Show as palette");
        this.generateRandomDataButton.Content = Catalog.GetString("Generate random data");
        this.loadTestDataButton.Content = Catalog.GetString("Load test data");
    }
}
