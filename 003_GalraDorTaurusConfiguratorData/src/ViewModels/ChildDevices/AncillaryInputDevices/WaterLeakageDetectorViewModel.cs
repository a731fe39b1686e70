/*
 * Wraps a WaterLeakageDetectorModel in the child device view model base with no settings of its
 * own, only a typed model accessor and a copy constructor.
 */
using System.Diagnostics;

using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AncillaryInputDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.AncillaryInputDevices
{
    public sealed class WaterLeakageDetectorViewModel : ChildDeviceViewModel
    {
        #region Model

        private WaterLeakageDetectorModel _Model
        {
            // Throws InvalidCastException if the shared field holds any other model type; a null
            // field casts to null.
            get { return (WaterLeakageDetectorModel)_model; }
            set { _model = value; }
        }

        #endregion

        #region Constructors/Destructor

        internal WaterLeakageDetectorViewModel(SystemViewModel system, WaterLeakageDetectorModel model) 
            : base(system, model)
        {           
        }

        internal WaterLeakageDetectorViewModel(WaterLeakageDetectorViewModel source) : base(source)
        {
            Debug.Assert(source != null);
            // Runs after base(source) has returned, so the copy keeps a new model of its own
            // rather than the source's instance.
            _Model = new WaterLeakageDetectorModel(source._Model);
        }

        #endregion

    }
}
