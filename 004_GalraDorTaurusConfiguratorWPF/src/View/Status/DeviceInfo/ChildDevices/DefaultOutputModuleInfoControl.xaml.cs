/*
 * Fills the fixed captions of an output module status panel with translated text. The constructor
 * builds the XAML-defined elements and then sets every caption through ApplyLocalization, so the
 * order of those two calls matters. AdaptUIToInteractionMode is overridden with no body.
 */
using static GalraDor.TaurusConfigurator.WPF.GettextHelper; using GalraDor.TaurusConfigurator.Shared.View; using System.Windows.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.DeviceInfo.ChildDevices
{
    /// <summary>
    /// Interaction logic for DefaultOutputModuleInfoControl.xaml
    /// </summary>
    public partial class DefaultOutputModuleInfoControl : AdaptableUserControl
    {
        public DefaultOutputModuleInfoControl() : base(false)
        {
            // Must come before ApplyLocalization, because the named caption elements are only
            // assigned by InitializeComponent; setting their Text earlier would throw a
            // NullReferenceException.
            this.InitializeComponent();

            this.ApplyLocalization();
        }

        protected override void ApplyLocalization()
        {
            // Each caption is looked up by its English source text, which acts as the catalog key.
            // Gettext hands back that text unchanged when no translation exists, so editing a
            // literal (colons and case included) needs the same change in the translation files.
            this.deviceTB.Text = Catalog.GetString("Device:");
            this.radioAddressTB.Text = Catalog.GetString("Radio address:");
            this.uniqueIDTB.Text = Catalog.GetString("Unique ID");
            this.linkQualityTB.Text = Catalog.GetString("Link quality (last valid read):");
            this.radioEfficiencyTB.Text = Catalog.GetString("Radio efficiency:");
            this.statusTB.Text = Catalog.GetString("Status");
            this.outputActivatedTB.Text = Catalog.GetString("Output activated");
            this.tamperTB.Text = Catalog.GetString("Tamper");
            this.faultTB.Text = Catalog.GetString("Fault");
            this.batteryATB.Text = Catalog.GetString("Battery A");
            this.batteryBTB.Text = Catalog.GetString("Battery B");
            this.linkTB.Text = Catalog.GetString("Link");
            this.substitutionAttemptTB.Text = Catalog.GetString("Substitution Attempt");
            this.outputShortTB.Text = Catalog.GetString("Output short");
            this.outputOpenTB.Text = Catalog.GetString("Output open");
            this.relayShortTB.Text = Catalog.GetString("Relay short");
            this.relayOpenTB.Text = Catalog.GetString("Relay open");
            this.analogValuesTB.Text = Catalog.GetString("Analog values:");
            this.analogStandardTB.Text = Catalog.GetString("Analog Standard:");
        }

        /// <summary>
        /// Left empty, so the captions and layout stay the same in every interaction mode.
        /// </summary>
        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
        }
    }
}
