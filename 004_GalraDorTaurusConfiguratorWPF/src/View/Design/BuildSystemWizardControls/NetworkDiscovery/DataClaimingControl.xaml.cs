/*
 * Shows the wizard step that reports finished data claiming. Its single label is translated right
 * after the XAML loads.
 */
using System.CodeDom.Compiler;
using System.Windows.Markup;
using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.BuildSystemWizardControls.NetworkDiscovery;

public partial class DataClaimingControl : AdaptableUserControl
{
    public DataClaimingControl()
        : base(false)
    {
        this.InitializeComponent();
        this.ApplyLocalization();
    }

    protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
    {
    }

    protected override void ApplyLocalization()
    {
        // The English text is itself the catalog lookup key, so its exact wording must match the
        // translation entries.
        this.dataClaimingCompletedSuccesfullyLabel.Text = Catalog.GetString("Data claiming completed succesfully. Please press \'Next\' to proceed with the paths definition.");
    }
}
