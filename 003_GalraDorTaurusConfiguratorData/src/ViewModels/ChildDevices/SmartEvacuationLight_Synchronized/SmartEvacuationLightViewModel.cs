/*
 * Base view model for synchronized smart evacuation lights: it passes the two dimming percentages
 * through to the model, decodes battery voltage, fault flags and internal status bits, and adds
 * charging to the fault check. The decoded properties have no setters; they are recomputed on each
 * read and announced from the two Raise overrides.
 */
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.SmartEvacuationLight_Synchronized;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.SmartEvacuationLight_Synchronized;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.SmartEvacuationLight_Synchronized
{
    public abstract class SmartEvacuationLightViewModel : ChildDeviceViewModel
    {
        #region Properties

        /// <summary>
        /// Uses 'as', so with any other model type this accessor yields null and the properties
        /// below throw NullReferenceException.
        /// </summary>
        new private ChildDeviceModel_SmartEvacuationLight_Synchronized _Model
            => _model as ChildDeviceModel_SmartEvacuationLight_Synchronized;

        public byte DimmingPercentageNormal
        {
            get => _Model.DimmingPercentageNormal;
            set
            {
                // Both dimming setters write and notify only on a real change; the byte is passed
                // through as is, with no range check here.
                if (_Model.DimmingPercentageNormal != value)
                {
                    _Model.DimmingPercentageNormal = value;
                    RaisePropertyChanged(nameof(DimmingPercentageNormal));
                }
            }
        }

        public byte DimmingPercentageEmergency
        {
            get => _Model.DimmingPercentageEmergency;
            set
            {
                if (_Model.DimmingPercentageEmergency != value)
                {
                    _Model.DimmingPercentageEmergency = value;
                    RaisePropertyChanged(nameof(DimmingPercentageEmergency));
                }
            }
        }

        public byte BatteryVoltageValue => _AnalogValues[0];

        public SmartEvacuationLightFaultFlags Faults => (SmartEvacuationLightFaultFlags)_ExtendedStatus[1];
        /// <summary>
        /// Bit 0 is emergency mode, bits 1 and 2 are test status, bits 3 to 5 coordinator test
        /// status, bit 6 test aborted and bit 7 battery charging; for InternalStatus 0x1D this
        /// gives true, test status 2, coordinator test status 3, false and false.
        /// </summary>
        public bool InternalStatus_EmergencyMode => global::System.Convert.ToBoolean(InternalStatus & 0x01);
        public SmartEvacuationLightTestStatus InternalStatus_TestStatus => (SmartEvacuationLightTestStatus)((InternalStatus >> 1) & 0x03);
        public SmartEvacuationLightCoordinatorTestStatus InternalStatus_CoordinatorTestStatus => (SmartEvacuationLightCoordinatorTestStatus)((InternalStatus >> 3) & 0x07);
        public bool InternalStatus_TestAborted => global::System.Convert.ToBoolean(InternalStatus & 0x40);
        public bool InternalStatus_BatteryCharging => global::System.Convert.ToBoolean(InternalStatus & 0x80);
        #endregion

        #region Events handlers

        protected override void RaiseAnalogValuesChanged()
        {
            base.RaiseAnalogValuesChanged();

            RaisePropertyChanged(nameof(BatteryVoltageValue));
        }

        /// <summary>
        /// Notifies Faults and all five InternalStatus properties, so a new property decoded from
        /// these bytes needs its own line here or bound views will not refresh.
        /// </summary>
        protected override void RaiseExtendedStatusChanged()
        {
            base.RaiseExtendedStatusChanged();

            RaisePropertyChanged(nameof(Faults));
            RaisePropertyChanged(nameof(InternalStatus_EmergencyMode));
            RaisePropertyChanged(nameof(InternalStatus_TestStatus));
            RaisePropertyChanged(nameof(InternalStatus_CoordinatorTestStatus));
            RaisePropertyChanged(nameof(InternalStatus_TestAborted));
            RaisePropertyChanged(nameof(InternalStatus_BatteryCharging));
        }
        #endregion

        #region Methods

        /// <summary>
        /// Short-circuits on the base check, then also reports a fault when the ChargingActive flag
        /// of the internal status is set.
        /// </summary>
        public override bool InternalStatusHasFaultFlags()
        {
            var _InternalStatus = (SmartEvacuationLight_InternalStatus)InternalStatus;

            return base.InternalStatusHasFaultFlags() || _InternalStatus.HasFlag(SmartEvacuationLight_InternalStatus.ChargingActive);
        }

        #endregion
        #region Constructors

        internal SmartEvacuationLightViewModel(SystemViewModel system, ChildDeviceModel_SmartEvacuationLight_Synchronized model) : base(system, model)
        {
        }

        internal SmartEvacuationLightViewModel(SmartEvacuationLightViewModel source) : base(source)
        {
        }

        #endregion
    }
}
