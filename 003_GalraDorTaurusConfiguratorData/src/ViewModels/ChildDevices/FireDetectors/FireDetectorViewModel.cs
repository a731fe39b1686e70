using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.FireDetectors;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.FireDetectors
{
    /// <summary>All properties that are common for all fire detector viewmodels. Base class for all fire detector viewmodels.</summary>
    public abstract class FireDetectorViewModel : ChildDeviceViewModel
    {
        #region Public Properties

        /// <summary>Current value of the optical chamber</summary>
        public byte OpticalValue { get { return _AnalogValues[1]; } }

        /// <summary>Current value of the ror chamber</summary>
        public byte RorValue { get { return _AnalogValues[2]; } }

        /// <summary>Current value of the thermal chamber</summary>
        public byte ThermalValue { get { return _AnalogValues[3]; } }

        /// <summary>Current value of the contamination input</summary>
        public byte ContaminationValue { get { return _AnalogValues[4]; } }

        /// <summary>Fault state of the fire detector</summary>
        public FireDetectorFaultFlags Faults { get { return (FireDetectorFaultFlags)_ExtendedStatus[1]; } }

        /// <summary>Alarm state of the fire detector</summary>
        public FireDetectorAlarmFlags Alarms { get { return (FireDetectorAlarmFlags)_ExtendedStatus[2]; } }

        #endregion

        #region Protected methods

        /// <summary>
        /// Raises every analog property read from _AnalogValues, so the set of names here must
        /// match the getters above.
        /// </summary>
        protected override void RaiseAnalogValuesChanged()
        {
            base.RaiseAnalogValuesChanged();

            RaisePropertyChanged("OpticalValue");
            RaisePropertyChanged("RorValue");
            RaisePropertyChanged("ThermalValue");
            RaisePropertyChanged("ContaminationValue");
        }

        /// <summary>
        /// Status byte 1 drives Faults and byte 2 drives Alarms; both are refreshed after the base
        /// status properties.
        /// </summary>
        protected override void RaiseExtendedStatusChanged()
        {
            base.RaiseExtendedStatusChanged();

            RaisePropertyChanged("Faults");
            RaisePropertyChanged("Alarms");
        }

        #endregion

        #region Constructors/Destructor

        internal FireDetectorViewModel(SystemViewModel system, ChildDeviceModel_FireDetector model)
            : base(system, model)
        {
        }

        /// <summary>
        /// Abstract copy base that copies no model; each sealed detector must assign its own copy.
        /// </summary>
        internal FireDetectorViewModel(FireDetectorViewModel source) : base(source)
        {
        }

        #endregion
    }
}
