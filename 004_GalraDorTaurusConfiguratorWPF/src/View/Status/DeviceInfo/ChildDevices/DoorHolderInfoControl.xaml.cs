/*
 * Code-behind for the door-holder status panel. The constructor loads the XAML layout and then
 * fills every caption with translated text from the gettext `Catalog`. Interaction-mode changes
 * leave the panel as it is.
 */
using GalraDor.TaurusConfigurator.Shared.View;
using System.Windows;
using System.Windows.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.DeviceInfo.ChildDevices
{
    using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

    /// <summary>
    /// Logica di interazione per DoorHolderInfoControl.xaml
    /// </summary>
    public partial class DoorHolderInfoControl : AdaptableUserControl
    {
        #region Private Fields

        private const double DEFAULT_ROW_HEIGHT = 24d;

        #endregion Private Fields

        #region Constructors

        public DoorHolderInfoControl () : base(false)
        {
            // This must run before ApplyLocalization, because the caption fields that method
            // writes to are created when the XAML is loaded. Swapping the two calls would leave
            // those fields null.
            InitializeComponent();
            ApplyLocalization();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Each caption is looked up with its English wording as the gettext key. Editing a string
        /// here changes the key that translators must match, so keep catalog entries in step.
        /// </summary>
        protected override void ApplyLocalization ()
        {
            deviceTB.Text = Catalog.GetString ($"Device:");
            radioAddressTB.Text = Catalog.GetString ($"Radio address:");
            uniqueIDTB.Text = Catalog.GetString ($"Unique ID");
            linkQualityTB.Text = Catalog.GetString ($"Link quality (last valid read):");
            radioEfficiencyTB.Text = Catalog.GetString ($"Radio efficiency:");
            statusTB.Text = Catalog.GetString ($"Status");
            outputActivatedTB.Text = Catalog.GetString ($"Output Activated");
            doorReleasedTB.Text = Catalog.GetString ($"Door released");
            tamperTB.Text = Catalog.GetString ($"Tamper");
            faultTB.Text = Catalog.GetString ($"Fault");
            magnetFaultTB.Text = Catalog.GetString ($"Magnet fault");
            remoteSwitchFaultTB.Text = Catalog.GetString ($"Remote switch fault");
            batteryATB.Text = Catalog.GetString ($"Battery A");
            batteryBTB.Text = Catalog.GetString ($"Battery B");
            linkTB.Text = Catalog.GetString ($"Link");
            substitutionAttemptTB.Text = Catalog.GetString ($"Substitution Attempt");
        }

        /// <summary>
        /// Intentionally empty: the panel shows the same content in every interaction mode.
        /// </summary>
        protected override void AdaptUIToInteractionMode (InteractionMode interactionMode)
        {
        }

        #endregion Methods
    }
}
