/*
 * Sets up a resizable dialog titled "Network map" whose second constructor takes a view model as
 * its data context. That constructor chains to the parameterless one, so the components, grip
 * resizing and localized title all exist before DataContext is assigned.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using System.Diagnostics;
#pragma warning disable CS0105 // Using directive appeared previously in this namespace
using System.Text;
using System.Windows;
using System.Windows.Controls;
#pragma warning restore CS0105 // Using directive appeared previously in this namespace

namespace GalraDor.TaurusConfigurator.WPF.View.Dialogs
{
    /// <summary>
    /// Interaction logic for LogicalDiagramDialog.xaml
    /// </summary>
    public partial class LogicalDiagramDialog : AdaptableDialog
    {
        public LogicalDiagramDialog()
        {
            InitializeComponent();

            ResizeMode = System.Windows.ResizeMode.CanResizeWithGrip;

            ApplyLocalization();
        }

        public LogicalDiagramDialog(IBaseContextViewModel context)
            : this()
        {
            // The assert only fires in debug builds; a release build accepts a null context and
            // the dialog shows with no data context.
            Debug.Assert(context != null);
            DataContext = context;
        }

        protected override void ApplyLocalization()
        {
            Title = Catalog.GetString("Network map");
        }
    }
}
