using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    // Default Expander Device Properties ViewModel -------------------------
    public class DefaultExpanderPropertiesViewModel : ExpanderPropertiesViewModel, IPSU4PropertiesViewModel
    {
        // INTERFACE

        // CONSTRUCTORS
        //
        public DefaultExpanderPropertiesViewModel(ExpanderBaseModel model)
            : base(model)
        {
        }
    }
}
