/*
 * Shows a wizard warning whose text depends on the WarningMessageID given at construction. The
 * parameterless constructor passes None. ApplyLocalization picks the translated sentence for the
 * stored id.
 */
using System.CodeDom.Compiler;
using System.Windows.Markup;
using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.BuildSystemWizardControls;

public partial class WarningMessageControl : AdaptableUserControl
{
    /// <summary>
    /// Set once in the constructor and read by ApplyLocalization to choose the warning text.
    /// </summary>
    private readonly WarningMessageID _messageID;

    public WarningMessageControl()
        : this(WarningMessageID.None)
    {
    }

    public WarningMessageControl(WarningMessageID messageID)
        : base(false)
    {
        this.InitializeComponent();
        // Must be assigned before ApplyLocalization runs. Otherwise the switch would see the
        // field's default value instead of the requested id.
        _messageID = messageID;

        this.ApplyLocalization();
    }

    protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
    {
    }

    protected override void ApplyLocalization()
    {
        switch (_messageID)
        {
            case WarningMessageID.NetworkDiscovery:
                this.warningMessageLabel.Text = Catalog.GetString("Please, be sure that all expanders have been set in discovery mode before continue.");
                break;
            case WarningMessageID.WakeUpLink:
                this.warningMessageLabel.Text = Catalog.GetString("Please, be sure all field devices are set into wake-up mode before continuing.");
                break;
            // None and any value without its own case share the same generic text.
            case WarningMessageID.None:
            default:
                this.warningMessageLabel.Text = Catalog.GetString("...");
                break;
        }
    }
}
