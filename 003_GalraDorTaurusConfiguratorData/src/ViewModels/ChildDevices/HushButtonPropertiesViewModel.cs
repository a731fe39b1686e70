/*
 * Lets a bound view edit a hush button's hold period, buzzer option and buzzer on-time, and each
 * setter writes directly to the wrapped model. IsBuzzerOnTimeEditable is derived from
 * BuzzerOption, so changing the option also refreshes it. CopyTo lets the base copy shared
 * properties and then notifies every derived property on a hush button target. Clone wraps a
 * cloned model in a new view model.
 */
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.InputModules;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.InputModules;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices
{
    public class HushButtonPropertiesViewModel : ChildDevicePropertiesViewModel
    {
        #region Private Members

        private readonly HushButtonModel _model;

        #endregion

        #region Bindable Properties

        public ushort HoldPeriod_s
        {
            get { return _model.HoldPeriod_s; }
            set
            {
                if (_model.HoldPeriod_s != value)
                {
                    _model.HoldPeriod_s = value;
                    OnPropertyChanged(nameof(HoldPeriod_s));
                }
            }
        }

        public HushButtonBuzzerOption BuzzerOption
        {
            get { return _model.BuzzerOption; }
            set
            {
                if (_model.BuzzerOption != value)
                {
                    _model.BuzzerOption = value;
                    OnPropertyChanged(nameof(BuzzerOption));
                    // The editable flag has no setter or backing value of its own. Apart from
                    // CopyTo, this is the only place that tells bindings it may have changed.
                    OnPropertyChanged(nameof(IsBuzzerOnTimeEditable));
                }
            }
        }

        public byte BuzzerOnTime_s
        {
            get { return _model.BuzzerOnTime_s; }
            set
            {
                if (_model.BuzzerOnTime_s != value)
                {
                    _model.BuzzerOnTime_s = value;
                    OnPropertyChanged(nameof(BuzzerOnTime_s));
                }
            }
        }

        /// <summary>
        /// Only the two period-based options make the on-time editable. For example, PeriodStart
        /// gives true and On gives false.
        /// </summary>
        public bool IsBuzzerOnTimeEditable
        {
            get
            {
                switch(BuzzerOption)
                {
                    case HushButtonBuzzerOption.PeriodEnd:
                    case HushButtonBuzzerOption.PeriodStart:
                        return true;
                    case HushButtonBuzzerOption.Off:
                    case HushButtonBuzzerOption.On:
                    case HushButtonBuzzerOption.DrivenByControlPanel:
                    // Any value outside the listed options, such as an unnamed enum number, falls
                    // through to false.
                    default:
                        return false;
                }
            }
        }

        #endregion

        public HushButtonPropertiesViewModel(HushButtonModel model)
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
            var targetDerived = target as HushButtonPropertiesViewModel;
            // A target of another type gets only the base copy, because the cast yields null.
            if (targetDerived != null)
            {
                targetDerived.OnPropertyChanged(nameof(HoldPeriod_s));
                targetDerived.OnPropertyChanged(nameof(BuzzerOption));
                // IsBuzzerOnTimeEditable depends on BuzzerOption, so it is raised together with it.
                targetDerived.OnPropertyChanged(nameof(IsBuzzerOnTimeEditable));
                targetDerived.OnPropertyChanged(nameof(BuzzerOnTime_s));
            }
        }

        public override DevicePropertiesViewModel Clone()
        {
            // The cast requires the model's Clone to return a HushButtonModel. Any other type
            // throws InvalidCastException.
            HushButtonModel clonedModel = (HushButtonModel)_model.Clone();
            HushButtonPropertiesViewModel clonedPropertiesViewModel = new HushButtonPropertiesViewModel(clonedModel);
            return clonedPropertiesViewModel;
        }

        #endregion
    }
}
