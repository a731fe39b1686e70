/*
 * User control for changing a device's customer code. It only loads its XAML layout and adds no
 * behaviour of its own.
 */
using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;
using System.Windows.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
    /// <summary>
    /// Логика взаимодействия для DeviceChangeCustomerCodeControl.xaml
    /// </summary>
    public partial class DeviceChangeCustomerCodeControl : AdaptableUserControl
    {
        public DeviceChangeCustomerCodeControl() : base(false)
        {
            InitializeComponent();
        }
    }
}
