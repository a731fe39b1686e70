using System.Diagnostics;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;
using GalraDor.TaurusConfigurator.WPF;

namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
    /// <summary>
    /// Interaction logic for FloorsDialog.xaml
    /// </summary>
    public partial class FloorsDialog : AdaptableDialog
    {
        /// <summary>
        /// Constructor for the floor editor dialog
        /// </summary>
        public FloorsDialog() : base()
        {
            this.InitializeComponent();
            this.ApplyLocalization();


            // add the floors overview control
            var floorsOverview = new Design.FloorsControl();
            // The grid exists only after InitializeComponent. The overview inherits the dialog's
            // DataContext, so it also sees a view model set later.
            this.grid.Children.Add(floorsOverview);
        }


        /// <summary>
        /// Constructor with a specific view model
        /// </summary>
        /// <param name="vm"></param>
        public FloorsDialog(FloorEditorViewModel vm) : this()
        {
            Debug.Assert(vm != null);
            // This runs after the parameterless constructor, so the overview control is already in
            // the grid and picks up this view model.
            this.DataContext = vm;
        }


        /// <summary>
        /// Applies the localization to the controls.
        /// </summary>
        protected override void ApplyLocalization()
        {
            this.Title = GettextHelper.Catalog.GetString("Floors");
        }
    }
}
