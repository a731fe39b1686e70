/*
 * Binds an EvmeriaTranslatorModel to the Evmeria coordinator base for its maintenance mode flag.
 * Copying builds a new model from the source's.
 */
using System.Diagnostics;

using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    /// <summary>
    /// Translator with only the shared Evmeria coordinator settings.
    /// </summary>
    public sealed class EvmeriaTranslatorViewModel : EvmeriaCoordinatorViewModel
    {
        #region Model

        private EvmeriaTranslatorModel _Model
        {
            // Throws InvalidCastException if the shared field holds any other model type.
            get { return (EvmeriaTranslatorModel)_model; }
            set { _model = value; }
        }

        #endregion

        #region Constructors/Destructor

        internal EvmeriaTranslatorViewModel(SystemViewModel system, EvmeriaTranslatorModel model) : base(system, model)
        {

        }

        internal EvmeriaTranslatorViewModel(EvmeriaTranslatorViewModel source) : base(source)
        {
            Debug.Assert(source != null);            
            // EvmeriaCoordinatorViewModel's copy constructor body is empty, so this assignment
            // gives the copy its own model instance.
            _Model = new EvmeriaTranslatorModel(source._Model);
        }

        #endregion
    }
}
