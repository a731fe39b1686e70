/*
 * Shows the wizard step that reports finished topology programming. Its completion label is
 * translated once the XAML loads.
 */
using System.CodeDom.Compiler;
using System.Windows.Markup;
using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.BuildSystemWizardControls.NetworkDiscovery;

public partial class TopologyProgrammingControl : AdaptableUserControl
{
    public TopologyProgrammingControl()
        : base(false)
    {
        this.InitializeComponent();
        this.ApplyLocalization();
    }

    protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
    {
        // Unlike the other pages, this override defers to the base implementation, so any per-mode
        // behaviour of the base class still applies.
        base.AdaptUIToInteractionMode(interactionMode);
    }

    protected override void ApplyLocalization()
    {
        this.topologyProgrammingCompletedLabel.Text = Catalog.GetString("Topology programming completed");
    }

}
