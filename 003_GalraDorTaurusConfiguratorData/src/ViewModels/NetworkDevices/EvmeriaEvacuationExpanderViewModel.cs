/*
 * Sealed expander over EvmeriaEvacuationExpanderModel that adds nothing to ExpanderBaseViewModel
 * except its own model copy.
 */
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    public sealed class EvmeriaEvacuationExpanderViewModel : ExpanderBaseViewModel
    {
        private EvmeriaEvacuationExpanderModel _Model
        {
            get { return (EvmeriaEvacuationExpanderModel)_model; }
            set { _model = value; }
        }

        internal EvmeriaEvacuationExpanderViewModel(SystemViewModel system, EvmeriaEvacuationExpanderModel model)
            : base(system, model)
        {
        }

        internal EvmeriaEvacuationExpanderViewModel(EvmeriaEvacuationExpanderViewModel source)
            : base(source)
        {
            Debug.Assert(source != null);

            // Runs after the base copy constructor, so the final _model is always a fresh
            // EvmeriaEvacuationExpanderModel built from the source's model.
            _Model = new EvmeriaEvacuationExpanderModel(source._Model);
        }
    }
}
