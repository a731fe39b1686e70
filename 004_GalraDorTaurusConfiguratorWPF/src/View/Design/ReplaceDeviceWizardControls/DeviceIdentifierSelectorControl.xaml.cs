/*
 * Code-behind for a wizard control whose content is defined entirely in its XAML. The
 * interaction-mode hook is overridden with an empty body, so a mode change leaves this control's
 * UI as it is.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using System.Windows;
using System.Windows.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.ReplaceDeviceWizardControls
{
    public partial class DeviceIdentifierSelectorControl : AdaptableUserControl
    {
        public DeviceIdentifierSelectorControl() : base(false)
        {
            InitializeComponent();
        }

        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
        }
    }
}
