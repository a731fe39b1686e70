/*
 * User control for adding devices, with a quantity field. It localizes the quantity label and the
 * OK and Cancel captions once, after loading its layout.
 */
using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;
using System.Windows.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
    /// <summary>
    /// Логика взаимодействия для DeviceSelectorControl.xaml
    /// </summary>
    public partial class DeviceSelectorControl : AdaptableUserControl
    {
        public DeviceSelectorControl() : base(false)
        {
            InitializeComponent();
            ApplyLocalization();
        }

        /// <summary>
        /// Runs from the constructor after InitializeComponent, when the named elements exist.
        /// </summary>
        protected override void ApplyLocalization()
        {
            quantityTB.Text = Catalog.GetString("Quantity:");
            okButton.Content = Catalog.GetString("OK");
            cancelButton.Content = Catalog.GetString("Cancel");
        }

        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
        }
    }
}
