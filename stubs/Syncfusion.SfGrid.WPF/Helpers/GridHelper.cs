// Stand-in for Syncfusion.SfGrid.WPF's grid helpers (not served here). The stand-in grid draws no
// rows panel, so a grid has a VisualContainer only where a template puts one.
using System.Windows;
using System.Windows.Media;

namespace Syncfusion.UI.Xaml.Grid.Helpers;

public static class GridHelper
{
    /// <summary>
    /// The first VisualContainer in the grid's visual tree, or null.
    /// </summary>
    public static VisualContainer GetVisualContainer(this SfDataGrid grid)
    {
        return Find(grid);
    }

    private static VisualContainer Find(DependencyObject element)
    {
        for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
        {
            DependencyObject child = VisualTreeHelper.GetChild(element, i);
            VisualContainer found = child as VisualContainer ?? Find(child);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
