/*
 * Presents a door holder child device's status for binding: a nullable analog standard value and
 * three bool flags, each computed on every get by DeviceStatusHelper from CurrentDevice, so
 * nothing is cached here. The constructor requires the device's Status to be a
 * DoorHolderStatusViewModel and subscribes to its PropertyChanged. The handler maps AnalogValues
 * changes to the analog property and Faults changes to RaiseStatusFlagsChanged, which lets the
 * base raise its flags and then adds the three door holder flags. Dispose unsubscribes, so the
 * status object no longer reaches this view model through the handler.
 */
using System;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using System.ComponentModel;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Status.ChildDevices
{
    public class DoorHolderInfoViewModel : ChildDeviceInfoViewModel
    {
    /*
    =====================================================================================================================
      P R I V A T E   F I E L D S
    =====================================================================================================================
    */


        // ===================================================================================================================
        // DoorHolderStatusViewModel _status
        // -------------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Backing field
        /// </summary>
        private readonly DoorHolderStatusViewModel _status;

    /*
    =====================================================================================================================
      P U B L I C   P R O P E R T I E S
    =====================================================================================================================
    */

        // ===================================================================================================================
        // byte? AnalogStandardValue { get; }
        // -------------------------------------------------------------------------------------------------------------------
        public byte? AnalogStandardValue
            => DeviceStatusHelper.TryGetAnalogStandardValue(this.CurrentDevice);


        // ===================================================================================================================
        // bool HasDoorReleased { get; }
        // -------------------------------------------------------------------------------------------------------------------
        public bool HasDoorReleased
            => DeviceStatusHelper.TryGetDoorReleased(this.CurrentDevice).Value;


        // ===================================================================================================================
        // bool HasMagnetFault { get; }
        // -------------------------------------------------------------------------------------------------------------------
        public bool HasMagnetFault
            => DeviceStatusHelper.TryGetMagnetFault(this.CurrentDevice).Value;


        // ===================================================================================================================
        // bool HasRemoteSwitchFault { get; }
        // -------------------------------------------------------------------------------------------------------------------
        public bool HasRemoteSwitchFault
            => DeviceStatusHelper.TryGetRemoteSwitchFault(this.CurrentDevice).Value;

    /*
    =====================================================================================================================
      P U B L I C   C O N S T R U C T O R S
    =====================================================================================================================
    */

        // ===================================================================================================================
        // DoorHolderInfoViewModel(ChildDeviceViewModel device)
        // -------------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Constructor
        /// </summary>
        public DoorHolderInfoViewModel(ChildDeviceViewModel device) : base(device)
        {
            // The base constructor has already run with this device when this check executes; a
            // Status that is null or of any other type makes construction throw ArgumentException.
            if (device.Status is not DoorHolderStatusViewModel status)
                throw new ArgumentException(nameof(device));

            this._status = status;
            // This subscription keeps this view model reachable from the status object until
            // Dispose removes it.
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
            // Routes each status property change to the view-model properties computed from it;
            // names not listed are ignored.
            switch (e.PropertyName)
            {
                case nameof(this._status.AnalogValues):
                    // AnalogStandardValue is computed on each get, so raising its name makes
                    // bindings re-read the current value from DeviceStatusHelper.
                    this.OnPropertyChanged(nameof(this.AnalogStandardValue));
                    break;
                case nameof(this._status.Faults):
                    // A Faults change refreshes all flag properties at once: whatever the base
                    // raises, plus the three door holder flags.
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
            // Calling base first keeps the notifications the base class raises; leaving it out
            // would leave those bindings stale on a Faults change.
            base.RaiseStatusFlagsChanged();

            this.OnPropertyChanged(nameof(this.HasMagnetFault));
            this.OnPropertyChanged(nameof(this.HasRemoteSwitchFault));
            // HasDoorReleased is raised here, so it refreshes on Faults changes like the two fault
            // flags; each of the three getters unwraps the helper's bool? with .Value, which
            // throws InvalidOperationException if the helper returns null.
            this.OnPropertyChanged(nameof(this.HasDoorReleased));
        }

        // ===================================================================================================================
        // void Dispose(bool disposing)
        // -------------------------------------------------------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Only the disposing path touches the managed _status object, following the standard
            // dispose pattern.
            if (disposing)
            {
                // Detaching stops later status changes from raising notifications on a disposed
                // view model and lets it be collected while the status object lives on.
                this._status.PropertyChanged -= Status_PropertyChanged;
            }
        }
    }
}
