/*
 * Wraps a RemoteIndicatorModel in the child device view model base with no settings of its own,
 * only a typed model accessor and a copy constructor.
 */
using System.Diagnostics;

using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.OutputModules;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.AudioVisual_NonSynchronized
{
    public sealed class RemoteIndicatorViewModel : ChildDeviceViewModel
    {
        #region Model

        private RemoteIndicatorModel _Model
        {
            // Throws InvalidCastException if the shared field holds any other model type.
            get { return (RemoteIndicatorModel)_model; }
            set { _model = value; }
        }

        #endregion

        #region Constructors/Destructor

        internal RemoteIndicatorViewModel(SystemViewModel system, RemoteIndicatorModel model) 
            : base(system, model)
        {             
        }

        internal RemoteIndicatorViewModel(RemoteIndicatorViewModel source) : base(source)
        {
            Debug.Assert(source != null);
            // Runs after base(source), so the copy keeps a new model built from the source's
            // rather than the source's instance.
            _Model = new RemoteIndicatorModel(source._Model);
        }

        #endregion
    }
}
