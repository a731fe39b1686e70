/*
 * Collapses the floors tab control while the context view model's FilteredFloors is empty and
 * shows it otherwise. On each DataContext swap the PropertyChanged subscription moves from the old
 * view model to the new one, so only the current context drives visibility. Interaction-mode
 * changes are ignored.
 */
using System.ComponentModel;
using System.Windows;

using GalraDor.TaurusConfigurator.Shared.View;
using GalraDor.TaurusConfigurator.WPF.ViewModel;

namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
  public partial class SiteFloorsControl
  {
    #region Constructors

    public SiteFloorsControl()
      : base(false)
    {
      InitializeComponent();
    }

    #endregion


    #region Methods

    protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
    {
    }


    /// <summary>
    /// Detaching from the old view model stops a replaced context from toggling this control and
    /// from keeping it referenced through the event.
    /// </summary>
    private void AdaptableUserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      if (e.OldValue is BaseContextViewModel oldVM)
      {
        oldVM.PropertyChanged -= BaseContextViewModel_PropertyChanged;
      }

      if (e.NewValue is BaseContextViewModel newVM)
      {
        newVM.PropertyChanged += BaseContextViewModel_PropertyChanged;
      }
    }


    /// <summary>
    /// Visibility is updated only when FilteredFloors raises a change, not when the DataContext is
    /// first assigned.
    /// </summary>
    private void BaseContextViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (sender is BaseContextViewModel viewModel && e.PropertyName == nameof(viewModel.FilteredFloors) )
      {
        if (viewModel.FilteredFloors.IsEmpty)
        {
          siteFloorsTabControl.Visibility = Visibility.Collapsed;
        }
        else
        {
          siteFloorsTabControl.Visibility = Visibility.Visible;
        }
      }
    }
    #endregion
  }
}
