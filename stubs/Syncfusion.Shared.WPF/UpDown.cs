// Stand-in for Syncfusion.Shared.WPF's up-down box (not served here): a WPF TextBox whose Value
// (a bindable double?) follows the typed text and shows in it.
using System.Windows;
using System.Windows.Controls;

namespace Syncfusion.Windows.Shared;

public class UpDown : TextBox
{
    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(double?), typeof(UpDown),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => NumericText.Show((TextBox)d, (double?)e.NewValue)));

    public double? Value { get => (double?)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }

    protected override void OnTextChanged(TextChangedEventArgs e)
    {
        base.OnTextChanged(e);
        Value = NumericText.Parse(Text);
    }
}
