/*
 * Types the shared model field as a VegaTranslatorModel; compatibility mode and legacy behavior
 * come from VegaCoordinatorViewModel.
 */
using System.Diagnostics;

using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    public sealed class VegaTranslatorViewModel : VegaCoordinatorViewModel
    {
        #region Model

        private VegaTranslatorModel _Model
        {
            get { return (VegaTranslatorModel)_model; }
            set { _model = value; }
        }

        #endregion


        
        #region Constructors/Destructor

        internal VegaTranslatorViewModel(SystemViewModel system, VegaTranslatorModel model) : base(system, model)
        {

        }

        internal VegaTranslatorViewModel(VegaTranslatorViewModel source) : base(source)
        {
            Debug.Assert(source != null);            
            // The copy keeps this new model built from the source's, since the Vega base copy
            // constructor body is empty.
            _Model = new VegaTranslatorModel(source._Model);
        }

        #endregion
    }
}
