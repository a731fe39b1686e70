/*
 * Sets the fixed captions of a network-device status panel that, unlike the evacuation hub panel,
 * also labels link quality and the primary and backup paths. The constructor creates the elements
 * first and then sets their texts.
 */
using System.Windows;
using GalraDor.TaurusConfigurator.Shared.View;
using System.Windows.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.DeviceInfo.NetworkDevices
{
    public partial class ExpanderMark2InfoControl : AdaptableUserControl
    {
        public ExpanderMark2InfoControl() : base(false)
        {
            // InitializeComponent must run first so the named label fields exist before
            // ApplyLocalization writes to them.
            this.InitializeComponent();
            this.ApplyLocalization();
        }

        /// <summary>
        /// Empty override, so interaction mode has no effect on this panel.
        /// </summary>
        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
        }

        /// <summary>
        /// Only caption texts are set here, and each string literal doubles as its catalog key.
        /// </summary>
        protected override void ApplyLocalization()
        {
            deviceTB.Text = GettextHelper.Catalog.GetString("Device:");
            radioAddressTB.Text = GettextHelper.Catalog.GetString("Radio address:");
            uniqueIDTB.Text = GettextHelper.Catalog.GetString("Unique ID");
            linkQualityTB.Text = GettextHelper.Catalog.GetString("Link quality (last valid read)");
            primaryPathTB.Text = GettextHelper.Catalog.GetString("Primary path");
            backupPathTB.Text = GettextHelper.Catalog.GetString("Backup path");
            tamperTB.Text = GettextHelper.Catalog.GetString("Tamper");
            generalFaultTB.Text = GettextHelper.Catalog.GetString("General fault");
            fatalFaultTB.Text = GettextHelper.Catalog.GetString("Fatal fault");
            psuFaultTB.Text = GettextHelper.Catalog.GetString("PSU mains fault");
            psuBatteryFaultTB.Text = GettextHelper.Catalog.GetString("PSU battery fault");
            linkTB.Text = GettextHelper.Catalog.GetString("Link");
            substitutionAttemptTB.Text = GettextHelper.Catalog.GetString("Substitution Attempt");
        }
    }
}
