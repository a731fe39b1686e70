// Stand-in for Syncfusion.Shared.WPF's numeric text box (not served here): a WPF TextBox whose
// Value (a bindable double?) follows the typed text and shows in it.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Syncfusion.Windows.Shared;

public class DoubleTextBox : TextBox
{
    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(double?), typeof(DoubleTextBox),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => NumericText.Show((TextBox)d, (double?)e.NewValue)));

    public double? Value { get => (double?)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }

    protected override void OnTextChanged(TextChangedEventArgs e)
    {
        base.OnTextChanged(e);
        Value = NumericText.Parse(Text);
    }
}

/// <summary>
/// Text and value of the numeric boxes, in the current culture.
/// </summary>
internal static class NumericText
{
    internal static double? Parse(string text)
    {
        return double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out double value) ? value : null;
    }

    /// <summary>
    /// Leaves text that already reads as the value alone, so typing is not rewritten.
    /// </summary>
    internal static void Show(TextBox box, double? value)
    {
        if (Parse(box.Text) != value)
        {
            box.Text = value?.ToString(CultureInfo.CurrentCulture) ?? string.Empty;
        }
    }
}
