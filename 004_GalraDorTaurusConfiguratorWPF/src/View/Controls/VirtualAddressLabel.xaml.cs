/*
 * Code-behind for a user control that sets a label to a localized "Loop address:" or "Virtual
 * address:" text, depending on whether the bound device has a loop address. The address provider
 * is resolved from the service locator only outside the designer. The check runs again on every
 * data context change.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Shared.Services;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View.Controls
{
    /// <summary>
    /// Interaction logic for VirtualAddressLabel.xaml
    /// </summary>
    public partial class VirtualAddressLabel : UserControl
    {
        private readonly IVirtualAddressesProvider _virtualAddressesProvider;
        public VirtualAddressLabel()
        {
            InitializeComponent();

            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                _virtualAddressesProvider = CommonServiceLocator.ServiceLocator.Current.GetInstance<IVirtualAddressesProvider>();
            }
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // This stays false when the new data context is not a DevicePropertiesViewModel,
            // including null. The label then falls back to the virtual-address text.
            bool HasLoopAddress = false;
            DevicePropertiesViewModel devicePropertiesVM = e.NewValue as DevicePropertiesViewModel;
                       
            if (devicePropertiesVM != null)
            {
                HasLoopAddress = _virtualAddressesProvider.HasLoopAddress(devicePropertiesVM.SystemID);
            }
            
            if(HasLoopAddress)
            {
                virtualAddressLabel.Text = GettextHelper.Catalog.GetString("Loop address:");
            }
            else
            {
                virtualAddressLabel.Text = GettextHelper.Catalog.GetString("Virtual address:");
            }

        }
    }
}
