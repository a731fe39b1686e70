/*
 * Sealed Evmeria coordinator over EvmeriaTranslatorLiteModel with no extra properties; it differs
 * only in model type and copy behaviour.
 */
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    public sealed class EvmeriaTranslatorLiteViewModel : EvmeriaCoordinatorViewModel
    {
        private EvmeriaTranslatorLiteModel _Model
        {
            get { return (EvmeriaTranslatorLiteModel)_model; }
            set { _model = value; }
        }

        internal EvmeriaTranslatorLiteViewModel(SystemViewModel system, EvmeriaTranslatorLiteModel model)
            : base(system, model)
        {
        }

        internal EvmeriaTranslatorLiteViewModel(EvmeriaTranslatorLiteViewModel source)
            : base(source)
        {
            Debug.Assert(source != null);

            // Runs after the base constructors, so the clone always holds a new
            // EvmeriaTranslatorLiteModel built from the source's model.
            _Model = new EvmeriaTranslatorLiteModel(source._Model);
        }
    }
}
