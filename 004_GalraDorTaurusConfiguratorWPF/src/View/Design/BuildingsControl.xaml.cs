using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using GalraDor.TaurusConfigurator.WPF.View.Controls;
#pragma warning disable CS0105 // Using directive appeared previously in this namespace
using System.Text;
using System.Windows;
using System.Windows.Controls;
#pragma warning restore CS0105 // Using directive appeared previously in this namespace

namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
    /// <summary>
    /// Interaction logic for BuildingsControl.xaml
    /// </summary>
    public partial class BuildingsControl : AdaptableUserControl
    {
        public BuildingsControl()
            : base(false)
        {
            InitializeComponent();

            ApplyLocalization();
        }

        /// <summary>
        /// The two toolbar buttons get tooltips for adding and removing buildings, the label and
        /// the apply, OK and cancel buttons their text. This must run after InitializeComponent,
        /// which creates the named elements.
        /// </summary>
        protected override void ApplyLocalization()
        {
            addFloorButton.ToolTip = Catalog.GetString("Add building");
            removeFloorButton.ToolTip = Catalog.GetString("Remove building");
            descriptionTB.Text = Catalog.GetString("Description:");
            applyButton.Content = Catalog.GetString("Apply");
            okButton.Content = Catalog.GetString("OK");
            cancelButton.Content = Catalog.GetString("Cancel");
        }
    }
}
