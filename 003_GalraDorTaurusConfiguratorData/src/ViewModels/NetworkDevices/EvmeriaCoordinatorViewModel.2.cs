/*
 * Shared base for Evmeria coordinators, exposing the maintenance mode flag of a
 * BridgeMCUCoordinatorModel as a change-notifying property. The hub, translator, lite translator
 * and ZenneNo view models derive from it and pass their own model types, which must therefore be
 * assignable to BridgeMCUCoordinatorModel.
 */
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    public abstract class EvmeriaCoordinatorViewModel : CoordinatorViewModel
    {
        #region Model

        /// <summary>
        /// Casts the shared _model field to this type, so the field must always hold an
        /// BridgeMCUCoordinatorModel or a subtype.
        /// </summary>
        private BridgeMCUCoordinatorModel _Model
        {
            get { return (BridgeMCUCoordinatorModel)_model; }
            set { _model = value; }
        }

        #endregion

        #region Public properties



        public bool MaintenanceModeActive
        {
            get { return _Model.MaintenanceModeActive; }
            set
            {
                // The flag reaches the model and raises a notification only when the new value
                // differs.
                if (_Model.MaintenanceModeActive != value)
                {
                    _Model.MaintenanceModeActive = value;
                    RaisePropertyChanged("MaintenanceModeActive");
                }
            }
        }

        #endregion



        #region Constructors/Destructor
        
        internal EvmeriaCoordinatorViewModel(SystemViewModel system, BridgeMCUCoordinatorModel model) : base(system, model)
        {

        }

        /// <summary>
        /// Leaves the model untouched; each derived copy constructor replaces it with its own copy.
        /// </summary>
        internal EvmeriaCoordinatorViewModel(EvmeriaCoordinatorViewModel source) : base(source)
        {
        }

        #endregion
    }
}
