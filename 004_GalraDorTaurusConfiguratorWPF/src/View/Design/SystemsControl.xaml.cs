/*
 * Code-behind for a systems control whose bottom bar icons resize with the interaction mode and
 * whose add, remove and acquire buttons get translated tooltips.
 */
using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using Syncfusion.Windows.Tools.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
    /// <summary>
    /// Interaction logic for SystemsControl.xaml
    /// </summary>
    public partial class SystemsControl : AdaptableUserControl
    {
        public SystemsControl()
            :  base(false)
        {
            InitializeComponent();
            // Runs after InitializeComponent because it writes to the named buttons that call
            // creates.
            ApplyLocalization();
        }

        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
            // Hands the bar's icon sizing to BottomBarHelper for the current mode.
            BottomBarHelper.SetIconSize(bottomBar, interactionMode);
        }

        protected override void ApplyLocalization()
        {
            addSystemButton.ToolTip = Catalog.GetString("Add system");
            removeSystemButton.ToolTip = Catalog.GetString("Remove system");
            acquireSystemButton.ToolTip = Catalog.GetString("Acquire system");
        }
    }
}
