/*
 * Exposes a call point's standard analog reading, taken from byte index 1 of the inherited analog
 * value array, and raises its change notification after the base handles each analog update.
 */
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.CallPoints;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices
{
    public class CallPointStatusViewModel : ChildDeviceStatusViewModel
    {
        #region Bindable Properties

        public byte AnalogStandardValue => _AnalogValues[1];

        #endregion

        public CallPointStatusViewModel(ChildDeviceModel_CallPoint model) 
            : base(model)
        { }

        protected override void RaiseAnalogValuesChanged()
        {
            base.RaiseAnalogValuesChanged();
            OnPropertyChanged(nameof(AnalogStandardValue));
        }
    }
}
