/*
 * Sealed Evmeria coordinator over EvmeriaTranslatorModel with no extra properties beyond the
 * maintenance flag it inherits.
 */
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    public sealed class EvmeriaTranslatorViewModel : EvmeriaCoordinatorViewModel
    {
        private EvmeriaTranslatorModel _Model
        {
            get { return (EvmeriaTranslatorModel)_model; }
            set { _model = value; }
        }

        internal EvmeriaTranslatorViewModel(SystemViewModel system, EvmeriaTranslatorModel model)
            : base(system, model)
        {
        }

        internal EvmeriaTranslatorViewModel(EvmeriaTranslatorViewModel source)
            : base(source)
        {
            Debug.Assert(source != null);

            // Assigned last, so the clone holds a new EvmeriaTranslatorModel built from the
            // source's model, whatever the base chain set.
            _Model = new EvmeriaTranslatorModel(source._Model);
        }
    }
}
