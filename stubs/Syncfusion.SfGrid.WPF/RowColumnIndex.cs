// Stand-in for Syncfusion.SfGrid.WPF's scroll-axis types (not served here); BuildSystemWizard
// imports this namespace. A cell position in a grid.
namespace Syncfusion.UI.Xaml.ScrollAxis;

public struct RowColumnIndex
{
    public RowColumnIndex(int rowIndex, int columnIndex)
    {
        RowIndex = rowIndex;
        ColumnIndex = columnIndex;
    }

    public int RowIndex { get; }

    public int ColumnIndex { get; }
}
