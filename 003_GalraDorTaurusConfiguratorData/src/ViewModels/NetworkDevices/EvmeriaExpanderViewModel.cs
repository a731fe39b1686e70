/*
 * Sealed expander over EvmeriaExpanderModel that adds only its own model type and copy behaviour to
 * ExpanderBaseViewModel.
 */
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    public sealed class EvmeriaExpanderViewModel : ExpanderBaseViewModel
    {
        private EvmeriaExpanderModel _Model
        {
            get { return (EvmeriaExpanderModel)_model; }
            set { _model = value; }
        }

        internal EvmeriaExpanderViewModel(SystemViewModel system, EvmeriaExpanderModel model)
            : base(system, model)
        {
        }

        internal EvmeriaExpanderViewModel(EvmeriaExpanderViewModel source)
            : base(source)
        {
            Debug.Assert(source != null);

            // Assigned after base(source), so the clone ends up holding a new EvmeriaExpanderModel
            // built from the source's model.
            _Model = new EvmeriaExpanderModel(source._Model);
        }
    }
}
