/*
 * User control with OK and Cancel buttons for choosing a device behaviour. It localizes the button
 * captions when built and makes no layout change for any interaction mode.
 */
using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;
using System.Windows.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
    /// <summary>
    /// Логика взаимодействия для DeviceBehaviorSelectorControl.xaml
    /// </summary>
    public partial class DeviceBehaviorSelectorControl : AdaptableUserControl
    {
        public DeviceBehaviorSelectorControl() : base(false)
        {
            InitializeComponent();
            // Captions are set after InitializeComponent, because the named buttons are created
            // there.
            okButton.Content = Catalog.GetString("OK");
            cancelButton.Content = Catalog.GetString("Cancel");
        }

        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
        }
    }
}
