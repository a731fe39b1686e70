/*
 * Wraps a door holder model so a bound view can edit its IsCatBEnabled setting. The setter writes
 * straight to the model and notifies bindings. CopyTo lets the base copy shared properties and
 * then tells a door holder target to refresh the flag. Clone builds a separate view model around a
 * cloned model rather than sharing this one.
 */
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.OutputModules;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices
{
    public class DoorHolderPropertiesViewModel : ChildDevicePropertiesViewModel
    {
        #region Private Members

        private readonly DoorHolderModel _model;

        #endregion

        #region Bindable Properties

        public bool IsCatBEnabled
        {
            get { return _model.IsCatBEnabled; }
            set
            {
                // The equality check means setting the current value again writes nothing and
                // raises no PropertyChanged.
                if (_model.IsCatBEnabled != value)
                {
                    _model.IsCatBEnabled = value;
                    OnPropertyChanged(nameof(IsCatBEnabled));
                }
            }
        }

        #endregion

        public DoorHolderPropertiesViewModel(DoorHolderModel model) 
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
            var targetDerived = target as DoorHolderPropertiesViewModel;
            // The as cast gives null for any other view model type, so such a target gets only the
            // base copy.
            if (targetDerived != null)
            {
                targetDerived.OnPropertyChanged(nameof(IsCatBEnabled));
            }
        }

        public override DevicePropertiesViewModel Clone()
        {
            DoorHolderModel clonedModel = (DoorHolderModel)_model.Clone();
            DoorHolderPropertiesViewModel clonedPropertiesViewModel = new DoorHolderPropertiesViewModel(clonedModel);
            return clonedPropertiesViewModel;
        }

        #endregion
    }
}
