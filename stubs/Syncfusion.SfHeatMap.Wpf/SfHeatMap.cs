// Stand-in for Syncfusion.SfHeatMap.Wpf (not served here): the link-quality map of the build
// wizard. Plain WPF classes that hold the colour mappings and axes the XAML gives them; they draw
// no map.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Syncfusion.UI.Xaml.HeatMap;

/// <summary>
/// Plain WPF classes with no template, so nothing is drawn, unlike the Syncfusion heat map, which
/// renders coloured cells; the colour mappings and the axis grid line, tick and axis line settings
/// are only stored as values.
/// </summary>
public class SfHeatMap : Control
{
    public static readonly DependencyProperty ColorMappingCollectionProperty = DependencyProperty.Register(nameof(ColorMappingCollection), typeof(ColorMappingCollection), typeof(SfHeatMap));
    public static readonly DependencyProperty HorizontalAxisProperty = DependencyProperty.Register(nameof(HorizontalAxis), typeof(HeatMapCategoricalAxis), typeof(SfHeatMap));
    public static readonly DependencyProperty VerticalAxisProperty = DependencyProperty.Register(nameof(VerticalAxis), typeof(HeatMapCategoricalAxis), typeof(SfHeatMap));

    public ColorMappingCollection ColorMappingCollection { get => (ColorMappingCollection)GetValue(ColorMappingCollectionProperty); set => SetValue(ColorMappingCollectionProperty, value); }

    public HeatMapCategoricalAxis HorizontalAxis { get => (HeatMapCategoricalAxis)GetValue(HorizontalAxisProperty); set => SetValue(HorizontalAxisProperty, value); }

    public HeatMapCategoricalAxis VerticalAxis { get => (HeatMapCategoricalAxis)GetValue(VerticalAxisProperty); set => SetValue(VerticalAxisProperty, value); }
}

public class ColorMappingCollection : ObservableCollection<ColorMapping>
{
}

public abstract class ColorMapping : DependencyObject
{
}

/// <summary>
/// Values from From to To take colours along LinearColors.
/// </summary>
public class RangeColorMapping : ColorMapping
{
    public static readonly DependencyProperty FromProperty = DependencyProperty.Register(nameof(From), typeof(double), typeof(RangeColorMapping));
    public static readonly DependencyProperty ToProperty = DependencyProperty.Register(nameof(To), typeof(double), typeof(RangeColorMapping), new PropertyMetadata(double.MaxValue));

    public double From { get => (double)GetValue(FromProperty); set => SetValue(FromProperty, value); }

    public double To { get => (double)GetValue(ToProperty); set => SetValue(ToProperty, value); }

    public ObservableCollection<Color> LinearColors { get; } = new ObservableCollection<Color>();
}

/// <summary>
/// Cells equal to Value take Color.
/// </summary>
public class EqualColorMapping : ColorMapping
{
    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(double), typeof(EqualColorMapping));
    public static readonly DependencyProperty ColorProperty = DependencyProperty.Register(nameof(Color), typeof(Color), typeof(EqualColorMapping));

    public double Value { get => (double)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }

    public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
}

public class HeatMapCategoricalAxis : Control
{
    public static readonly DependencyProperty ShowMajorGridLinesProperty = DependencyProperty.Register(nameof(ShowMajorGridLines), typeof(bool), typeof(HeatMapCategoricalAxis));
    public static readonly DependencyProperty ShowMinorGridLinesProperty = DependencyProperty.Register(nameof(ShowMinorGridLines), typeof(bool), typeof(HeatMapCategoricalAxis));
    public static readonly DependencyProperty MajorGridLineColorProperty = DependencyProperty.Register(nameof(MajorGridLineColor), typeof(Color), typeof(HeatMapCategoricalAxis));
    public static readonly DependencyProperty MinorGridLineColorProperty = DependencyProperty.Register(nameof(MinorGridLineColor), typeof(Color), typeof(HeatMapCategoricalAxis));
    public static readonly DependencyProperty OpposedPositionProperty = DependencyProperty.Register(nameof(OpposedPosition), typeof(bool), typeof(HeatMapCategoricalAxis));
    public static readonly DependencyProperty MajorTickStyleProperty = DependencyProperty.Register(nameof(MajorTickStyle), typeof(TickStyle), typeof(HeatMapCategoricalAxis));
    public static readonly DependencyProperty AxisLineStyleProperty = DependencyProperty.Register(nameof(AxisLineStyle), typeof(HeatMapLineStyle), typeof(HeatMapCategoricalAxis));

    public bool ShowMajorGridLines { get => (bool)GetValue(ShowMajorGridLinesProperty); set => SetValue(ShowMajorGridLinesProperty, value); }

    public bool ShowMinorGridLines { get => (bool)GetValue(ShowMinorGridLinesProperty); set => SetValue(ShowMinorGridLinesProperty, value); }

    public Color MajorGridLineColor { get => (Color)GetValue(MajorGridLineColorProperty); set => SetValue(MajorGridLineColorProperty, value); }

    public Color MinorGridLineColor { get => (Color)GetValue(MinorGridLineColorProperty); set => SetValue(MinorGridLineColorProperty, value); }

    public bool OpposedPosition { get => (bool)GetValue(OpposedPositionProperty); set => SetValue(OpposedPositionProperty, value); }

    public TickStyle MajorTickStyle { get => (TickStyle)GetValue(MajorTickStyleProperty); set => SetValue(MajorTickStyleProperty, value); }

    public HeatMapLineStyle AxisLineStyle { get => (HeatMapLineStyle)GetValue(AxisLineStyleProperty); set => SetValue(AxisLineStyleProperty, value); }
}

public class TickStyle : DependencyObject
{
    public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register(nameof(Stroke), typeof(Brush), typeof(TickStyle));

    public Brush Stroke { get => (Brush)GetValue(StrokeProperty); set => SetValue(StrokeProperty, value); }
}

public class HeatMapLineStyle : DependencyObject
{
    public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register(nameof(Stroke), typeof(Brush), typeof(HeatMapLineStyle));

    public Brush Stroke { get => (Brush)GetValue(StrokeProperty); set => SetValue(StrokeProperty, value); }
}
