/*
 * Code-behind for a user control that only loads its XAML, passing false to the base constructor.
 */
using GalraDor.TaurusConfigurator.Shared.View;

namespace GalraDor.TaurusConfigurator.WPF.View.Status;

public partial class SiteBuildingsControl : AdaptableUserControl
{
    public SiteBuildingsControl() : base(false)
    {
        InitializeComponent();
    }
}
