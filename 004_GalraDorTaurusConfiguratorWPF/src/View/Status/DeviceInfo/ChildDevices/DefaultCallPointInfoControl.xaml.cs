/*
 * Labels the information panel shown for a call point child device, filling its caption text
 * blocks from the gettext catalog once during construction. The captions cover identity, link
 * quality, status flags and analog values. Unlike the general child-device panel, it has no
 * output-activated caption and no data-context handler, so its layout never changes with the
 * device. Interaction mode changes are absorbed by an empty override.
 */
using GalraDor.TaurusConfigurator.Shared.View;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.DeviceInfo.ChildDevices
{
    /// <summary>
    /// Interaction logic for DefaultCallPointInfoControl.xaml
    /// </summary>
    public partial class DefaultCallPointInfoControl : AdaptableUserControl
    {
        public DefaultCallPointInfoControl() : base(false)
        {
            InitializeComponent();

            ApplyLocalization();
        }

        protected override void ApplyLocalization()
        {
            deviceTB.Text = GettextHelper.Catalog.GetString("Device:");
            radioAddressTB.Text = GettextHelper.Catalog.GetString("Radio address:");

            uniqueIDTB.Text = GettextHelper.Catalog.GetString("Unique ID");
            linkQualityTB.Text = GettextHelper.Catalog.GetString("Link quality (last valid read):");
            radioEfficiencyTB.Text = GettextHelper.Catalog.GetString("Radio efficiency:");

            statusTB.Text = GettextHelper.Catalog.GetString("Status");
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

        /// <summary>
        /// Returning immediately without calling the base method means any mode-dependent
        /// adjustment the base class would make is skipped for this panel.
        /// </summary>
        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
            return;
        }
    }
}
