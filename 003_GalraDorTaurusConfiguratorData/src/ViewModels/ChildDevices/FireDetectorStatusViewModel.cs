/*
 * Decodes a fire detector's status bytes into bindable values: four analog readings come from
 * indices 1 to 4 of the analog array, and fault and alarm flags come from indices 1 and 2 of the
 * extended status array. Each override calls the base first and then raises a notification for
 * every derived property tied to that array.
 */
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.FireDetectors;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices
{
    public class FireDetectorStatusViewModel : ChildDeviceStatusViewModel
    {
        #region Bindable Properties

        public byte OpticalValue => _AnalogValues[1];

        public byte RorValue => _AnalogValues[2];

        public byte ThermalValue => _AnalogValues[3];

        public byte ContaminationValue => _AnalogValues[4];

        public FireDetectorFaultFlags Faults => (FireDetectorFaultFlags)_ExtendedStatus[1];

        public FireDetectorAlarmFlags Alarms => (FireDetectorAlarmFlags)_ExtendedStatus[2];

        #endregion

        public FireDetectorStatusViewModel(ChildDeviceModel_FireDetector model) 
            : base(model)
        { }

        /// <summary>
        /// The base runs first, so its own analog notifications go out before the four detector
        /// readings are refreshed.
        /// </summary>
        protected override void RaiseAnalogValuesChanged()
        {
            base.RaiseAnalogValuesChanged();
            OnPropertyChanged(nameof(OpticalValue));
            OnPropertyChanged(nameof(RorValue));
            OnPropertyChanged(nameof(ThermalValue));
            OnPropertyChanged(nameof(ContaminationValue));
        }

        protected override void RaiseExtendedStatusChanged()
        {
            base.RaiseExtendedStatusChanged();
            OnPropertyChanged(nameof(Faults));
            OnPropertyChanged(nameof(Alarms));
        }
    }
}
