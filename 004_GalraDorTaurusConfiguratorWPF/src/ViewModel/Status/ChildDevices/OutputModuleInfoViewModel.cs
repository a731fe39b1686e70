/*
 * Presents an output module's status for binding: a nullable analog standard value and four bool
 * flags for output and relay short and open faults. Each value is computed on every get by
 * DeviceStatusHelper from CurrentDevice. Construction demands an OutputModuleStatusViewModel as
 * the device's Status and subscribes to its PropertyChanged, which is the only trigger for this
 * class's notifications. AnalogValues changes notify the analog value. Faults changes go through
 * RaiseStatusFlagsChanged, which first lets the base raise its flags and then raises the four
 * module flags. Dispose detaches the handler so the status object stops calling back.
 */
using System;
using System.ComponentModel;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Status.ChildDevices
{
    /// <summary>
    /// Unlike InputModuleInfoViewModel, this class derives directly from ChildDeviceInfoViewModel,
    /// so it declares its own AnalogStandardValue instead of inheriting the one in
    /// ModuleInfoViewModel.
    /// </summary>
    public class OutputModuleInfoViewModel : ChildDeviceInfoViewModel
    {
    /*
    =====================================================================================================================
      P R I V A T E   F I E L D S
    =====================================================================================================================
    */


        // ===================================================================================================================
        // OutputModuleStatusViewModel _status
        // -------------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Backing field
        /// </summary>
        private readonly OutputModuleStatusViewModel _status;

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
        // bool HasOutputShortFault { get; }
        // -------------------------------------------------------------------------------------------------------------------
        public bool HasOutputShortFault 
            => DeviceStatusHelper.TryGetOutputShortFault(this.CurrentDevice).Value;


        // ===================================================================================================================
        // bool HasOutputOpenFault { get; }
        // -------------------------------------------------------------------------------------------------------------------
        public bool HasOutputOpenFault 
            => DeviceStatusHelper.TryGetOutputOpenFault(this.CurrentDevice).Value;


        // ===================================================================================================================
        // bool HasRelayShortFault { get; }
        // -------------------------------------------------------------------------------------------------------------------
        public bool HasRelayShortFault
            => DeviceStatusHelper.TryGetRelayShortFault(this.CurrentDevice).Value;


        // ===================================================================================================================
        // bool HasRelayOpenFault { get; }
        // -------------------------------------------------------------------------------------------------------------------
        public bool HasRelayOpenFault
            => DeviceStatusHelper.TryGetRelayOpenFault(this.CurrentDevice).Value;

    /*
    =====================================================================================================================
      P U B L I C   C O N S T R U C T O R S
    =====================================================================================================================
    */

        // ===================================================================================================================
        // OutputModuleInfoViewModel(ChildDeviceViewModel device)
        // -------------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Constructor
        /// </summary>
        public OutputModuleInfoViewModel(ChildDeviceViewModel device) : base(device)
        {
            // Null or any Status other than OutputModuleStatusViewModel throws ArgumentException;
            // the base constructor has already run by then.
            if (device.Status is not OutputModuleStatusViewModel status)
                    throw new ArgumentException(nameof(device));
            // Stored so that Dispose detaches from exactly the instance subscribed here.
            _status = status;

            //=== Events

            _status.PropertyChanged += Status_PropertyChanged;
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
        private void Status_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only AnalogValues and Faults are handled; other status property names fall through
            // without effect.
            switch (e.PropertyName)
            {
                // The case labels use nameof on _status members, so renaming those properties
                // keeps the switch in step at compile time.
                case nameof(this._status.AnalogValues):
                    // AnalogStandardValue is recomputed on get, so this notification alone
                    // refreshes it; analog changes do not re-raise the fault flags.
                    this.OnPropertyChanged(nameof(this.AnalogStandardValue));
                    break;

                case nameof(this._status.Faults):
                    // The four fault flags and the base flags are refreshed together through the
                    // overridable method.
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
            // Base notifications go first, so bindings on the base class's flags refresh before
            // the output and relay flags.
            base.RaiseStatusFlagsChanged();

            // Each of these getters calls .Value on a bool? from DeviceStatusHelper, which throws
            // InvalidOperationException if the helper returns null.
            this.OnPropertyChanged(nameof(this.HasOutputShortFault));
            this.OnPropertyChanged(nameof(this.HasOutputOpenFault));
            this.OnPropertyChanged(nameof(this.HasRelayShortFault));
            // A new fault flag added to this class needs a matching OnPropertyChanged here, or its
            // binding will not update on Faults changes.
            this.OnPropertyChanged(nameof(this.HasRelayOpenFault));

        }

        // ===================================================================================================================
        // void Dispose(bool disposing)
        // -------------------------------------------------------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            // Base disposal runs first, then this class removes its own subscription.
            base.Dispose(disposing);

            // Managed cleanup happens only when disposing is true; removing the handler stops the
            // status object from calling into, and keeping alive, a disposed view model.
            if (disposing)
            {
                //=== Events

                _status.PropertyChanged -= Status_PropertyChanged;
            }
        }
    }
}
