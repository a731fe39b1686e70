/*
 * Shared base for expander view models. It exposes a model's supervision period and link fault
 * timeout as byte properties that write to the model and raise a notification only on a real
 * change. Derived expanders pass their own model types, which must be assignable to
 * ExpanderBaseModel.
 */
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    public abstract class ExpanderBaseViewModel : NetworkDeviceViewModel
    {
        #region Model

        private ExpanderBaseModel _Model
        {
            get { return (ExpanderBaseModel)_model; }
            set { _model = value; }
        }

        #endregion

        #region Public properties



        public byte SupervisionPeriod
        {
            get { return _Model.SupervisionPeriod; }
            set
            {
                // Byte settings accept 0 to 255 with no range check at this level; an unchanged
                // value raises nothing.
                if (_Model.SupervisionPeriod != value)
                {
                    _Model.SupervisionPeriod = value;
                    RaisePropertyChanged("SupervisionPeriod");
                }
            }
        }

        public byte LinkFaultTimeout
        {
            get { return _Model.LinkFaultTimeout; }
            set
            {
                // Same change check as SupervisionPeriod, with its own property name.
                if (_Model.LinkFaultTimeout != value)
                {
                    _Model.LinkFaultTimeout = value;
                    RaisePropertyChanged("LinkFaultTimeout");
                }
            }
        }

        #endregion


        #region Constructors/Destructor
        
        internal ExpanderBaseViewModel(SystemViewModel system, ExpanderBaseModel model) : base(system, model)
        {

        }

        /// <summary>
        /// The body is empty; each derived copy constructor sets the copied model itself.
        /// </summary>
        internal ExpanderBaseViewModel(ExpanderBaseViewModel source) : base(source)
        {
        }

        #endregion
    }
}
