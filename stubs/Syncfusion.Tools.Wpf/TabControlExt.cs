// Stand-in for Syncfusion.Tools.Wpf (not served here): the tab control of the main window's
// sidebar and of the value views. A plain WPF TabControl that also reports each change of the
// selected tab with the old and new tab.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Syncfusion.Windows.Tools.Controls;

public delegate void SelectedItemChangedEventHandler(object sender, SelectedItemChangedEventArgs e);

public class SelectedItemChangedEventArgs : EventArgs
{
    public SelectedItemChangedEventArgs(object oldSelectedItem, object newSelectedItem)
    {
        OldSelectedItem = oldSelectedItem;
        NewSelectedItem = newSelectedItem;
    }

    public object OldSelectedItem { get; }

    public object NewSelectedItem { get; }
}

public class TabControlExt : TabControl
{
    public event SelectedItemChangedEventHandler SelectedItemChangedEvent;

    protected override void OnSelectionChanged(SelectionChangedEventArgs e)
    {
        base.OnSelectionChanged(e);

        object oldItem = e.RemovedItems.Count > 0 ? e.RemovedItems[0] : null;
        object newItem = e.AddedItems.Count > 0 ? e.AddedItems[0] : null;
        SelectedItemChangedEvent?.Invoke(this, new SelectedItemChangedEventArgs(oldItem, newItem));
    }
}

public class TabItemExt : TabItem
{
    public static readonly DependencyProperty ImageWidthProperty = DependencyProperty.Register(nameof(ImageWidth), typeof(double), typeof(TabItemExt));
    public static readonly DependencyProperty ImageHeightProperty = DependencyProperty.Register(nameof(ImageHeight), typeof(double), typeof(TabItemExt));

    public double ImageWidth { get => (double)GetValue(ImageWidthProperty); set => SetValue(ImageWidthProperty, value); }

    public double ImageHeight { get => (double)GetValue(ImageHeightProperty); set => SetValue(ImageHeightProperty, value); }
}
