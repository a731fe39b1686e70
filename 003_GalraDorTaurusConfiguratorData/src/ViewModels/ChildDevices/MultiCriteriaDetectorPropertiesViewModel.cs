/*
 * Binds a multi-criteria detector's settings to a view. Optical sensitivity can be edited through
 * the model, while thermal class is only read. Both are also reachable through
 * IMulticriteriaDetectorProperties. CopyTo adds refresh notifications for both properties on a
 * matching target after the base copy, and Clone wraps a cloned model.
 */
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.FireDetectors;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices
{
    public class MultiCriteriaDetectorPropertiesViewModel : ChildDevicePropertiesViewModel
        , IMulticriteriaDetectorProperties
    {
        #region Initializer

        private readonly MultiCriteriaDetectorModel _model;

        #endregion

        #region Bindable Properties

        public OpticalSensitivity OpticalSensitivity
        {
            get { return _model.OpticalSensitivity; }
            set
            {
                if (_model.OpticalSensitivity != value)
                {
                    _model.OpticalSensitivity = value;
                    OnPropertyChanged(nameof(OpticalSensitivity));
                }
            }
        }

        /// <summary>
        /// There is no setter, so this view model never changes the thermal class. It only reports
        /// what the model holds.
        /// </summary>
        public ThermalClass ThermalClass => _model.ThermalClass;

        #endregion

        public MultiCriteriaDetectorPropertiesViewModel(MultiCriteriaDetectorModel model) 
            : base(model)
        {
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
            var targetDerived = target as MultiCriteriaDetectorPropertiesViewModel;
            if (targetDerived != null)
            {
                targetDerived.OnPropertyChanged(nameof(OpticalSensitivity));
                // Both properties are raised, including the read-only ThermalClass, so every
                // detector value shown for the target is re-read from its model.
                targetDerived.OnPropertyChanged(nameof(ThermalClass));
            }
        }

        public override DevicePropertiesViewModel Clone()
        {
            MultiCriteriaDetectorModel clonedModel = (MultiCriteriaDetectorModel)_model.Clone();
            MultiCriteriaDetectorPropertiesViewModel clonedPropertiesViewModel = new MultiCriteriaDetectorPropertiesViewModel(clonedModel);
            return clonedPropertiesViewModel;
        }

        #endregion
    }
}
