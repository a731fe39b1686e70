/*
 * Code-behind for the build-wizard step that confirms child-device programming has finished. The
 * constructor loads the XAML and then fills the completion label with text translated through the
 * gettext catalog.
 */
using System.Windows.Controls;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.WPF;
using GalraDor.TaurusConfigurator.WPF.Services;
using CommonServiceLocator;
using GalraDor.TaurusConfigurator.Shared.View;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.BuildSystemWizardControls.ChildDevices
{
    /// <summary>
    /// Interaction logic for ChildDevicesProgrammingControl.xaml
    /// </summary>
    public partial class ChildDevicesProgrammingControl : AdaptableUserControl
    {
        #region constructors

        public ChildDevicesProgrammingControl() : base(false)
        {
            // InitializeComponent creates the label, so ApplyLocalization must come after it.
            InitializeComponent();
            ApplyLocalization();
        }

        #endregion

        /// <summary>
        /// Adds nothing to the base behaviour for any interaction mode.
        /// </summary>
        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
            base.AdaptUIToInteractionMode(interactionMode);
        }

        protected override void ApplyLocalization()
        {
            // The English source string is also the catalog key, so editing it requires a matching
            // translation entry.
            childDevicesProgrammingCompletedLabel.Text = GettextHelper.Catalog.GetString("Child devices programming completed");
        }
    }
}
