using System;
using System.ComponentModel;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Status.ChildDevices
{
    /// <summary>
    /// Base panel for modules, showing only the analog standard value. Subclasses add their own
    /// handlers and flags.
    /// </summary>
    public class ModuleInfoViewModel : ChildDeviceInfoViewModel
    {
    /*
    =====================================================================================================================
      P R I V A T E   F I E L D S
    =====================================================================================================================
    */


        // ===================================================================================================================
        // ModuleStatusViewModel _status
        // -------------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Backing field
        /// </summary>
        private readonly ModuleStatusViewModel _status;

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
        // ModuleInfoViewModel(ChildDeviceViewModel device)
        // -------------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Constructor
        /// </summary>
        public ModuleInfoViewModel(ChildDeviceViewModel device) : base(device)
        {
            // The device's status must be a ModuleStatusViewModel or a subtype of it; otherwise
            // ArgumentException is thrown.
            if (device.Status is not ModuleStatusViewModel status)
                    throw new ArgumentException(nameof(device));

            // The status instance is kept so Dispose detaches from the same object it subscribed
            // to.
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
            // Only AnalogValues is relayed. Fault handling is left to subclasses, which override
            // RaiseStatusFlagsChanged.
            switch (e.PropertyName)
            {
                // The case label is the bare member name the status object must raise.
                case nameof(this._status.AnalogValues):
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
            // The base is disposed first, and the handler is detached only when disposing is true.
            base.Dispose(disposing);

            if (disposing)
            {
                //=== Events

                _status.PropertyChanged -= Status_PropertyChanged;
            }
        }
    }
}
