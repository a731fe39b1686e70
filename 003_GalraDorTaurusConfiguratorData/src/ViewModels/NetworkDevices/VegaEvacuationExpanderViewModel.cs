/*
 * Sealed expander over VegaEvacuationExpanderModel that adds only its own model type and copy
 * behaviour to ExpanderBaseViewModel.
 */
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    public sealed class VegaEvacuationExpanderViewModel : ExpanderBaseViewModel
    {
        private VegaEvacuationExpanderModel _Model
        {
            get { return (VegaEvacuationExpanderModel)_model; }
            set { _model = value; }
        }

        internal VegaEvacuationExpanderViewModel(SystemViewModel system, VegaEvacuationExpanderModel model)
            : base(system, model)
        {
        }

        internal VegaEvacuationExpanderViewModel(VegaEvacuationExpanderViewModel source)
            : base(source)
        {
            Debug.Assert(source != null);

            // Assigned after base(source), so the final _model is always a fresh
            // VegaEvacuationExpanderModel built from the source's model.
            _Model = new VegaEvacuationExpanderModel(source._Model);
        }
    }
}
