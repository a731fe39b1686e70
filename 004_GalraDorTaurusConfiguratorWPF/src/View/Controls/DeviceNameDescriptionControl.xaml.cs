/*
 * Code-behind for a user control whose constructor only loads its XAML markup.
 */
using System.Windows.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View.Controls;

public partial class DeviceNameDescriptionControl : UserControl
{
    public DeviceNameDescriptionControl()
    {
        InitializeComponent();
    }
}
