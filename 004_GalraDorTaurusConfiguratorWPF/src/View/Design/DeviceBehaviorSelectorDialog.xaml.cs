/*
 * Window that hosts device behaviour selection. It localizes its title, and its second constructor
 * sets the main window as owner and binds the given view model.
 */
using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;
using System.Diagnostics;
using System.Windows.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
    /// <summary>
    /// Логика взаимодействия для DeviceBehaviorSelectorDialog.xaml
    /// </summary>
    public partial class DeviceBehaviorSelectorDialog : AdaptableDialog
    {
        public DeviceBehaviorSelectorDialog()
        {
            InitializeComponent();
            ApplyLocalization();
        }

        /// <summary>
        /// Chains to the parameterless constructor, so layout and title exist before Owner and
        /// DataContext are set. The asserts run only in debug builds.
        /// </summary>
        public DeviceBehaviorSelectorDialog(MainWindow mainWindow, DeviceBehaviorSelectorViewModel vm) : this()
        {
            Debug.Assert(mainWindow != null);
            Debug.Assert(vm != null);

            Owner = mainWindow;
            DataContext = vm;
        }

        protected override void ApplyLocalization()
        {
            Title = Catalog.GetString("Select device behaviour");
        }
    }
}
