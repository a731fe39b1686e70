/*
 * Call point view model that exposes one analog reading as AnalogStandardValue and keeps its
 * change notification in step with the base's analog values; it can be cloned with its own model
 * copy.
 */
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.CallPoints;
using GalaSoft.MvvmLight;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.CallPoints
{
    public sealed class CallPointViewModel : ChildDeviceViewModel
    {
        new CallPointModel _Model { get => (CallPointModel) (object) _model; set => _model = value; }

        /// <summary>
        /// Element 1 of the base's analog values; bindings learn of changes only through the
        /// override below.
        /// </summary>
        public byte AnalogStandardValue => _AnalogValues[1];

        protected override void RaiseAnalogValuesChanged()
        {
            base.RaiseAnalogValuesChanged();

            RaisePropertyChanged(nameof(AnalogStandardValue));
        }

        internal CallPointViewModel(SystemViewModel system, CallPointModel model) : base (system, model)
        {
        }

        internal CallPointViewModel(CallPointViewModel source) : base (source)
        {
            System.Diagnostics.Debug.Assert(source != null);

            _Model = new CallPointModel(source._Model);
        }
    }
}
