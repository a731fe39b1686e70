using GalraDor.TaurusConfigurator.Shared.View;
using System.Windows.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View.Controls.CommonWizard
{
    /// <summary>
    /// Interaction logic for SystemsSelectorControl.xaml
    /// </summary>
    public partial class SystemsSelectorControl : AdaptableUserControl
    {
        /// <summary>
        /// Constructor of <see cref="SystemsSelectorControl"/>
        /// </summary>
        public SystemsSelectorControl() : base(false)
        {
            // The CheckListBox of systems is declared in XAML; its items and checked state are
            // supplied from outside this class.
            InitializeComponent();
        }
    }
}
