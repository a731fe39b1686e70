/*
 * Sets the fixed captions of an evacuation light status panel, covering its fault, battery and
 * test fields, to translated strings. The constructor creates the elements declared in XAML first
 * and only then calls ApplyLocalization, which writes one Catalog lookup into each named caption.
 * The interaction mode hook is overridden but does nothing.
 */
using static GalraDor.TaurusConfigurator.WPF.GettextHelper; using GalraDor.TaurusConfigurator.Shared.View; using System.Windows.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.DeviceInfo.ChildDevices
{
    /// <summary>
    /// Interaction logic for DefaultSmartEvacuationLightInfoControl.xaml
    /// </summary>
    public partial class DefaultSmartEvacuationLightInfoControl : AdaptableUserControl
    {
        public DefaultSmartEvacuationLightInfoControl() : base(false)
        {
            // Creates the named caption elements that ApplyLocalization writes to; swapping these
            // two calls would leave those fields null and fail on the first assignment.
            this.InitializeComponent();

            this.ApplyLocalization();
        }

        protected override void ApplyLocalization()
        {
            // Catalog.GetString keys on the exact English literal, falling back to it when the
            // current language has no entry. Changing any string here therefore also changes which
            // translation is found. Some literals here repeat those of the output module panel, so
            // both controls resolve to the same translated text for them.
            this.deviceTB.Text = Catalog.GetString("Device:");
            this.radioAddressTB.Text = Catalog.GetString("Radio address:");
            this.uniqueIDTB.Text = Catalog.GetString("Unique ID");
            this.linkQualityTB.Text = Catalog.GetString("Link quality (last valid read):");
            this.radioEfficiencyTB.Text = Catalog.GetString("Radio efficiency:");
            this.statusTB.Text = Catalog.GetString("Status");
            this.outputActivatedTB.Text = Catalog.GetString("Output activated");
            this.emergencyModeTB.Text = Catalog.GetString("Emergency mode");
            this.faultTB.Text = Catalog.GetString("Fault");
            this.linkTB.Text = Catalog.GetString("Link");
            this.substitutionAttemptTB.Text = Catalog.GetString("Substitution Attempt");
            this.lastTestFunctionBatteryTB.Text = Catalog.GetString("Last test function battery fault");
            this.lastTestDurationBatteryTB.Text = Catalog.GetString("Last test duration battery fault");
            this.lastTestLedTB.Text = Catalog.GetString("Last test LED fault");
            this.controlGearTB.Text = Catalog.GetString("Control gear fault");
            this.batteryChargerTB.Text = Catalog.GetString("Battery charger fault");
            this.batteryChargingTB.Text = Catalog.GetString("Battery charging");
            this.analogValuesTB.Text = Catalog.GetString("Analog values:");
            this.batteryVoltageTB.Text = Catalog.GetString("Battery voltage:");
            this.testStatusTB.Text = Catalog.GetString("Test status:");
        }

        /// <summary>
        /// No behaviour: this panel shows the same content whatever interaction mode is passed in.
        /// </summary>
        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
        }
    }
}
