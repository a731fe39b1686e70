// Stand-in for Syncfusion.Tools.Wpf (not served here): the list controls of the editors and
// wizards, plain WPF ComboBox and ListBox. CheckListBox is a multiple-selection ListBox whose
// checked (selected) items are kept in step with the list bound to its SelectedItems.
using System.Collections;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace Syncfusion.Windows.Tools.Controls;

public class ComboBoxAdv : ComboBox
{
}

public class CheckListBox : ListBox
{
    public static new readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register(nameof(SelectedItems), typeof(IList), typeof(CheckListBox),
        new PropertyMetadata(null, (d, e) => ((CheckListBox)d).SelectedItems_Changed(e.OldValue as INotifyCollectionChanged, e.NewValue as INotifyCollectionChanged)));

    private bool _syncing;

    public CheckListBox()
    {
        SelectionMode = SelectionMode.Multiple;
    }

    public new IList SelectedItems { get => (IList)GetValue(SelectedItemsProperty); set => SetValue(SelectedItemsProperty, value); }

    private void SelectedItems_Changed(INotifyCollectionChanged oldList, INotifyCollectionChanged newList)
    {
        if (oldList != null)
        {
            oldList.CollectionChanged -= SelectedItems_CollectionChanged;
        }

        if (newList != null)
        {
            newList.CollectionChanged += SelectedItems_CollectionChanged;
        }

        SelectedItems_CollectionChanged(null, null);
    }

    private void SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        if (!_syncing && SelectedItems != null)
        {
            _syncing = true;
            SetSelectedItems(SelectedItems);
            _syncing = false;
        }
    }

    protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
    {
        base.OnItemsSourceChanged(oldValue, newValue);
        SelectedItems_CollectionChanged(null, null);
    }

    /// <summary>
    /// A user's check or uncheck reaches the bound list; items leaving with the item source don't.
    /// </summary>
    protected override void OnSelectionChanged(SelectionChangedEventArgs e)
    {
        base.OnSelectionChanged(e);
        if (_syncing || SelectedItems == null)
        {
            return;
        }

        _syncing = true;
        foreach (object item in e.RemovedItems)
        {
            if (Items.Contains(item))
            {
                SelectedItems.Remove(item);
            }
        }

        foreach (object item in e.AddedItems)
        {
            if (!SelectedItems.Contains(item))
            {
                SelectedItems.Add(item);
            }
        }

        _syncing = false;
    }
}
