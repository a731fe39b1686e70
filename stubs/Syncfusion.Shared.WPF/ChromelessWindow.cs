// Stand-in for Syncfusion.Shared.WPF (not served here): the window base of AdaptableWindow. A plain
// WPF window; its title bar height, native-chrome switch and title bar buttons are kept as
// dependency properties.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.Windows.Shared")]

namespace Syncfusion.Windows.Shared;

/// <summary>
/// A plain WPF window that only stores TitleBarHeight, UseNativeChrome and the button and icon
/// switches, unlike the Syncfusion ChromelessWindow, which draws its own title bar from them.
/// </summary>
public class ChromelessWindow : Window
{
    public static readonly DependencyProperty TitleBarHeightProperty = DependencyProperty.Register(nameof(TitleBarHeight), typeof(double), typeof(ChromelessWindow), new PropertyMetadata(30.0));
    public static readonly DependencyProperty UseNativeChromeProperty = DependencyProperty.Register(nameof(UseNativeChrome), typeof(bool), typeof(ChromelessWindow));
    public static readonly DependencyProperty ShowMinimizeButtonProperty = DependencyProperty.Register(nameof(ShowMinimizeButton), typeof(bool), typeof(ChromelessWindow), new PropertyMetadata(true));
    public static readonly DependencyProperty ShowMaximizeButtonProperty = DependencyProperty.Register(nameof(ShowMaximizeButton), typeof(bool), typeof(ChromelessWindow), new PropertyMetadata(true));
    public static readonly DependencyProperty ShowIconProperty = DependencyProperty.Register(nameof(ShowIcon), typeof(bool), typeof(ChromelessWindow), new PropertyMetadata(true));

    public double TitleBarHeight { get => (double)GetValue(TitleBarHeightProperty); set => SetValue(TitleBarHeightProperty, value); }

    public bool UseNativeChrome { get => (bool)GetValue(UseNativeChromeProperty); set => SetValue(UseNativeChromeProperty, value); }

    public bool ShowMinimizeButton { get => (bool)GetValue(ShowMinimizeButtonProperty); set => SetValue(ShowMinimizeButtonProperty, value); }

    public bool ShowMaximizeButton { get => (bool)GetValue(ShowMaximizeButtonProperty); set => SetValue(ShowMaximizeButtonProperty, value); }

    public bool ShowIcon { get => (bool)GetValue(ShowIconProperty); set => SetValue(ShowIconProperty, value); }
}
