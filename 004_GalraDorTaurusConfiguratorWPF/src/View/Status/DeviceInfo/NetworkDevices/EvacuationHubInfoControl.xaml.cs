/*
 * Shows the fixed captions of an evacuation hub status panel. The constructor builds the
 * XAML-defined elements, then fills each label with a string looked up in the translation catalog.
 * Interaction mode changes nothing here.
 */
using System.Windows;
using GalraDor.TaurusConfigurator.Shared.View;
using System.Windows.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.DeviceInfo.NetworkDevices
{
    public partial class EvacuationHubInfoControl : AdaptableUserControl
    {
        public EvacuationHubInfoControl() : base(false)
        {
            // This must run before ApplyLocalization, because the named label elements it fills
            // are only created here. Reversing the two calls would write to unassigned fields.
            this.InitializeComponent();
            this.ApplyLocalization();
        }

        /// <summary>
        /// Left empty, so switching interaction mode leaves this control unchanged.
        /// </summary>
        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
        }

        protected override void ApplyLocalization()
        {
            // Each English string is also the catalog lookup key, so rewording it breaks the match
            // with existing translations.
            deviceTB.Text = GettextHelper.Catalog.GetString("Device:");
            radioAddressTB.Text = GettextHelper.Catalog.GetString("Radio address:");
            uniqueIDTB.Text = GettextHelper.Catalog.GetString("Unique ID");
            tamperTB.Text = GettextHelper.Catalog.GetString("Tamper");
            generalFaultTB.Text = GettextHelper.Catalog.GetString("General fault");
            fatalFaultTB.Text = GettextHelper.Catalog.GetString("Fatal fault");
            psuFaultTB.Text = GettextHelper.Catalog.GetString("PSU mains fault");
            psuBatteryFaultTB.Text = GettextHelper.Catalog.GetString("PSU battery fault");
            psuBatteryChargerFaultTB.Text = GettextHelper.Catalog.GetString("PSU battery charger fault");
            psuBatteryOCTB.Text = GettextHelper.Catalog.GetString("PSU battery O/C");
            linkTB.Text = GettextHelper.Catalog.GetString("Link");
            substitutionAttemptTB.Text = GettextHelper.Catalog.GetString("Substitution Attempt");
            connectionLostTB.Text = GettextHelper.Catalog.GetString("Connection Lost");
            configurationFaultTB.Text = GettextHelper.Catalog.GetString("Configuration Fault");
        }
    }
}
