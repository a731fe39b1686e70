/*
 * Code-behind for the floors step; it only loads its markup.
 */
namespace GalraDor.TaurusConfigurator.WPF.View.Design.ReportWizard
{
    public partial class FloorsSelectorControl
    {
        public FloorsSelectorControl() : base(false)
        {
            this.InitializeComponent();
        }
    }
}
