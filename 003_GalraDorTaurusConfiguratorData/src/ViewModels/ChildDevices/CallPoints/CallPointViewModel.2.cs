/*
 * Exposes a call point model to the view layer, surfacing the second analog reading as
 * AnalogStandardValue and copying the model on duplication.
 */
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.CallPoints;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.CallPoints
{
    public sealed class CallPointViewModel : ChildDeviceViewModel
    {
        #region Properties

        new private CallPointModel _Model
        {
            get => (CallPointModel)_model;
            set => _model = value;
        }

        /// <summary>
        /// Reads index 1 of _AnalogValues and gets change notification only through the override
        /// below.
        /// </summary>
        public byte AnalogStandardValue => _AnalogValues[1];

        #endregion

        #region Events handlers

        /// <summary>
        /// Runs the base notifications first, then announces AnalogStandardValue, so bindings
        /// refresh whenever analog values change.
        /// </summary>
        protected override void RaiseAnalogValuesChanged()
        {
            base.RaiseAnalogValuesChanged();

            RaisePropertyChanged(nameof(AnalogStandardValue));
        }

        #endregion

        #region Constructors

        internal CallPointViewModel(SystemViewModel system, CallPointModel model) : base(system, model)
        {
        }

        internal CallPointViewModel(CallPointViewModel source) : base(source)
        {
            Debug.Assert(source != null);

            _Model = new CallPointModel(source._Model);
        }

        #endregion
    }
}
