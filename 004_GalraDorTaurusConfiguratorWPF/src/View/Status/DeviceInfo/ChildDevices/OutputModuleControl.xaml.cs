/*
 * Code-behind for an output module status panel: the constructor builds the XAML elements and then
 * gives each label its translated text from the gettext catalog. The status list leads with an
 * output-activated line instead of an alarm line. The panel also adds output and relay short and
 * open lines. The interaction-mode override makes no layout changes.
 */
using GalraDor.TaurusConfigurator.Shared.View;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.DeviceInfo.ChildDevices
{
    /// <summary>
    /// Interaction logic for OutputModuleControl.xaml
    /// </summary>
    public partial class OutputModuleControl : AdaptableUserControl
    {
        private const int DEFAULT_ROW_HEIGHT = 20;

        public OutputModuleControl() : base(false)
        {
            // Must precede ApplyLocalization, which writes to text blocks created here.
            InitializeComponent();
            ApplyLocalization();
        }

        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {

        }

        protected override void ApplyLocalization()
        {
            statusTB.Text = GettextHelper.Catalog.GetString("Status:");
            outputActivatedTB.Text = GettextHelper.Catalog.GetString("Output activated");
            tamperTB.Text = GettextHelper.Catalog.GetString("Tamper");
            faultTB.Text = GettextHelper.Catalog.GetString("Fault");
            batteryATB.Text = GettextHelper.Catalog.GetString("Battery A");
            batteryBTB.Text = GettextHelper.Catalog.GetString("Battery B");
            linkTB.Text = GettextHelper.Catalog.GetString("Link");
            substitutionAttemptTB.Text = GettextHelper.Catalog.GetString("Substitution Attempt");
            analogValuesTB.Text = GettextHelper.Catalog.GetString("Analog values:");
            analogStandardTB.Text = GettextHelper.Catalog.GetString("Analog Standard:");

            // Output and relay wiring faults each get separate short and open labels.
            outputShortTB.Text = GettextHelper.Catalog.GetString("Output short");
            outputOpenTB.Text = GettextHelper.Catalog.GetString("Output open");
            relayShortTB.Text = GettextHelper.Catalog.GetString("Relay short");
            relayOpenTB.Text = GettextHelper.Catalog.GetString("Relay open");
        }
    }
}
