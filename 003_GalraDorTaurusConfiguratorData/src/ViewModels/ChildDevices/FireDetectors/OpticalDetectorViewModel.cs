/*
 * Presents an optical detector model to the view layer and implements IOpticalChannel by passing
 * OpticalSensitivity through to the model with change notification.
 */
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.FireDetectors;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.FireDetectors
{
    public sealed class OpticalDetectorViewModel : FireDetectorViewModel,IOpticalChannel
    {
        #region Properties

        /// <summary>
        /// A direct cast of _model; any other model type throws InvalidCastException.
        /// </summary>
        new private OpticalDetectorModel _Model
        {
            get => (OpticalDetectorModel)_model;
            set => _model = value;
        }

        #endregion

        #region IOpticalChannel Implementation

        public OpticalSensitivity OpticalSensitivity
        {
            get => _Model.OpticalSensitivity;
            set
            {
                // Writes and notifies only when the value differs, so assigning the current
                // sensitivity raises no PropertyChanged.
                if (_Model.OpticalSensitivity != value)
                {
                    _Model.OpticalSensitivity = value;
                    RaisePropertyChanged(nameof(OpticalSensitivity));
                }
            }
        }

        #endregion

        #region Constructors

        internal OpticalDetectorViewModel(SystemViewModel system, OpticalDetectorModel model) : base(system, model)
        {
        }

        internal OpticalDetectorViewModel(OpticalDetectorViewModel source) : base(source)
        {
            Debug.Assert(source != null);

            // Assigns a new model built from the source's, so the two view models no longer share
            // a model object.
            _Model = new OpticalDetectorModel(source._Model);
        }

        #endregion
    }
}
