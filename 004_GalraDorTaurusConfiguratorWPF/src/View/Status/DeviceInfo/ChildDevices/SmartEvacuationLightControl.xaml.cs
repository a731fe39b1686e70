/*
 * Code-behind for the smart evacuation light status panel. It builds the XAML layout, then fills
 * the panel's labels with translated text: output, fault, battery and LED test flags, charging,
 * link, substitution attempt, analog battery voltage and test status.
 */
using System.Windows;
using System.Windows.Controls;
using GalraDor.TaurusConfigurator.Localization;
using GalraDor.TaurusConfigurator.Shared.View;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.DeviceInfo.ChildDevices
{
    /// <summary>
    /// Interaction logic for SmartEvacuationLightControl.xaml
    /// </summary>
    public partial class SmartEvacuationLightControl : AdaptableUserControl
    {
        #region Fields

        private const double DEFAULT_ROW_HEIGHT = 20.0f;

        #endregion

        #region - - - - - - Constructors - - - - - -

        public SmartEvacuationLightControl() : base(false)
        {
            InitializeComponent();
            // Must run after InitializeComponent, because the named TextBlocks it writes to are
            // created and assigned by that call and would still be null before it.
            ApplyLocalization();
        }

        #endregion

        #region - - - - - - Methods - - - - - -
        #region Private
        #endregion
        #region Protected

        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
        }

        #region Localization

        protected override void ApplyLocalization()
        {
            // Each label is looked up in the gettext catalog by its English text, so changing a
            // string here also changes the key translators must match.
            statusTB.Text = GettextHelper.Catalog.GetString("Status:");
            outputActivatedTB.Text = GettextHelper.Catalog.GetString("Output activated");
            faultTB.Text = GettextHelper.Catalog.GetString("Fault");
            lastTestFunctionBatteryTB.Text = GettextHelper.Catalog.GetString("Last test function battery fault");
            lastTestDurationBatteryTB.Text = GettextHelper.Catalog.GetString("Last test duration battery fault");
            lastTestLedTB.Text = GettextHelper.Catalog.GetString("Last test LED fault");
            batteryChargerTB.Text = GettextHelper.Catalog.GetString("Battery charger fault");
            batteryChargingTB.Text = GettextHelper.Catalog.GetString("Battery charging");
            linkTB.Text = GettextHelper.Catalog.GetString("Link");
            substitutionAttemptTB.Text = GettextHelper.Catalog.GetString("Substitution Attempt");
            analogValuesTB.Text = GettextHelper.Catalog.GetString("Analog values:");
            batteryVoltageTB.Text = GettextHelper.Catalog.GetString("Battery voltage:");
            testStatusTB.Text = GettextHelper.Catalog.GetString("Test status:");

        }

        #endregion
        #endregion
        #region Public
        #endregion
        #endregion
    }
}
