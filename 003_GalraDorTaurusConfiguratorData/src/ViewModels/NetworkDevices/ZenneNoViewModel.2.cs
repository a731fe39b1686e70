/*
 * Binds a ZenneNoModel to the Evmeria coordinator base, which reads it as a
 * BridgeMCUCoordinatorModel. Copying builds a new model from the source's.
 */
using System.Diagnostics;

using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    /// <summary>
    /// Translator built on the Evmeria coordinator base, so it shares the maintenance mode flag.
    /// </summary>
    public sealed class ZenneNoViewModel : EvmeriaCoordinatorViewModel
    {
        #region Model

        private ZenneNoModel _Model
        {
            // Throws InvalidCastException if the shared field holds any other model type.
            get { return (ZenneNoModel)_model; }
            set { _model = value; }
        }

        #endregion


        
        #region Constructors/Destructor

        internal ZenneNoViewModel(SystemViewModel system, ZenneNoModel model) : base(system, model)
        {

        }

        internal ZenneNoViewModel(ZenneNoViewModel source) : base(source)
        {
            Debug.Assert(source != null);            
            // Runs after the base copy constructor, so this model is the one the copy keeps.
            _Model = new ZenneNoModel(source._Model);
        }

        #endregion
    }
}
