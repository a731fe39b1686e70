// Stand-in for Syncfusion.Tools.Wpf (not served here): the system colour picker. A plain WPF control
// holding the picked Color; each change is reported with the old and new colour.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Syncfusion.Windows.Tools.Controls;

public class SelectedBrushChangedEventArgs : EventArgs
{
    public SelectedBrushChangedEventArgs(Color oldColor, Color newColor)
    {
        OldColor = oldColor;
        NewColor = newColor;
    }

    public Color OldColor { get; }

    public Color NewColor { get; }
}

public class ColorPickerPalette : Control
{
    public static readonly DependencyProperty ColorProperty = DependencyProperty.Register(nameof(Color), typeof(Color), typeof(ColorPickerPalette),
        new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            (d, e) => ((ColorPickerPalette)d).SelectedBrushChanged?.Invoke(d, new SelectedBrushChangedEventArgs((Color)e.OldValue, (Color)e.NewValue))));

    public event EventHandler<SelectedBrushChangedEventArgs> SelectedBrushChanged;

    public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
}
