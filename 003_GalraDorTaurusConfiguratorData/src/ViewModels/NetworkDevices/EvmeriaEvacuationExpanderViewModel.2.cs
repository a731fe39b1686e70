/*
 * Types the shared model field as an EvmeriaEvacuationExpanderModel. Supervision period and link
 * fault timeout come from ExpanderBaseViewModel, and the copy constructor builds a new model from
 * the source's.
 */
using System.Diagnostics;

using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    public sealed class EvmeriaEvacuationExpanderViewModel : ExpanderBaseViewModel
    {
        #region Model

        private EvmeriaEvacuationExpanderModel _Model
        {
            get { return (EvmeriaEvacuationExpanderModel)_model; }
            set { _model = value; }
        }

        #endregion


        
        #region Constructors/Destructor

        internal EvmeriaEvacuationExpanderViewModel(SystemViewModel system, EvmeriaEvacuationExpanderModel model) 
            : base(system, model)
        {

        }

        internal EvmeriaEvacuationExpanderViewModel(EvmeriaEvacuationExpanderViewModel source) : base(source)
        {
            Debug.Assert(source != null);            
            // ExpanderBaseViewModel's copy constructor body is empty, so the new model set here is
            // the one the copy ends up holding.
            _Model = new EvmeriaEvacuationExpanderModel(source._Model);
        }

        #endregion
    }
}
