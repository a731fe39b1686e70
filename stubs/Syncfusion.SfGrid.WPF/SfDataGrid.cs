// Stand-in for Syncfusion.SfGrid.WPF (not served here): the data grids of the events log, the
// validation and device lists. A plain WPF control holding its items, selection and column
// definitions as dependency properties; it draws no rows. View is the items' collection view,
// which the Excel and PDF exports read.
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.UI.Xaml.Grid")]

namespace Syncfusion.UI.Xaml.Grid;

/// <summary>
/// This stub offers only None, while Syncfusion's AddNewRowPosition also offers rows placed at the
/// top or bottom of the grid.
/// </summary>
public enum AddNewRowPosition
{
    None,
}

public enum AdjustForDPIMode
{
    PerformanceMode,
}

public enum GridLengthUnitType
{
    AutoWithLastColumnFill,
}

public enum SerializationMode
{
    Syncfusion,
}

public class SfDataGrid : Control
{
    public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(SfDataGrid));
    public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(SfDataGrid),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
    public static readonly DependencyProperty AutoGenerateColumnsProperty = DependencyProperty.Register(nameof(AutoGenerateColumns), typeof(bool), typeof(SfDataGrid), new PropertyMetadata(true));
    public static readonly DependencyProperty AllowEditingProperty = DependencyProperty.Register(nameof(AllowEditing), typeof(bool), typeof(SfDataGrid));
    public static readonly DependencyProperty AddNewRowPositionProperty = DependencyProperty.Register(nameof(AddNewRowPosition), typeof(AddNewRowPosition), typeof(SfDataGrid));
    public static readonly DependencyProperty AdjustForDPIModeProperty = DependencyProperty.Register(nameof(AdjustForDPIMode), typeof(AdjustForDPIMode), typeof(SfDataGrid));
    public static readonly DependencyProperty ColumnSizerProperty = DependencyProperty.Register(nameof(ColumnSizer), typeof(GridLengthUnitType), typeof(SfDataGrid));
    public static readonly DependencyProperty SerializationModeProperty = DependencyProperty.Register(nameof(SerializationMode), typeof(SerializationMode), typeof(SfDataGrid));

    public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

    public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }

    public bool AutoGenerateColumns { get => (bool)GetValue(AutoGenerateColumnsProperty); set => SetValue(AutoGenerateColumnsProperty, value); }

    public bool AllowEditing { get => (bool)GetValue(AllowEditingProperty); set => SetValue(AllowEditingProperty, value); }

    public AddNewRowPosition AddNewRowPosition { get => (AddNewRowPosition)GetValue(AddNewRowPositionProperty); set => SetValue(AddNewRowPositionProperty, value); }

    public AdjustForDPIMode AdjustForDPIMode { get => (AdjustForDPIMode)GetValue(AdjustForDPIModeProperty); set => SetValue(AdjustForDPIModeProperty, value); }

    public GridLengthUnitType ColumnSizer { get => (GridLengthUnitType)GetValue(ColumnSizerProperty); set => SetValue(ColumnSizerProperty, value); }

    public SerializationMode SerializationMode { get => (SerializationMode)GetValue(SerializationModeProperty); set => SetValue(SerializationModeProperty, value); }

    public Columns Columns { get; } = new Columns();

    /// <summary>
    /// WPF's default view of ItemsSource, which every control bound to the same source shares, and
    /// null while ItemsSource is null. Syncfusion's grid builds its own view of the items instead.
    /// </summary>
    public ICollectionView View => ItemsSource is null ? null : CollectionViewSource.GetDefaultView(ItemsSource);
}

public class Columns : ObservableCollection<GridColumn>
{
}

/// <summary>
/// A column: the record property it shows (MappingName) and its header.
/// </summary>
public abstract class GridColumn : DependencyObject
{
    public static readonly DependencyProperty MappingNameProperty = DependencyProperty.Register(nameof(MappingName), typeof(string), typeof(GridColumn));
    public static readonly DependencyProperty HeaderTextProperty = DependencyProperty.Register(nameof(HeaderText), typeof(string), typeof(GridColumn));
    public static readonly DependencyProperty AllowEditingProperty = DependencyProperty.Register(nameof(AllowEditing), typeof(bool), typeof(GridColumn));
    public static readonly DependencyProperty CellTemplateProperty = DependencyProperty.Register(nameof(CellTemplate), typeof(DataTemplate), typeof(GridColumn));

    public string MappingName { get => (string)GetValue(MappingNameProperty); set => SetValue(MappingNameProperty, value); }

    public string HeaderText { get => (string)GetValue(HeaderTextProperty); set => SetValue(HeaderTextProperty, value); }

    public bool AllowEditing { get => (bool)GetValue(AllowEditingProperty); set => SetValue(AllowEditingProperty, value); }

    public DataTemplate CellTemplate { get => (DataTemplate)GetValue(CellTemplateProperty); set => SetValue(CellTemplateProperty, value); }

    /// <summary>
    /// The binding that turns a record into the shown value (kept as a binding, not applied).
    /// </summary>
    public BindingBase DisplayBinding { get; set; }
}

public class GridTextColumn : GridColumn
{
}

public class GridTemplateColumn : GridColumn
{
}

public class GridDateTimeColumn : GridColumn
{
}

/// <summary>
/// The panel that holds a grid's rows.
/// </summary>
public class VisualContainer : Panel
{
    public ScrollViewer ScrollOwner { get; set; }
}
