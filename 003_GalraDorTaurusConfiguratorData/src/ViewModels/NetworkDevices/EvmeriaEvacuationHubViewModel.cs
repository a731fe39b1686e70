/*
 * Sealed Evmeria coordinator over EvmeriaEvacuationHubModel that adds one editable setting, the
 * duration test length. The setter notifies only on a real change, and the clone builds its own
 * model.
 */
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    public sealed class EvmeriaEvacuationHubViewModel : EvmeriaCoordinatorViewModel
    {
        private EvmeriaEvacuationHubModel _Model
        {
            get { return (EvmeriaEvacuationHubModel)_model; }
            set { _model = value; }
        }

        public EvacuationHubDurationTest DurationTestDuration
        {
            // Read from and written to the hub model through the cast _Model, which throws if
            // _model is of another type.
            get { return _Model.DurationTestDuration; }
            set
            {
                if (_Model.DurationTestDuration != value)
                {
                    _Model.DurationTestDuration = value;
                    RaisePropertyChanged(nameof(DurationTestDuration));
                }
            }
        }

        internal EvmeriaEvacuationHubViewModel(SystemViewModel system, EvmeriaEvacuationHubModel model)
            : base(system, model)
        {
        }

        internal EvmeriaEvacuationHubViewModel(EvmeriaEvacuationHubViewModel source)
            : base(source)
        {
            Debug.Assert(source != null);

            // Replaces whatever the base copy constructors left in _model with a new
            // EvmeriaEvacuationHubModel built from the source's, so the clone's model is always
            // this new instance.
            _Model = new EvmeriaEvacuationHubModel(source._Model);
        }
    }
}
