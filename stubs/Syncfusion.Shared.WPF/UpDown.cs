// Stand-in for Syncfusion.Shared.WPF's up-down box (not served here): the numeric text box, whose
// Value (a bindable double?) follows the typed text and shows in it, kept within MinValue and
// MaxValue.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Syncfusion.Windows.Shared;

public class UpDown : DoubleTextBox
{
    public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register(nameof(MinValue), typeof(double), typeof(UpDown),
        new PropertyMetadata(double.MinValue, (d, e) => d.CoerceValue(ValueProperty)));

    public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register(nameof(MaxValue), typeof(double), typeof(UpDown),
        new PropertyMetadata(double.MaxValue, (d, e) => d.CoerceValue(ValueProperty)));

    static UpDown()
    {
        ValueProperty.OverrideMetadata(typeof(UpDown), new FrameworkPropertyMetadata { CoerceValueCallback = (d, value) => ((UpDown)d).Limit((double?)value) });
    }

    public double MinValue { get => (double)GetValue(MinValueProperty); set => SetValue(MinValueProperty, value); }

    public double MaxValue { get => (double)GetValue(MaxValueProperty); set => SetValue(MaxValueProperty, value); }

    /// <summary>
    /// A typed number beyond the limits is replaced in the text by the nearest limit, which then
    /// becomes the Value.
    /// </summary>
    protected override void OnTextChanged(TextChangedEventArgs e)
    {
        double? typed = NumericText.Parse(Text);
        if (typed != Limit(typed))
        {
            NumericText.Show(this, Limit(typed));
        }
        else
        {
            base.OnTextChanged(e);
        }
    }

    private double? Limit(double? value) => value is double number ? Math.Max(MinValue, Math.Min(MaxValue, number)) : value;
}
