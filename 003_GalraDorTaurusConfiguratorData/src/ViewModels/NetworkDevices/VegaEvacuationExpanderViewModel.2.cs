/*
 * Types the shared model field as a VegaEvacuationExpanderModel; supervision period and link fault
 * timeout come from ExpanderBaseViewModel.
 */
using System.Diagnostics;

using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    public sealed class VegaEvacuationExpanderViewModel : ExpanderBaseViewModel
    {
        #region Model

        private VegaEvacuationExpanderModel _Model
        {
            // Throws InvalidCastException if the shared field holds any other model type.
            get { return (VegaEvacuationExpanderModel)_model; }
            set { _model = value; }
        }

        #endregion


        
        #region Constructors/Destructor

        internal VegaEvacuationExpanderViewModel(SystemViewModel system, VegaEvacuationExpanderModel model) : base(system, model)
        {
            
        }

        internal VegaEvacuationExpanderViewModel(VegaEvacuationExpanderViewModel source) : base(source)
        {
            Debug.Assert(source != null);            
            // Gives the copy a new model built from the source's rather than the source's
            // instance.
            _Model = new VegaEvacuationExpanderModel(source._Model);
        }

        #endregion
    }
}
