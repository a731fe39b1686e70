/*
 * Sealed expander over ExpanderModel with no properties beyond ExpanderBaseViewModel.
 */
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    public sealed class ExpanderViewModel : ExpanderBaseViewModel
    {
        private ExpanderModel _Model
        {
            get { return (ExpanderModel)_model; }
            set { _model = value; }
        }

        internal ExpanderViewModel(SystemViewModel system, ExpanderModel model)
            : base(system, model)
        {
        }

        internal ExpanderViewModel(ExpanderViewModel source)
            : base(source)
        {
            Debug.Assert(source != null);

            // Assigned last, so the clone holds a new ExpanderModel built from the source's model.
            _Model = new ExpanderModel(source._Model);
        }
    }
}
