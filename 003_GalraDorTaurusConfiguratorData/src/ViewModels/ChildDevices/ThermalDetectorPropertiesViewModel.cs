/*
 * Shows a thermal detector's thermal class as a read-only bindable property, also reachable
 * through IThermalDetectorProperties. There is no setter, so the value changes only when the model
 * does. CopyTo runs the base copy and then asks a thermal detector target to re-read ThermalClass,
 * and Clone wraps a cloned model in a new view model.
 */
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.FireDetectors;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices
{
    public class ThermalDetectorPropertiesViewModel : ChildDevicePropertiesViewModel, IThermalDetectorProperties
    {
        #region Initializer

        private readonly ThermalDetectorModel _Model;

        public ThermalClass ThermalClass => _Model.ThermalClass;
        #endregion

        public ThermalDetectorPropertiesViewModel(ThermalDetectorModel model) : base(model)
        {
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
            var targetDerived = target as ThermalDetectorPropertiesViewModel;
            if (targetDerived != null)
            {
                // Raising this makes bindings re-read the value from the target's own model after
                // the base copy.
                targetDerived.OnPropertyChanged(nameof(ThermalClass));
            }
        }

        public override DevicePropertiesViewModel Clone()
        {
            ThermalDetectorModel clonedModel = (ThermalDetectorModel)_Model.Clone();
            ThermalDetectorPropertiesViewModel clonedPropertiesViewModel = new ThermalDetectorPropertiesViewModel(clonedModel);
            return clonedPropertiesViewModel;
        }

        #endregion
    }
}
