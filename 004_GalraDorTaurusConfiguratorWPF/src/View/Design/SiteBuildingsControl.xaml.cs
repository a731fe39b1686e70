/*
 * Code-behind for a user control built on AdaptableUserControl that adds nothing beyond loading
 * its XAML layout.
 */
using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
    /// <summary>
    /// Interaction logic for SiteBuildingsControl.xaml
    /// </summary>
    public partial class SiteBuildingsControl : AdaptableUserControl
    {
        public SiteBuildingsControl()
            :  base(false)
        {
            InitializeComponent();
        }
    }
}
