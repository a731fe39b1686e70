/*
 * Shows the site's floor tabs and hides them whenever the bound context reports an empty
 * FilteredFloors. It follows the DataContext, moving its PropertyChanged subscription from the old
 * BaseContextViewModel to the new one.
 */
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using System.Windows;

namespace GalraDor.TaurusConfigurator.WPF.View.Status
{
    /// <summary>
    /// Interaction logic for SiteFloorsControl.xaml
    /// </summary>
    public partial class SiteFloorsControl
    {
        #region Constructors
        public SiteFloorsControl() : base(false)
        {
            this.InitializeComponent();
        }
        #endregion Constructors

        #region UserControl
        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
            // Nothing to adapt.
        }
        #endregion UserControl

        #region Event handlers
        void AdaptableUserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Unsubscribing keeps a replaced view model from still driving this control's
            // visibility and from holding a reference to the control through the handler.
            if (e.OldValue is BaseContextViewModel oldVM)
            {
                oldVM.PropertyChanged -= this.BaseContextViewModel_PropertyChanged;
            }

            if (e.NewValue is BaseContextViewModel newVM)
            {
                newVM.PropertyChanged += this.BaseContextViewModel_PropertyChanged;
            }
        }

        private void BaseContextViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only FilteredFloors notifications from a BaseContextViewModel matter here. Hidden,
            // unlike Collapsed, keeps the tab control's layout space while it shows nothing.
            if (sender is BaseContextViewModel baseContext && e.PropertyName == nameof(BaseContextViewModel.FilteredFloors))
            {
                if (baseContext.FilteredFloors.IsEmpty)
                {
                    this.siteFloorsTabControl.Visibility = Visibility.Hidden;
                }
                else
                {
                    this.siteFloorsTabControl.Visibility = Visibility.Visible;
                }
            }
        }
        #endregion Event handlers
    }
}
