/*
 * Types the shared model field as an OutputModule24VModel. All output and relay settings and the
 * fault flags come from OutputModuleViewModel.
 */
using System.Diagnostics;

using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.OutputModules;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.OutputModules
{
    public sealed class OutputModule24VViewModel : OutputModuleViewModel
    {
        #region Model

        private OutputModule24VModel _Model
        {
            get { return (OutputModule24VModel)_model; }
            set { _model = value; }
        }

        #endregion

        #region Constructors/Destructor

        internal OutputModule24VViewModel(SystemViewModel system, OutputModule24VModel model) : base(system, model) 
        {            
        }
        
        internal OutputModule24VViewModel(OutputModule24VViewModel source) : base(source)
        {
            Debug.Assert(source != null);
            // Runs after the base copy constructor, so the copy made there through CreateCopy is
            // replaced by this new model.
            _Model = new OutputModule24VModel(source._Model);
        }

        #endregion
    }
}
