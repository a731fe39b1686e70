/*
 * Base status view for modules. It reads the standard analog value from index 2 of the analog
 * array, where the call point uses index 1, and refreshes it on each analog update.
 */
using GalraDor.TaurusConfigurator.Data.Models;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices
{
    public class ModuleStatusViewModel : ChildDeviceStatusViewModel
    {
        #region Bindable Properties

        public byte AnalogStandardValue => _AnalogValues[2];

        #endregion

        public ModuleStatusViewModel(ChildDeviceModel model) 
            : base(model)
        { }

        protected override void RaiseAnalogValuesChanged()
        {
            base.RaiseAnalogValuesChanged();
            OnPropertyChanged(nameof(AnalogStandardValue));
        }
    }
}
