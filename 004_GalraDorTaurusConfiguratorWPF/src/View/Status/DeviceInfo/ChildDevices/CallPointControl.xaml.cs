/*
 * Code-behind for a call point status panel: the constructor builds the XAML-defined elements and
 * then fills their labels with translated text from the gettext catalog. The interaction-mode
 * override leaves the layout as it is in every mode.
 */
using GalraDor.TaurusConfigurator.Shared.View;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.DeviceInfo.ChildDevices
{
    /// <summary>
    /// Interaction logic for CallPointControl.xaml
    /// </summary>
    public partial class CallPointControl : AdaptableUserControl
    {
        private const int DEFAULT_ROW_HEIGHT = 20;

        public CallPointControl() : base(false)
        {
            // Must run before ApplyLocalization, because the named text blocks it writes to are
            // only assigned here.
            InitializeComponent();
            ApplyLocalization();
        }

        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {

        }

        protected override void ApplyLocalization()
        {
            // Each label's English text is the lookup key, so with gettext an untranslated key is
            // shown as given.
            statusTB.Text = GettextHelper.Catalog.GetString("Status:");
            alarmTB.Text = GettextHelper.Catalog.GetString("Alarm");
            tamperTB.Text = GettextHelper.Catalog.GetString("Tamper");
            faultTB.Text = GettextHelper.Catalog.GetString("Fault");
            batteryATB.Text = GettextHelper.Catalog.GetString("Battery A");
            batteryBTB.Text = GettextHelper.Catalog.GetString("Battery B");
            linkTB.Text = GettextHelper.Catalog.GetString("Link");
            substitutionAttemptTB.Text = GettextHelper.Catalog.GetString("Substitution Attempt");
            analogValuesTB.Text = GettextHelper.Catalog.GetString("Analog values:");
            analogStandardTB.Text = GettextHelper.Catalog.GetString("Analog Standard:");
        }
    }
}
