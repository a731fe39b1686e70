/*
 * Types the shared model field as an OutputModule220VModel. All output and relay settings and the
 * fault flags come from OutputModuleViewModel.
 */
using System.Diagnostics;

using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.OutputModules;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.OutputModules
{
    public sealed class OutputModule220VViewModel : OutputModuleViewModel
    {
        #region Model

        private OutputModule220VModel _Model
        {
            get { return (OutputModule220VModel)_model; }
            set { _model = value; }
        }

        #endregion

        #region Constructors/Destructor

        internal OutputModule220VViewModel(SystemViewModel system, OutputModule220VModel model) 
            : base(system, model)
        {
        }

        internal OutputModule220VViewModel(OutputModule220VViewModel source) : base(source)
        {
            Debug.Assert(source != null);
            // Runs after the base copy constructor, so the copy made there through CreateCopy is
            // replaced by this new model.
            _Model = new OutputModule220VModel(source._Model);
        }

        #endregion
    }
}
