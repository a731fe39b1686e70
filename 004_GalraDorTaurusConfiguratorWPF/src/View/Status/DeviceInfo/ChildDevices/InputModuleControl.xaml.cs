/*
 * Code-behind for an input module status panel: after the constructor builds the XAML elements, it
 * sets every label from the gettext catalog, including the input short and open lines. The
 * interaction-mode override makes no layout changes, so the panel looks the same in every mode.
 */
using GalraDor.TaurusConfigurator.Shared.View;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.DeviceInfo.ChildDevices
{
    /// <summary>
    /// Interaction logic for InputModuleControl.xaml
    /// </summary>
    public partial class InputModuleControl : AdaptableUserControl
    {
        private const int DEFAULT_ROW_HEIGHT = 20;

        public InputModuleControl() : base(false)
        {
            // Runs first so the named text blocks exist before ApplyLocalization writes to them.
            InitializeComponent();
            ApplyLocalization();
        }

        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {

        }

        protected override void ApplyLocalization()
        {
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

            // These two labels are what this panel adds to the status lines it shares with the
            // call point panel.
            inputShortTB.Text = GettextHelper.Catalog.GetString("Input short");
            inputOpenTB.Text = GettextHelper.Catalog.GetString("Input open");
        }
    }
}
