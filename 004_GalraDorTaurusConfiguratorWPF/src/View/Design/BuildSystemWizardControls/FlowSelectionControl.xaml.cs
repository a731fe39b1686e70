/*
 * Builds a wizard page for choosing flow options such as network setup, discovery with auto-setup,
 * and device update or wake-up link steps. The constructor loads the XAML and translates every
 * label first. It then fills the discovery channel selector with one item per channel number.
 */
using GalraDor.TaurusConfigurator.Shared.View;
using System.Windows;
using System.Windows.Controls;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.BuildSystemWizardControls;

public partial class FlowSelectionControl : AdaptableUserControl
{
    public FlowSelectionControl()
        : base(false)
    {
        this.InitializeComponent();
        this.ApplyLocalization();

        // Initializes the discovery channels selector items.

        var channelItems = new DiscoveryChannelItem[3];
        // Creates items for channel numbers 0, 1 and 2. The byte loop counter serves both as the
        // array index and as the number passed to each DiscoveryChannelItem, so channelItems[2]
        // holds channel 2.
        for (byte channelNumber = 0; channelNumber < 3; channelNumber++)
        {
            channelItems[channelNumber] = new DiscoveryChannelItem(channelNumber);
        }

        this.discoveryChannelSelector.ItemsSource = channelItems;
    }

    protected override void ApplyLocalization()
    {
        // Flow options checkboxes/buttons labels.
        this.networkSetupCheckBox.Content = Catalog.GetString("Network setup");
        this.discoveryAutoSetupButton.Content = Catalog.GetString("Discovery and auto-setup");

        // Flow options labels.
        this.channelLabel.Text = Catalog.GetString("Channel:");
        this.doublePathCheckBox.Content = Catalog.GetString("Require double path");
        this.includeMarkCheckBox.Content = Catalog.GetString("Include mark 2");
        this.netDeviceUpdateButton.Content = Catalog.GetString("Network devices update");
        this.childDeviceWULButton.Content = Catalog.GetString("Child devices wake-up link");
        this.childDeviceUpdateButton.Content = Catalog.GetString("Child devices update");
    }
}
