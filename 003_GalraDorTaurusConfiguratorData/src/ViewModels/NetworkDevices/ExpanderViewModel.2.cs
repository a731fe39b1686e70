/*
 * Types the shared model field as an ExpanderModel; both expander settings come from
 * ExpanderBaseViewModel.
 */
using System.Diagnostics;

using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    public sealed class ExpanderViewModel : ExpanderBaseViewModel
    {
        #region Model

        private ExpanderModel _Model
        {
            get { return (ExpanderModel)_model; }
            set { _model = value; }
        }

        #endregion

        #region Constructors/Destructor

        internal ExpanderViewModel(SystemViewModel system, ExpanderModel model) : base(system, model)
        {
            
        }

        internal ExpanderViewModel(ExpanderViewModel source) : base(source)
        {
            Debug.Assert(source != null);            
            // Replaces the model after the base constructors run, so the copy owns a new
            // ExpanderModel built from the source's.
            _Model = new ExpanderModel(source._Model);
        }

        #endregion
    }
}
