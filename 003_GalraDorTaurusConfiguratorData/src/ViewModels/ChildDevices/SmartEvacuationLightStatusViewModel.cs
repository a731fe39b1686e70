/*
 * Decodes a smart evacuation light's status. Battery voltage comes from index 0 of the analog
 * array, fault flags from index 1 of the extended status, and five values are unpacked from the
 * inherited InternalStatus bit field. Every decoded value is refreshed when extended status
 * changes, and the fault check also reports true while ChargingActive is set.
 */
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.SmartEvacuationLight_Synchronized;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.SmartEvacuationLight_Synchronized;
using System;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices
{
    public class SmartEvacuationLightStatusViewModel : ChildDeviceStatusViewModel
    {
        #region Bindable Properties

        // analog Values
        public byte BatteryVoltageValue => _AnalogValues[0];

        // extended status
        public SmartEvacuationLightFaultFlags Faults => (SmartEvacuationLightFaultFlags)_ExtendedStatus[1];

        /// <summary>
        /// InternalStatus is split by bit: bit 0 is emergency mode, bits 1-2 are test status, bits
        /// 3-5 are coordinator test status, bit 6 is test aborted and bit 7 is charging. For
        /// example, 77 (binary 0100 1101) gives emergency true, test status 2, coordinator test
        /// status 1, aborted true and charging false.
        /// </summary>
        public bool InternalStatus_EmergencyMode => Convert.ToBoolean(InternalStatus & 1);

        public SmartEvacuationLightTestStatus InternalStatus_TestStatus => (SmartEvacuationLightTestStatus)((InternalStatus >> 1) & 3);

        public SmartEvacuationLightCoordinatorTestStatus InternalStatus_CoordinatorTestStatus => (SmartEvacuationLightCoordinatorTestStatus)((InternalStatus >> 3) & 7);

        public bool InternalStatus_TestAborted => Convert.ToBoolean(InternalStatus & 64);

        public bool InternalStatus_BatteryCharging => Convert.ToBoolean(InternalStatus & 128);
        #endregion

        public SmartEvacuationLightStatusViewModel(ChildDeviceModel_SmartEvacuationLight_Synchronized model) 
            : base(model)
        { }

        #region Events 

        protected override void RaiseAnalogValuesChanged()
        {
            base.RaiseAnalogValuesChanged();
            OnPropertyChanged(nameof(BatteryVoltageValue));
        }

        protected override void RaiseExtendedStatusChanged()
        {
            base.RaiseExtendedStatusChanged();
            OnPropertyChanged(nameof(Faults));
            OnPropertyChanged(nameof(InternalStatus_EmergencyMode));
            OnPropertyChanged(nameof(InternalStatus_TestStatus));
            OnPropertyChanged(nameof(InternalStatus_CoordinatorTestStatus));
            OnPropertyChanged(nameof(InternalStatus_TestAborted));
            OnPropertyChanged(nameof(InternalStatus_BatteryCharging));
        }

        #endregion

        public override bool InternalStatusHasFaultFlags()
        {
            var intStatus =  (SmartEvacuationLight_InternalStatus)InternalStatus;
            // Returns true when the base finds fault flags, or when the ChargingActive flag is set
            // even though the base finds none.
            return base.InternalStatusHasFaultFlags() || intStatus.HasFlag(SmartEvacuationLight_InternalStatus.ChargingActive);
        }
    }
}
