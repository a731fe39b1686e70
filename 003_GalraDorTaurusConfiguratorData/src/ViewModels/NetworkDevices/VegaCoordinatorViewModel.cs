/*
 * Shared base for Vega coordinators, exposing a VegaCoordinatorModel's compatibility mode and
 * legacy behavior flag as two linked properties. A change through either setter raises
 * notifications for both names. The copy constructor is protected and leaves the model as it is;
 * derived copy constructors set their own copy.
 */
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    public abstract class VegaCoordinatorViewModel : CoordinatorViewModel
    {
        #region Model

        private VegaCoordinatorModel _Model
        {
            get { return (VegaCoordinatorModel)_model; }
            set { _model = value; }
        }

        #endregion

        #region Public properties



        public VegaCoordinatorCompatibilityMode CompatibilityMode
        {
            get { return _Model.CompatibilityMode; }
            set
            {
                if (_Model.CompatibilityMode != value)
                {
                    _Model.CompatibilityMode = value;
                    // Both names are raised, so a binding on UseLegacyBehavior re-reads the model
                    // after the mode changes; the setter below does the same in reverse.
                    RaisePropertyChanged("CompatibilityMode");
                    RaisePropertyChanged("UseLegacyBehavior");
                }
            }
        }

        public bool UseLegacyBehavior
        {
            get { return _Model.UseLegacyBehavior; }
            set
            {
                if (_Model.UseLegacyBehavior != value)
                {
                    _Model.UseLegacyBehavior = value;
                    // Raises CompatibilityMode as well, so a binding on the mode refreshes after
                    // the flag is written.
                    RaisePropertyChanged("CompatibilityMode");
                    RaisePropertyChanged("UseLegacyBehavior");
                }
            }
        }

        #endregion



        #region Constructors/Destructor
        
        internal VegaCoordinatorViewModel(SystemViewModel system, VegaCoordinatorModel model) 
            : base(system, model)
        {

        }

        /// <summary>
        /// Protected rather than internal, so only derived classes can call it.
        /// </summary>
        protected VegaCoordinatorViewModel(VegaCoordinatorViewModel source) : base(source)
        {
        }

        #endregion

    }
}
