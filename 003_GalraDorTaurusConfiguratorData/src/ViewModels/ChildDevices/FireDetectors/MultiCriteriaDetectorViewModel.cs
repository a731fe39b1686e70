/*
 * Exposes the multi criteria detector's optical sensitivity as an editable property that calls
 * RaisePropertyChanged, and its thermal class as read-only. These sit on top of the analog values
 * and the fault and alarm flags that FireDetectorViewModel reads from the shared status arrays.
 * The copy constructor gives the copy its own model instance.
 */
using System.Diagnostics;

using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.FireDetectors;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.FireDetectors
{
    /// <summary>All properties that are specific to the multi criteria fire detector.</summary>
    public sealed class MultiCriteriaDetectorViewModel : FireDetectorViewModel, IOpticalChannel, IThermalChannel
    {
        #region Model

        private MultiCriteriaDetectorModel _Model
        {
            get { return (MultiCriteriaDetectorModel)_model; }
            set { _model = value; }
        }

        #endregion

        #region Public Properties

        public OpticalSensitivity OpticalSensitivity
        {
            get { return _Model.OpticalSensitivity; }
            set
            {
                // The model is written and RaisePropertyChanged is called only on a real change,
                // so assigning the current value raises nothing.
                if (_Model.OpticalSensitivity != value)
                {
                    _Model.OpticalSensitivity = value;
                    RaisePropertyChanged("OpticalSensitivity");
                }
            }
        }

        /// <summary>Not configurable on multicriteria device, gets the default thermal class</summary>
        public ThermalClass ThermalClass { get { return _Model.ThermalClass; } }

        #endregion

        #region Constructors/Destructor
        
        internal MultiCriteriaDetectorViewModel(SystemViewModel system, MultiCriteriaDetectorModel model) : base(system, model)
        {

        }

        internal MultiCriteriaDetectorViewModel(MultiCriteriaDetectorViewModel vm) : base(vm)
        {
            Debug.Assert(vm != null);
            
            // Replaces whatever model the base constructors left in the shared field with a new
            // one built from the source's model.
            _Model = new MultiCriteriaDetectorModel(vm._Model);
        }
        
        #endregion
    }
}
