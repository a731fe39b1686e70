/*
 * Exposes a smart evacuation light's status for binding: two nullable byte readings, a nullable
 * test status and seven nullable flags, each computed on every get by DeviceStatusHelper from
 * CurrentDevice. Because no value is cached, raising a property name is all it takes to refresh
 * it. The constructor requires a SmartEvacuationLightStatusViewModel and subscribes to its
 * PropertyChanged. The handler maps AnalogValues to the two readings, Faults to
 * RaiseStatusFlagsChanged, and each of three internal status properties to one matching view-model
 * property. Dispose detaches the handler.
 */
using System;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using System.ComponentModel;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.SmartEvacuationLight_Synchronized;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Status.ChildDevices
{
    /// <summary>
    /// All status properties here are nullable and returned without unwrapping, so a missing helper
    /// value reaches bindings as null instead of throwing.
    /// </summary>
    public class SmartEvacuationLightInfoViewModel : ChildDeviceInfoViewModel
    {
    /*
    =====================================================================================================================
      P R I V A T E   F I E L D S
    =====================================================================================================================
    */


        // ===================================================================================================================
        // SmartEvacuationLightStatusViewModel _status
        // -------------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Backing field
        /// </summary>
        private readonly SmartEvacuationLightStatusViewModel _status;

    /*
    =====================================================================================================================
      P U B L I C   P R O P E R T I E S
    =====================================================================================================================
    */

        // ===================================================================================================================
        // byte? BatteryVoltageValue { get; }
        // -------------------------------------------------------------------------------------------------------------------
        public byte? BatteryVoltageValue
            => DeviceStatusHelper.TryGetBatteryVoltageValue(this.CurrentDevice);


        // ===================================================================================================================
        // byte? AnalogStandardValue { get; }
        // -------------------------------------------------------------------------------------------------------------------
        public byte? AnalogStandardValue
            => DeviceStatusHelper.TryGetAnalogStandardValue(this.CurrentDevice);


        // ===================================================================================================================
        // bool? HasLastTestFunctionBatteryFault { get; }
        // -------------------------------------------------------------------------------------------------------------------
        public bool? HasLastTestFunctionBatteryFault
            => DeviceStatusHelper.TryGetLastTestFunctionBatteryFault(this.CurrentDevice);

        // ===================================================================================================================
        // bool? HasLastTestDurationBatteryFault { get; }
        // -------------------------------------------------------------------------------------------------------------------
        public bool? HasLastTestDurationBatteryFault
            => DeviceStatusHelper.TryGetLastTestDurationBatteryFault(this.CurrentDevice);


        // ===================================================================================================================
        // bool? HasLastTestLedFault { get; }
        // -------------------------------------------------------------------------------------------------------------------
        public bool? HasLastTestLedFault
            => DeviceStatusHelper.TryGetLastTestLedFault(this.CurrentDevice);



        // ===================================================================================================================
        // bool? HasControlGearFault { get; }
        // -------------------------------------------------------------------------------------------------------------------
        public bool? HasControlGearFault
            => DeviceStatusHelper.TryGetControlGearFault(this.CurrentDevice);


        // ===================================================================================================================
        // bool? HasEmergencyModeActive { get; }
        // -------------------------------------------------------------------------------------------------------------------
        public bool? HasEmergencyModeActive
            => DeviceStatusHelper.TryGetEmergencyModeActive(this.CurrentDevice);


        // ===================================================================================================================
        // SmartEvacuationLightTestStatus? TestStatus { get; }
        // -------------------------------------------------------------------------------------------------------------------
        public SmartEvacuationLightTestStatus? TestStatus
            => DeviceStatusHelper.TryGetSmartEvacuationLightTestStatus(this.CurrentDevice);


        // ===================================================================================================================
        // bool? HasBatteryChargerFault { get; }
        // -------------------------------------------------------------------------------------------------------------------
        public bool? HasBatteryChargerFault
            => DeviceStatusHelper.TryGetBatteryChargerFault(this.CurrentDevice);


        // ===================================================================================================================
        // bool? HasBatteryChargingActive { get; }
        // -------------------------------------------------------------------------------------------------------------------
        public bool? HasBatteryChargingActive
            => DeviceStatusHelper.TryGetBatteryChargingActive(this.CurrentDevice);

    /*
    =====================================================================================================================
      P U B L I C   C O N S T R U C T O R S
    =====================================================================================================================
    */

        // ===================================================================================================================
        // SmartEvacuationLightInfoViewModel(ChildDeviceViewModel device)
        // -------------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Constructor
        /// </summary>
        public SmartEvacuationLightInfoViewModel(ChildDeviceViewModel device) : base(device)
        {
            // Null or a Status of any other type throws ArgumentException, after the base
            // constructor has run.
            if (device.Status is not SmartEvacuationLightStatusViewModel status)
                throw new ArgumentException(nameof(device));

            // Kept in a readonly field so that Dispose detaches from the same instance.
            this._status = status;
            // The subscription lasts until Dispose removes it.
            this._status.PropertyChanged += Status_PropertyChanged;
        }

    /*
    =====================================================================================================================
      E V E N T   H A N D L E R S
    =====================================================================================================================
    */

        // ===================================================================================================================
        // void Status_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        // -------------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Event handler for 'INotifyPropertyChanged.PropertyChanged' event of '_status' private field
        /// </summary>
        private void Status_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Besides AnalogValues and Faults, three internal status properties each map to a
            // single view-model property, so each can refresh without touching the fault flags.
            switch (e.PropertyName)
            {
                // An AnalogValues change refreshes the two readings only; it does not re-raise any
                // flag.
                case nameof(this._status.AnalogValues):
                    // BatteryVoltageValue and AnalogStandardValue both come from
                    // DeviceStatusHelper using CurrentDevice and are recomputed on each get.
                    this.OnPropertyChanged(nameof(this.BatteryVoltageValue));
                    this.OnPropertyChanged(nameof(this.AnalogStandardValue));
                    break;
                // Faults refreshes the last-test, control gear and battery charger flags, plus the base flags.
                case nameof(this._status.Faults):
                    this.RaiseStatusFlagsChanged();
                    break;
                // Emergency mode, test status and battery charging are not raised by
                // RaiseStatusFlagsChanged, so only their own internal status changes refresh them;
                // a Faults change leaves their bindings as they were.
                case nameof(this._status.InternalStatus_EmergencyMode):
                    this.OnPropertyChanged(nameof(this.HasEmergencyModeActive));
                    break;
                // TestStatus is a nullable SmartEvacuationLightTestStatus, so bindings must accept
                // null as well as the enum values.
                case nameof(this._status.InternalStatus_TestStatus):
                    this.OnPropertyChanged(nameof(this.TestStatus));
                    break;
                // Example: if the status raises InternalStatus_BatteryCharging, only
                // HasBatteryChargingActive is re-read; HasBatteryChargerFault waits for a Faults
                // change.
                case nameof(this._status.InternalStatus_BatteryCharging):
                    this.OnPropertyChanged(nameof(this.HasBatteryChargingActive));
                    break;
            }
        }

    /*
    =====================================================================================================================
      P R O T E C T E D   M E T H O D S
    =====================================================================================================================
    */

        // ===================================================================================================================
        // void RaiseStatusFlagsChanged()
        // -------------------------------------------------------------------------------------------------------------------
        protected override void RaiseStatusFlagsChanged()
        {
            // The base flags are raised first, then the five fault-derived flags.
            base.RaiseStatusFlagsChanged();

            // These getters pass the helper's bool? straight through without .Value, so a null
            // from the helper reaches the binding unchanged.
            this.OnPropertyChanged(nameof(this.HasLastTestFunctionBatteryFault));
            this.OnPropertyChanged(nameof(this.HasLastTestDurationBatteryFault));
            // HasLastTestLedFault, like the two battery test flags, refreshes only through this
            // method, so only a Faults change updates it.
            this.OnPropertyChanged(nameof(this.HasLastTestLedFault));
            this.OnPropertyChanged(nameof(this.HasControlGearFault));
            // A new fault-derived property needs its own line here to refresh on Faults changes.
            this.OnPropertyChanged(nameof(this.HasBatteryChargerFault));
        }

        // ===================================================================================================================
        // void Dispose(bool disposing)
        // -------------------------------------------------------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            // Base disposal runs first; this class then removes only its own subscription.
            base.Dispose(disposing);

            // Managed objects are touched only on the disposing path, following the standard
            // dispose pattern.
            if (disposing)
            {
                // Removing the handler stops the status object from notifying, and keeping alive,
                // this view model after it is disposed.
                this._status.PropertyChanged -= Status_PropertyChanged;
            }
        }
    }
}
