namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
    using System.Windows;
    using Shared.View;

    /// <summary>
    /// Interaction logic for DeviceChangeCustomerCodeWindow.xaml
    /// </summary>
    public partial class DeviceChangeCustomerCodeWindow : AdaptableWindow
    {
    }
}
