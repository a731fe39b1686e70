/*
 * Fills the device-information labels for an input module with translated text from the shared
 * gettext catalog. All the work happens at construction: the base class is set up, the XAML tree
 * is built, and then every label's text is assigned once. No interaction mode changes anything in
 * this view.
 */
using GalraDor.TaurusConfigurator.Shared.View;
using System.Windows;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.DeviceInfo.ChildDevices
{
    /// <summary>
    /// The Default Input Module Info Control
    /// </summary>
    public partial class DefaultInputModuleInfoControl : AdaptableUserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DefaultInputModuleInfoControl() : base(false)
        {
            // This creates the named TextBlocks from the XAML, so it must run before
            // ApplyLocalization, which writes to those fields.
            InitializeComponent();

            ApplyLocalization();
        }

        /// <summary>
        /// Apply localization
        /// </summary>
        protected override void ApplyLocalization()
        {
            // Each caption is looked up by its English source string. An entry missing from the
            // catalog shows that source string, because gettext returns the key it was given.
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
            inputShortTB.Text = GettextHelper.Catalog.GetString("Input short");
            inputOpenTB.Text = GettextHelper.Catalog.GetString("Input open");
            analogValuesTB.Text = GettextHelper.Catalog.GetString("Analog values:");
            analogStandardTB.Text = GettextHelper.Catalog.GetString("Analog Standard:");
        }

        /// <summary>
        /// Apply the mode
        /// </summary>
        /// <param name="interactionMode">interaction mode</param>
        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
            // Nothing to do
        }
    }
}
