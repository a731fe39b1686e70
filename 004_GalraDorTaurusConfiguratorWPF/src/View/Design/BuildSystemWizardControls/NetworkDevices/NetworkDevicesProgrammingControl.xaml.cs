/*
 * Code-behind for the build-wizard step that confirms network-device programming has finished.
 * After loading the XAML, it sets the completion label to the catalog's translated text.
 */
using System.Windows;
using System.Windows.Controls;
using GalraDor.TaurusConfigurator.Shared.View;
using CommonServiceLocator;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.BuildSystemWizardControls.NetworkDevices
{
    /// <summary>
    /// Interaction logic for NetworkDevicesProgrammingControl.xaml
    /// </summary>
    public partial class NetworkDevicesProgrammingControl : AdaptableUserControl
    {
        #region constructors

        public NetworkDevicesProgrammingControl() : base(false)
        {
            // ApplyLocalization writes to a label that only exists after InitializeComponent.
            InitializeComponent();
            ApplyLocalization();
        }

        #endregion

        /// <summary>
        /// Only delegates to the base class.
        /// </summary>
        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
            base.AdaptUIToInteractionMode(interactionMode);
        }

        protected override void ApplyLocalization()
        {
            // The English text doubles as the catalog key for the translation lookup.
            networkDeviceProgrammingCompletedLabel.Text = GettextHelper.Catalog.GetString("Network devices programming completed");
        }
    }
}
