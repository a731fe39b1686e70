/*
 * Adds a byte DefaultTone setting to the coordinator view model base for a
 * ConventionalExpanderModel. It also gives a copy constructor that leaves the copy with its own
 * model instance.
 */
using System.Diagnostics;

using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    public sealed class ConventionalExpanderViewModel : CoordinatorViewModel
    {
        #region Model

        private ConventionalExpanderModel _Model
        {
            get { return (ConventionalExpanderModel)_model; }
            set { _model = value; }
        }

        #endregion

        #region Public properties

        public byte DefaultTone
        {
            get { return _Model.DefaultTone; }
            set
            {
                // DefaultTone is a byte, so any value from 0 to 255 reaches the model with no
                // range check here; an unchanged value raises no notification.
                if (_Model.DefaultTone != value)
                {
                    _Model.DefaultTone = value;
                    RaisePropertyChanged("DefaultTone");
                }
            }
        }

        #endregion



        #region Constructors/Destructor
        
        internal ConventionalExpanderViewModel(SystemViewModel system, ConventionalExpanderModel model) 
            : base(system, model)
        {

        }

        internal ConventionalExpanderViewModel(ConventionalExpanderViewModel source) : base(source)
        {
            Debug.Assert(source != null);            
            _Model = new ConventionalExpanderModel(source._Model);
        }

        #endregion
    }
}
