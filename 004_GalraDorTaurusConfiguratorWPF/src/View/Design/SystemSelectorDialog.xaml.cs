/*
 * A dialog for choosing a system, which binds to a SystemSelectorViewModel and shows a translated
 * title.
 */
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
    /// <summary>
    /// Interaction logic for SystemSelectorDialog.xaml
    /// </summary>
    public partial class SystemSelectorDialog : AdaptableDialog
    {
        public SystemSelectorDialog()
        {
            InitializeComponent();
            ApplyLocalization();  
        }

        /// <summary>
        /// Chains to this() so the layout and title exist before the DataContext is set.
        /// </summary>
        public SystemSelectorDialog(SystemSelectorViewModel vm)
            :this()
        {
            // Debug.Assert runs only in debug builds, so release builds accept a null view model.
            Debug.Assert(vm != null);
            this.DataContext = vm;
        }

        protected override void ApplyLocalization()
        {
            Title = Catalog.GetString("Select system");
        }
    }
}
