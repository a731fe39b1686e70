/*
 * Lists the current system's devices that have no floor and lets the user drag them out with mouse
 * or touch. On load it takes the design view model from the "Locator" resource, filters the
 * "DevicesViewSource" view, and subscribes to design changes; unloading removes that subscription.
 * A new current system re-runs the filter, and a current device outside the filtered list clears
 * the selection. A drag starts from the list item under the pointer and carries the item's content
 * under the DeviceViewModel type.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Shared.View;
using GalraDor.TaurusConfigurator.WPF.ViewModel;

namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
  public partial class UnassignedDevicesControl
  {
    #region Attributes

    /// <summary>
    /// The start element of a touch drag is kept on this App instance, not in the control.
    /// </summary>
    private App _ownerApp;

    private DesignViewModel _designVM;

    /// <summary>
    /// Assigned in UserControl_Loaded before the design PropertyChanged handler is attached.
    /// </summary>
    private ICollectionView _sourceView;

    #endregion


    #region Constructors

    public UnassignedDevicesControl()
      : base(false)
    {
      InitializeComponent();
    }
    #endregion


    #region Methods

    protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
    {
    }


    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
      _ownerApp = (App)Application.Current;

      // Retrieve resource that acts as source...
      CollectionViewSource source = (CollectionViewSource)FindResource("DevicesViewSource");

      // Memorize view model...
      ViewModelLocator locator = (ViewModelLocator)FindResource("Locator");
      _designVM = locator.Design;

      // Add filter function
      _sourceView = CollectionViewSource.GetDefaultView(source.View);

      if (_sourceView != null)
      {
        // Keeps a device only when FloorID is null and its SystemID matches the current system's.
        // Example: a device with SystemID 5 and no floor is shown while the current SystemID is 5
        // and hidden once it gets a floor. Items that are not devices are dropped, and so is
        // everything while there is no current system.
        _sourceView.Filter = new Predicate<object>(
          d =>
          {
            if (d is DeviceViewModel device)
            {
              if (_designVM.CurrentSystem != null)
              {
                if (device.FloorID == null && (device.System.Model.SystemID == _designVM.CurrentSystem.Model.SystemID))
                {
                  return true;
                }
              }
            }

            return false;
          });
      }

      // Attached on each Loaded and detached on each Unloaded, so re-adding the control to the
      // tree does not stack handlers.
      _designVM.PropertyChanged += _Design_PropertyChanged;
    }


    private void UserControl_Unloaded(object sender, RoutedEventArgs e)
    {
      _designVM.PropertyChanged -= _Design_PropertyChanged;
    }


    private void _Design_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        case nameof(_designVM.CurrentSystem):
        {
          // The filter reads CurrentSystem each time it runs, so a new system needs an explicit
          // Refresh to be applied.
          _sourceView.Refresh();
          break;
        }

        case nameof(_designVM.CurrentDevice):
        {
          // Contains tests the filtered view, so selecting a device that has a floor or belongs to
          // another system clears this list's selection.
          if (!_sourceView.Contains(_designVM.CurrentDevice))
          {
            devicesListView.UnselectAll();
          }
          break;
        }

        default:
          break;
      }
    }


    private void ListView_MouseDown(object sender, MouseButtonEventArgs e)
    {
      if (sender is ListView listView)
      {
        // Important: Unselect list item only if user strikes free list area!
        HitTestResult hitTestResult = VisualTreeHelper.HitTest(this, e.GetPosition(this));

        if (hitTestResult.VisualHit.GetType() != typeof(ListBoxItem))
        {
          listView.UnselectAll();
        }
      }
    }


    private void ListView_MouseMove(object sender, MouseEventArgs e)
    {
      if (sender is ListView listView)
      {
        if (e.LeftButton == MouseButtonState.Pressed)
        {
          // DoDragDrop runs synchronously until the drop ends, so holding the button while moving
          // does not start overlapping drags.
          _TryBeginDragDrop(sender, (DependencyObject)e.OriginalSource);
        }
      }
    }


    private void ListView_TouchDown(object sender, TouchEventArgs e)
    {
      if (sender is ListView)
      {
        // Remembers the first touched element, because later TouchMove events may report a
        // different source; e.Handled is set only when a list item was hit.
        _ownerApp.TouchDragDropSource = (DependencyObject)e.OriginalSource;
        ListViewItem lvi = DependencyObjectHelper.FindAncestor<ListViewItem>(_ownerApp.TouchDragDropSource);

        if (lvi != null)
        {
          lvi.IsSelected = true;

          e.Handled = true;
        }
      }
    }


    private void ListView_TouchMove(object sender, TouchEventArgs e)
    {
      // Continues only while a touch start element is recorded on the App.
      if ((_ownerApp.TouchDragDropSource != null) && (sender is ListView))
      {
        _TryBeginDragDrop(sender, _ownerApp.TouchDragDropSource);
        e.Handled = true;
      }
    }


    /// <summary>
    /// Walks up from the hit element to its ListViewItem, so pressing on text inside an item still
    /// drags that item, while empty list space starts nothing. Drop targets must request the
    /// DeviceViewModel type as the data format.
    /// </summary>
    private void _TryBeginDragDrop(object source, DependencyObject originalSource)
    {
      if (source is ListView listView)
      {
        // Is user over "real" list view item?
        ListViewItem lvi = DependencyObjectHelper.FindAncestor<ListViewItem>(originalSource);

        if (lvi != null)
        {
          // Start drag and drop operation...
          DataObject dragData = new DataObject();

          // Set data: Device...
          dragData.SetData(typeof(DeviceViewModel), lvi.Content);

          // Start drag and drop operation...
          DragDrop.DoDragDrop(lvi, dragData, DragDropEffects.Move);
        }
      }
    }
    #endregion
  }
}
