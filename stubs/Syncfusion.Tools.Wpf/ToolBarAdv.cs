// Stand-in for Syncfusion.Tools.Wpf (not served here): the bottom tool bars of the tabs. A plain WPF
// ToolBar; IsAvailable marks whether a bar (or an item) is offered.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.Windows.Tools.Controls")]

namespace Syncfusion.Windows.Tools.Controls;

public class ToolBarAdv : ToolBar
{
    public static readonly DependencyProperty IsAvailableProperty = DependencyProperty.RegisterAttached("IsAvailable", typeof(bool), typeof(ToolBarAdv), new PropertyMetadata(true));

    public static void SetIsAvailable(DependencyObject element, bool value) => element.SetValue(IsAvailableProperty, value);

    public static bool GetIsAvailable(DependencyObject element) => (bool)element.GetValue(IsAvailableProperty);
}
