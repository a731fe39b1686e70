/*
 * Exposes the two dimming percentages of a synchronized smart evacuation light, one for normal and
 * one for emergency operation, as editable bindable properties backed by the model. Each setter
 * writes through to the model and notifies only on a change. CopyTo lets the base copy shared
 * properties and then refreshes both dimming values on a matching target. Clone returns a new view
 * model over a cloned model.
 */
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.SmartEvacuationLight_Synchronized;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices
{
    public class SmartEvacuationLightPropertiesViewModel : ChildDevicePropertiesViewModel
    {
        #region Private Members

        private readonly ChildDeviceModel_SmartEvacuationLight_Synchronized _model;

        #endregion

        #region Bindable Properties

        public byte DimmingPercentageNormal
        {
            get { return _model.DimmingPercentageNormal; }
            set
            {
                // The setter writes any byte from 0 to 255 into the model unchanged. An equal
                // value raises no notification.
                if (_model.DimmingPercentageNormal != value)
                {
                    _model.DimmingPercentageNormal = value;
                    OnPropertyChanged(nameof(DimmingPercentageNormal));
                }
            }
        }

        public byte DimmingPercentageEmergency
        {
            get { return _model.DimmingPercentageEmergency; }
            set
            {
                // The emergency value is stored separately from the normal one, so editing either
                // leaves the other and its binding untouched.
                if (_model.DimmingPercentageEmergency != value)
                {
                    _model.DimmingPercentageEmergency = value;
                    OnPropertyChanged(nameof(DimmingPercentageEmergency));
                }
            }
        }

        #endregion

        public SmartEvacuationLightPropertiesViewModel(ChildDeviceModel_SmartEvacuationLight_Synchronized model) 
            : base(model)
        {
            // Debug.Assert is checked only in debug builds, so a release build does not test for a
            // null model here.
            Debug.Assert(model != null);

            _model = model;
        }

        #region Base Class Implementation

        public override void CopyTo(DevicePropertiesViewModel target)
        {
            Debug.Assert(target != null);

            // Base property copy
            base.CopyTo(target);

            // Derived property copy
            var targetDerived = target as SmartEvacuationLightPropertiesViewModel;
            // Any other view model type fails the cast and gets only the base copy.
            if (targetDerived != null)
            {
                targetDerived.OnPropertyChanged(nameof(DimmingPercentageNormal));
                targetDerived.OnPropertyChanged(nameof(DimmingPercentageEmergency));
            }
        }

        public override DevicePropertiesViewModel Clone()
        {
            // The cast requires the model's Clone to return the synchronized light model type.
            // Otherwise it throws InvalidCastException.
            ChildDeviceModel_SmartEvacuationLight_Synchronized clonedModel = (ChildDeviceModel_SmartEvacuationLight_Synchronized)_model.Clone();
            SmartEvacuationLightPropertiesViewModel clonedPropertiesViewModel = new SmartEvacuationLightPropertiesViewModel(clonedModel);
            return clonedPropertiesViewModel;
        }

        #endregion
    }
}
