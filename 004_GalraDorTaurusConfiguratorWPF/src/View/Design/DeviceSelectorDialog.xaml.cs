/*
 * Add devices window. It localizes its title, and its second constructor sets the main window as
 * owner and binds the given device selector view model.
 */
using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;
using System.Diagnostics;
using System.Windows.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
    /// <summary>
    /// Логика взаимодействия для DeviceSelectorDialog.xaml
    /// </summary>
    public partial class DeviceSelectorDialog : AdaptableDialog
    {
        public DeviceSelectorDialog()
        {
            InitializeComponent();
            ApplyLocalization();
        }

        /// <summary>
        /// Chains to the parameterless constructor, so layout and title exist before Owner and
        /// DataContext are set.
        /// </summary>
        public DeviceSelectorDialog(MainWindow mainWindow, DeviceSelectorViewModel vm) : this()
        {
            Debug.Assert(mainWindow != null);
            Debug.Assert(vm != null);

            Owner = mainWindow;
            DataContext = vm;
        }

        protected override void ApplyLocalization()
        {
            Title = Catalog.GetString("Add devices");
        }
    }
}
