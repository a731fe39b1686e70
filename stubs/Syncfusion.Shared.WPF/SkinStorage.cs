// Stand-in for Syncfusion.Shared.WPF's skin manager (not served here): it records the visual style
// set on an element; the plain WPF stand-ins have no skins to apply.
using System.Windows;

namespace Syncfusion.Windows.Shared;

public static class SkinStorage
{
    public static readonly DependencyProperty VisualStyleProperty = DependencyProperty.RegisterAttached("VisualStyle", typeof(string), typeof(SkinStorage));

    public static void SetVisualStyle(DependencyObject element, string value) => element.SetValue(VisualStyleProperty, value);

    public static string GetVisualStyle(DependencyObject element) => (string)element.GetValue(VisualStyleProperty);
}
