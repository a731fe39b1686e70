// Stand-in for Syncfusion.Shared.WPF (not served here): the window base of AdaptableWindow. A plain
// WPF window; its title bar height and native-chrome switch are kept as dependency properties.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.Windows.Shared")]

namespace Syncfusion.Windows.Shared;

public class ChromelessWindow : Window
{
    public static readonly DependencyProperty TitleBarHeightProperty = DependencyProperty.Register(nameof(TitleBarHeight), typeof(double), typeof(ChromelessWindow), new PropertyMetadata(30.0));
    public static readonly DependencyProperty UseNativeChromeProperty = DependencyProperty.Register(nameof(UseNativeChrome), typeof(bool), typeof(ChromelessWindow));

    public double TitleBarHeight { get => (double)GetValue(TitleBarHeightProperty); set => SetValue(TitleBarHeightProperty, value); }

    public bool UseNativeChrome { get => (bool)GetValue(UseNativeChromeProperty); set => SetValue(UseNativeChromeProperty, value); }
}
