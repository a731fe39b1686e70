using GalraDor.TaurusConfigurator.Shared.View;

namespace GalraDor.TaurusConfigurator.WPF.View.Controls.CommonWizard
{
    /// <summary>
    /// Interaction logic for AdditionalNotesControl.xaml
    /// </summary>
    public partial class AdditionalNotesControl : AdaptableUserControl
    {
        /// <summary>
        /// Constructor of <see cref="AdditionalNotesControl"/>
        /// </summary>
        public AdditionalNotesControl() : base(false)
        {
            // The notes text box is declared entirely in XAML; this control has no logic of its
            // own beyond loading it.
            InitializeComponent();
        }
    }
}
