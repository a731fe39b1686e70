using System;
using System.ComponentModel;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Status.ChildDevices
{
    /// <summary>
    /// Status panel for a call point. It re-reads its value from the current device on every get
    /// and raises change notifications when the device's status view model reports a change.
    /// </summary>
    public class CallPointInfoViewModel : ChildDeviceInfoViewModel
    {
    /*
    =====================================================================================================================
      P R I V A T E   F I E L D S
    =====================================================================================================================
    */


        // ===================================================================================================================
        // CallPointStatusViewModel _status
        // -------------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Backing field
        /// </summary>
        private readonly CallPointStatusViewModel _status;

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

    /*
    =====================================================================================================================
      P U B L I C   C O N S T R U C T O R S
    =====================================================================================================================
    */

        // ===================================================================================================================
        // CallPointInfoViewModel(ChildDeviceViewModel device)
        // -------------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Constructor
        /// </summary>
        public CallPointInfoViewModel(ChildDeviceViewModel device) : base(device)
        {
            // The device's status must be a CallPointStatusViewModel; any other status type,
            // including null, throws ArgumentException before a handler is attached.
            if (device.Status is not CallPointStatusViewModel status)
                throw new ArgumentException(nameof(device));

            // The status instance is kept so that Dispose can detach from the same object it
            // subscribed to.
            _status = status;
            // This subscription keeps this panel reachable from the status object until
            // Dispose(true) removes it.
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
            // Only AnalogValues is relayed; other status properties raise nothing here because
            // this panel shows no flags of its own.
            switch (e.PropertyName)
            {
                // nameof yields the bare member name "AnalogValues", which must match the name the
                // status object raises.
                case nameof(_status.AnalogValues):
                    // The getter recomputes from CurrentDevice, so raising the name is enough for
                    // bindings to fetch the new value.
                    this.OnPropertyChanged(nameof(this.AnalogStandardValue));
                    break;
            }
        }

    /*
    =====================================================================================================================
      P R O T E C T E D   M E T H O D S
    =====================================================================================================================
    */

        // ===================================================================================================================
        // void Dispose(bool disposing)
        // -------------------------------------------------------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            // The base is disposed first; the handler is detached afterwards only for explicit
            // disposal, not from a finalizer.
            base.Dispose(disposing);

            if (disposing)
            {
                // Without this the status object would keep calling into a disposed panel.
                _status.PropertyChanged -= Status_PropertyChanged;
            }
        }
    }
}
