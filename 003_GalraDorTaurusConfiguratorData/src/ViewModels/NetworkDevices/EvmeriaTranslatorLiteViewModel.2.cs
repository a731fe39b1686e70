/*
 * Binds an EvmeriaTranslatorLiteModel to the Evmeria coordinator base, which reads it as a
 * BridgeMCUCoordinatorModel for the maintenance mode flag.
 */
using System.Diagnostics;

using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    /// <summary>
    /// Lite translator variant; all settings come from EvmeriaCoordinatorViewModel.
    /// </summary>
    public sealed class EvmeriaTranslatorLiteViewModel : EvmeriaCoordinatorViewModel
    {
        #region Model

        private EvmeriaTranslatorLiteModel _Model
        {
            // Throws InvalidCastException if the shared field holds any other model type.
            get { return (EvmeriaTranslatorLiteModel)_model; }
            set { _model = value; }
        }

        #endregion


        
        #region Constructors/Destructor

        internal EvmeriaTranslatorLiteViewModel(SystemViewModel system, EvmeriaTranslatorLiteModel model) : base(system, model)
        {

        }

        internal EvmeriaTranslatorLiteViewModel(EvmeriaTranslatorLiteViewModel source) : base(source)
        {
            Debug.Assert(source != null);            
            // Replaces the model after the base copy constructor has run, so the copy does not
            // share the source's model object.
            _Model = new EvmeriaTranslatorLiteModel(source._Model);
        }

        #endregion
    }
}
