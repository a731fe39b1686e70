/*
 * Presents a fire detector's readings and flags for binding: four nullable byte readings
 * (OpticalValue, RorValue, ThermalValue, ContaminationValue) and three bool flags, each computed
 * on every get by DeviceStatusHelper from CurrentDevice, so nothing is cached here. The
 * constructor requires a FireDetectorStatusViewModel as the device's Status and subscribes to its
 * PropertyChanged. An AnalogValues change notifies the four readings and then all flags. A Faults
 * change notifies the flags only, through RaiseStatusFlagsChanged, which chains to the base before
 * adding the three detector flags. Dispose removes the subscription.
 */
using System;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using System.ComponentModel;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Status.ChildDevices
{
    public class FireDetectorInfoViewModel : ChildDeviceInfoViewModel
    {
    /*
    =====================================================================================================================
      P R I V A T E   F I E L D S
    =====================================================================================================================
    */


        // ===================================================================================================================
        // FireDetectorStatusViewModel _status
        // -------------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Backing field
        /// </summary>
        private readonly FireDetectorStatusViewModel _status;

    /*
    =====================================================================================================================
      P U B L I C   P R O P E R T I E S
    =====================================================================================================================
    */

        // ===================================================================================================================
        // byte? OpticalValue { get; }
        // -------------------------------------------------------------------------------------------------------------------
        public byte? OpticalValue
            => DeviceStatusHelper.TryGetOpticalValue(this.CurrentDevice);


        // ===================================================================================================================
        // byte? RorValue { get; }
        // -------------------------------------------------------------------------------------------------------------------
        public byte? RorValue
            => DeviceStatusHelper.TryGetRoRValue(this.CurrentDevice);


        // ===================================================================================================================
        // byte? ThermalValue { get; }
        // -------------------------------------------------------------------------------------------------------------------
        public byte? ThermalValue
            => DeviceStatusHelper.TryGetThermalValue(this.CurrentDevice);


        // ===================================================================================================================
        // byte? ContaminationValue { get; }
        // -------------------------------------------------------------------------------------------------------------------
        public byte? ContaminationValue
            => DeviceStatusHelper.TryGetContaminationValue(this.CurrentDevice);


        // ===================================================================================================================
        // bool HasTestAlarm { get; }
        // -------------------------------------------------------------------------------------------------------------------
        public bool HasTestAlarm
            => DeviceStatusHelper.TryGetTestAlarm(this.CurrentDevice).Value;


        // ===================================================================================================================
        // bool HasGeneralFault { get; }
        // -------------------------------------------------------------------------------------------------------------------
        public bool HasGeneralFault
            => DeviceStatusHelper.TryGetGeneralFault(this.CurrentDevice).Value;


        // ===================================================================================================================
        // bool HasContaminationFault { get; }
        // -------------------------------------------------------------------------------------------------------------------
        public bool HasContaminationFault
            => DeviceStatusHelper.TryGetContamination(this.CurrentDevice).Value;

    /*
    =====================================================================================================================
      P U B L I C   C O N S T R U C T O R S
    =====================================================================================================================
    */

        // ===================================================================================================================
        // FireDetectorInfoViewModel(ChildDeviceViewModel device)
        // -------------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Constructor
        /// </summary>
        public FireDetectorInfoViewModel(ChildDeviceViewModel device) : base(device)
        {
            // Requires the device's Status to be a FireDetectorStatusViewModel; null or any other
            // type throws ArgumentException after the base constructor has already run.
            if (device.Status is not FireDetectorStatusViewModel status)
                throw new ArgumentException(nameof(device));

            this._status = status;
            // Subscribing here ties this view model's notifications to the status object until
            // Dispose detaches the handler.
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
            switch (e.PropertyName)
            {
                // One AnalogValues change notifies all four readings, because each is computed on
                // get from the same device through DeviceStatusHelper.
                case nameof(this._status.AnalogValues):
                    this.OnPropertyChanged(nameof(this.OpticalValue));
                    this.OnPropertyChanged(nameof(this.RorValue));
                    this.OnPropertyChanged(nameof(this.ThermalValue));
                    this.OnPropertyChanged(nameof(this.ContaminationValue));
                    // An analog change also re-raises every status flag, so the test alarm,
                    // general fault and contamination fault flags, plus the base flags, are
                    // re-read; the door holder and output module views do not do this on analog
                    // changes.
                    this.RaiseStatusFlagsChanged();
                    break;
                case nameof(this._status.Faults):
                    // A Faults change refreshes only the flags, not the four readings.
                    this.RaiseStatusFlagsChanged();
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
            // Calling base first keeps the base class's own flag notifications; the three detector
            // flags follow.
            base.RaiseStatusFlagsChanged();

            // Each flag getter unwraps the helper's bool? with .Value, so reading it throws
            // InvalidOperationException when the helper returns null for this device.
            this.OnPropertyChanged(nameof(this.HasTestAlarm));
            this.OnPropertyChanged(nameof(this.HasGeneralFault));
            // HasContaminationFault reads TryGetContamination, while ContaminationValue reads
            // TryGetContaminationValue; they are separate helper calls, and the value refreshes
            // only on AnalogValues while the flag refreshes on both AnalogValues and Faults.
            this.OnPropertyChanged(nameof(this.HasContaminationFault));
        }

        // ===================================================================================================================
        // void Dispose(bool disposing)
        // -------------------------------------------------------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            // Base disposal runs first, then the handler is removed; _status is readonly and set
            // once in the constructor.
            base.Dispose(disposing);

            // Only the disposing path detaches from _status, following the standard dispose
            // pattern in which the finalizer path leaves managed objects alone.
            if (disposing)
            {
                // Without this removal the status object would keep invoking
                // Status_PropertyChanged and keep this view model alive after disposal.
                this._status.PropertyChanged -= Status_PropertyChanged;
            }
        }
    }
}
