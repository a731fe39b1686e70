/*
 * Exposes an optical detector's sensitivity for editing, both as a bindable property and through
 * IOpticalDetectorProperties. The setter writes into the wrapped model and notifies only on a real
 * change. CopyTo runs the base copy and then refreshes the sensitivity binding on an optical
 * detector target. Clone creates a separate view model over a cloned model rather than sharing
 * this one.
 */
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.FireDetectors;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices
{
    public class OpticalDetectorPropertiesViewModel : ChildDevicePropertiesViewModel
        , IOpticalDetectorProperties
    {
        #region Private Members

        private readonly OpticalDetectorModel _Model;

        #endregion

        #region Bindable Properties

        public OpticalSensitivity OpticalSensitivity
        {
            get { return _Model.OpticalSensitivity; }
            set
            {
                if (_Model.OpticalSensitivity != value)
                {
                    _Model.OpticalSensitivity = value;
                    OnPropertyChanged(nameof(OpticalSensitivity));
                }
            }
        }

        #endregion

        public OpticalDetectorPropertiesViewModel(OpticalDetectorModel model) : base(model)
        {
            // Debug.Assert is compiled only into debug builds, so a release build does not check
            // the model here.
            Debug.Assert(model != null);

            _Model = model;
        }

        #region Base Class Implementation

        public override void CopyTo(DevicePropertiesViewModel target)
        {
            Debug.Assert(target != null);

            // Base property copy
            base.CopyTo(target);

            // Derived property copy
            var targetDerived = target as OpticalDetectorPropertiesViewModel;
            // Any other target type receives just the base copy.
            if (targetDerived != null)
            {
                targetDerived.OnPropertyChanged(nameof(OpticalSensitivity));
            }
        }

        public override DevicePropertiesViewModel Clone()
        {
            // The cast requires the model's Clone to return an OpticalDetectorModel. Otherwise it
            // throws InvalidCastException.
            OpticalDetectorModel clonedModel = (OpticalDetectorModel)_Model.Clone();
            OpticalDetectorPropertiesViewModel clonedPropertiesViewModel = new OpticalDetectorPropertiesViewModel(clonedModel);
            return clonedPropertiesViewModel;
        }

        #endregion
    }
}
