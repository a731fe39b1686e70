// Stand-in for Syncfusion.SfChart.WPF (not served here): the link-quality and noise charts. Plain
// WPF controls that hold the axes, legend and line series the code and XAML give them, the axes and
// series sharing the chart's DataContext; they draw no chart.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.UI.Xaml.Charts")]

namespace Syncfusion.UI.Xaml.Charts;

/// <summary>
/// Setting PrimaryAxis or SecondaryAxis swaps the old axis for the new one among the chart's
/// logical children. Any change to Series, whatever its kind, is reconciled against the private
/// _children list by set difference, so that afterwards the logical series are the ones now in
/// Series. LogicalChildren then yields the axes that are not null, followed by those series.
/// </summary>
[ContentProperty(nameof(Series))]
public class SfChart : Control
{
    public static readonly DependencyProperty PrimaryAxisProperty = DependencyProperty.Register(nameof(PrimaryAxis), typeof(ChartAxis), typeof(SfChart),
        new PropertyMetadata(null, (d, e) => ((SfChart)d).Part_Replaced(e.OldValue, e.NewValue)));
    public static readonly DependencyProperty SecondaryAxisProperty = DependencyProperty.Register(nameof(SecondaryAxis), typeof(ChartAxis), typeof(SfChart),
        new PropertyMetadata(null, (d, e) => ((SfChart)d).Part_Replaced(e.OldValue, e.NewValue)));
    public static readonly DependencyProperty LegendProperty = DependencyProperty.Register(nameof(Legend), typeof(object), typeof(SfChart));
    public static readonly DependencyProperty AreaBackgroundProperty = DependencyProperty.Register(nameof(AreaBackground), typeof(Brush), typeof(SfChart));

    public ChartAxis PrimaryAxis { get => (ChartAxis)GetValue(PrimaryAxisProperty); set => SetValue(PrimaryAxisProperty, value); }

    public ChartAxis SecondaryAxis { get => (ChartAxis)GetValue(SecondaryAxisProperty); set => SetValue(SecondaryAxisProperty, value); }

    public object Legend { get => GetValue(LegendProperty); set => SetValue(LegendProperty, value); }

    public Brush AreaBackground { get => (Brush)GetValue(AreaBackgroundProperty); set => SetValue(AreaBackgroundProperty, value); }

    public ObservableCollection<ChartSeries> Series { get; } = new ObservableCollection<ChartSeries>();

    /// <summary>
    /// The series that are the chart's logical children, kept apart from Series so that the ones a
    /// Clear removes can still be let go.
    /// </summary>
    private readonly List<ChartSeries> _children = new List<ChartSeries>();

    public SfChart()
    {
        Series.CollectionChanged += Series_CollectionChanged;
    }

    protected override IEnumerator LogicalChildren =>
        new object[] { PrimaryAxis, SecondaryAxis }.Where(a => a != null).Concat(_children).GetEnumerator();

    private void Part_Replaced(object oldPart, object newPart)
    {
        if (oldPart != null)
        {
            RemoveLogicalChild(oldPart);
        }
        if (newPart != null)
        {
            AddLogicalChild(newPart);
        }
    }

    private void Series_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        foreach (ChartSeries series in _children.Except(Series).ToList())
        {
            _children.Remove(series);
            RemoveLogicalChild(series);
        }
        foreach (ChartSeries series in Series.Except(_children).ToList())
        {
            _children.Add(series);
            AddLogicalChild(series);
        }
    }
}

public abstract class ChartAxis : Control
{
    public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(nameof(Header), typeof(object), typeof(ChartAxis));

    public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
}

public class DateTimeAxis : ChartAxis
{
    public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(nameof(Minimum), typeof(DateTime?), typeof(DateTimeAxis));
    public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(nameof(Maximum), typeof(DateTime?), typeof(DateTimeAxis));

    /// <summary>
    /// The first time the axis shows.
    /// </summary>
    public DateTime? Minimum { get => (DateTime?)GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }

    /// <summary>
    /// The last time the axis shows.
    /// </summary>
    public DateTime? Maximum { get => (DateTime?)GetValue(MaximumProperty); set => SetValue(MaximumProperty, value); }
}

/// <summary>
/// Syncfusion's NumericalAxis adds Minimum, Maximum and Interval; this stub's is empty, so only
/// Header can be set on it.
/// </summary>
public class NumericalAxis : ChartAxis
{
}

/// <summary>
/// Syncfusion's ChartLegend has layout settings such as DockPosition; this stub's is an empty
/// control.
/// </summary>
public class ChartLegend : Control
{
}

public abstract class ChartSeries : Control
{
    public static readonly DependencyProperty LabelProperty = DependencyProperty.Register(nameof(Label), typeof(string), typeof(ChartSeries));
    public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(ChartSeries));
    public static readonly DependencyProperty XBindingPathProperty = DependencyProperty.Register(nameof(XBindingPath), typeof(string), typeof(ChartSeries));
    public static readonly DependencyProperty YBindingPathProperty = DependencyProperty.Register(nameof(YBindingPath), typeof(string), typeof(ChartSeries));
    public static readonly DependencyProperty ShowTooltipProperty = DependencyProperty.Register(nameof(ShowTooltip), typeof(bool), typeof(ChartSeries));

    public string Label { get => (string)GetValue(LabelProperty); set => SetValue(LabelProperty, value); }

    public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

    public string XBindingPath { get => (string)GetValue(XBindingPathProperty); set => SetValue(XBindingPathProperty, value); }

    public string YBindingPath { get => (string)GetValue(YBindingPathProperty); set => SetValue(YBindingPathProperty, value); }

    public bool ShowTooltip { get => (bool)GetValue(ShowTooltipProperty); set => SetValue(ShowTooltipProperty, value); }
}

public class FastLineSeries : ChartSeries
{
}
