/*
 * Sealed Evmeria coordinator over ZenneNoModel with no extra properties; it differs only in
 * model type and copying.
 */
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    public sealed class ZenneNoViewModel : EvmeriaCoordinatorViewModel
    {
        private ZenneNoModel _Model
        {
            get { return (ZenneNoModel)_model; }
            set { _model = value; }
        }

        internal ZenneNoViewModel(SystemViewModel system, ZenneNoModel model)
            : base(system, model)
        {
        }

        internal ZenneNoViewModel(ZenneNoViewModel source)
            : base(source)
        {
            Debug.Assert(source != null);

            // Runs after the base constructors, so the clone always holds a new
            // ZenneNoModel built from the source's model.
            _Model = new ZenneNoModel(source._Model);
        }
    }
}
