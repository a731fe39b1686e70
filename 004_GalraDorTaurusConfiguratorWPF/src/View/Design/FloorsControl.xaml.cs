/*
 * Floors panel with add and remove floor buttons. It localizes their tooltips when built and sizes
 * the bottom bar's icons to suit the interaction mode.
 */
using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using System.Windows.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
    /// <summary>
    /// Логика взаимодействия для FloorsControl.xaml
    /// </summary>
    public partial class FloorsControl : AdaptableUserControl
    {
        public FloorsControl() : base(false)
        {
            InitializeComponent();
            ApplyLocalization();
        }
        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
            // Icon sizing is left to BottomBarHelper, which gets the bar and the current mode.
            BottomBarHelper.SetIconSize(bottomBar, interactionMode);
        }

        protected override void ApplyLocalization()
        {
            addFloorButton.ToolTip = Catalog.GetString("Add floor");
            removeFloorButton.ToolTip = Catalog.GetString("Remove floor");
        }
    }
}
