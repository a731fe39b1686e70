/*
 * Fills the captions of a coordinator info panel with translated text from the shared gettext
 * catalog. The panel keeps no state of its own, and changes of interaction mode do nothing here.
 */
using System.Windows;
using System.Windows.Controls;

using GalraDor.TaurusConfigurator.Localization;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.Shared;
using GalraDor.TaurusConfigurator.Shared.View;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.DeviceInfo.NetworkDevices
{
    public partial class BasicCoordinatorInfoControl : AdaptableUserControl
    {
        public BasicCoordinatorInfoControl() : base(false)
        {
            InitializeComponent();
            // Captions are set once, after InitializeComponent has created the named text blocks
            // they write to.
            ApplyLocalization();
        }

        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode) { }
        protected override void ApplyLocalization()
        {
            deviceTB.Text = GettextHelper.Catalog.GetString("Device:");
            radioAddressTB.Text = GettextHelper.Catalog.GetString("Radio address:");
            uniqueIDTB.Text = GettextHelper.Catalog.GetString("Unique ID");
            tamperTB.Text = GettextHelper.Catalog.GetString("Tamper");
            generalFaultTB.Text = GettextHelper.Catalog.GetString("General fault");
            fatalFaultTB.Text = GettextHelper.Catalog.GetString("Fatal fault");
        }
    }
}
