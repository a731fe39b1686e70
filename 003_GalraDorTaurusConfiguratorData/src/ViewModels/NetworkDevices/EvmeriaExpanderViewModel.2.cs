/*
 * Types the shared model field as an EvmeriaExpanderModel. It adds nothing to the supervision
 * period and link fault timeout that ExpanderBaseViewModel exposes.
 */
using System.Diagnostics;

using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    public sealed class EvmeriaExpanderViewModel : ExpanderBaseViewModel
    {
        #region Model

        private EvmeriaExpanderModel _Model
        {
            get { return (EvmeriaExpanderModel)_model; }
            set { _model = value; }
        }

        #endregion


        
        #region Constructors/Destructor

        internal EvmeriaExpanderViewModel(SystemViewModel system, EvmeriaExpanderModel model) : base(system, model)
        {

        }

        internal EvmeriaExpanderViewModel(EvmeriaExpanderViewModel source) : base(source)
        {
            Debug.Assert(source != null);            
            // The copy gets a new model built from the source's, not the source's own instance.
            _Model = new EvmeriaExpanderModel(source._Model);
        }

        #endregion
    }
}
