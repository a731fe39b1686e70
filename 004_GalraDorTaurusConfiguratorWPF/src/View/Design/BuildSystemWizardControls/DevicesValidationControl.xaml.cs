/*
 * Sets up a wizard page whose grid lists each device's name, description, radio address, virtual
 * address and result, with all five column headers translated through the gettext catalog once the
 * XAML has loaded.
 */
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Windows.Markup;
using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.BuildSystemWizardControls;

public partial class DevicesValidationControl : AdaptableUserControl
{
    public DevicesValidationControl()
        : base(false)
    {
        this.InitializeComponent();
        // Must run after InitializeComponent, because the column fields it writes to exist only
        // once the XAML has been loaded.
        this.ApplyLocalization();
    }

    protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
    {
    }

    protected override void ApplyLocalization()
    {
        this.nameColumn.HeaderText = Catalog.GetString("Name");
        this.descriptionColumn.HeaderText = Catalog.GetString("Description");
        this.radioAddressColumn.HeaderText = Catalog.GetString("Radio address");
        this.virtualAddressColumn.HeaderText = Catalog.GetString("Virtual address");
        this.resultColumn.HeaderText = Catalog.GetString("Result");
    }
}
