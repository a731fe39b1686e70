using System;
using System.ComponentModel;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Status.ChildDevices
{
    /// <summary>
    /// Input module panel. It inherits AnalogStandardValue and its refresh from
    /// ModuleInfoViewModel, and adds the input short and open flags.
    /// </summary>
    public class InputModuleInfoViewModel : ModuleInfoViewModel
    {
    /*
    =====================================================================================================================
      P R I V A T E   F I E L D S
    =====================================================================================================================
    */


        // ===================================================================================================================
        // InputModuleStatusViewModel _status
        // -------------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Backing field
        /// </summary>
        private readonly InputModuleStatusViewModel _status;

    /*
    =====================================================================================================================
      P U B L I C   P R O P E R T I E S
    =====================================================================================================================
    */

        // ===================================================================================================================
        // bool HasInputShortFault { get; }
        // -------------------------------------------------------------------------------------------------------------------
        public bool HasInputShortFault
            => DeviceStatusHelper.TryGetInputShortFault(this.CurrentDevice).Value;


        // ===================================================================================================================
        // bool HasInputOpenFault { get; }
        // -------------------------------------------------------------------------------------------------------------------
        public bool HasInputOpenFault
            => DeviceStatusHelper.TryGetInputOpenFault(this.CurrentDevice).Value;

    /*
    =====================================================================================================================
      P U B L I C   C O N S T R U C T O R S
    =====================================================================================================================
    */

        // ===================================================================================================================
        // InputModuleInfoViewModel(ChildDeviceViewModel device)
        // -------------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Constructor
        /// </summary>
        public InputModuleInfoViewModel(ChildDeviceViewModel device) : base(device)
        {
            // The device's status must be an InputModuleStatusViewModel. The base constructor has
            // already required a ModuleStatusViewModel, so this check only narrows the type.
            if (device.Status is not InputModuleStatusViewModel status)
                    throw new ArgumentException(nameof(device));

            // This is a second subscription on the same status object, separate from the base one.
            // Each class removes only its own handler.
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
            // Only Faults is handled here; AnalogValues is already relayed by the base class
            // handler.
            switch (e.PropertyName)
            {
                // A fault change refreshes the base flags and the input flags through the
                // override.
                case nameof(this._status.Faults):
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
            // The base flags are raised first, then the two input flags.
            base.RaiseStatusFlagsChanged();

            // The getters take .Value of a nullable result, so they throw if the helper returns
            // null.
            this.OnPropertyChanged(nameof(this.HasInputShortFault));
            this.OnPropertyChanged(nameof(this.HasInputOpenFault));

        }

        // ===================================================================================================================
        // void Dispose(bool disposing)
        // -------------------------------------------------------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            // The base detaches its own handler in base.Dispose; this class then removes its own
            // when disposing is true.
            base.Dispose(disposing);

            if (disposing)
            {
                //=== Events

                _status.PropertyChanged -= Status_PropertyChanged;
            }
        }
    }
}
