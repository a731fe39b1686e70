// Stand-in for Syncfusion.SfBusyIndicator.WPF (not served here): the busy indicator of the wizards
// and the status tab. A plain WPF ContentControl with IsBusy and Header.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.Windows.Controls.Notification")]

namespace Syncfusion.Windows.Controls.Notification;

public class SfBusyIndicator : ContentControl
{
    public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register(nameof(IsBusy), typeof(bool), typeof(SfBusyIndicator));
    public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(nameof(Header), typeof(object), typeof(SfBusyIndicator));

    public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }

    public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
}
