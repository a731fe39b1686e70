/*
 * Exposes a network device's status flags as bindable booleans and keeps them current by listening
 * to PropertyChanged on the device's status object. A "StatusFlags" change re-raises the eight
 * fault and tamper properties, and an "ExtendedStatus" change re-raises SubstitutionAttempt. Each
 * getter calls DeviceStatusHelper again, so values are recomputed on every read. The constructor
 * subscribes and Dispose unsubscribes, so an instance stays attached to the status object until it
 * is disposed.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Status.DeviceInfo;
using System.ComponentModel;
using System;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Status
{
    public class NetworkDeviceInfoViewModel : DeviceInfoViewModel, IDisposable
    {
        #region Inner properties
        /// <summary>
        /// The constructor only accepts a NetworkDeviceViewModel, so this cast is non-null for
        /// instances built through it.
        /// </summary>
        protected NetworkDeviceViewModel? CurrentNetworkDevice => CurrentDevice as NetworkDeviceViewModel;
        #endregion

        #region Interface
        /// <summary>
        /// Each of these flags unwraps the helper's nullable result with .Value, which throws
        /// InvalidOperationException if the helper returns null for this device.
        /// </summary>
        public bool HasTamper => DeviceStatusHelper.TryGetTamper(CurrentNetworkDevice!)!.Value;
        public bool HasGeneralFault => DeviceStatusHelper.TryGetGeneralFault(CurrentNetworkDevice!)!.Value;
        public bool HasFatalFault => DeviceStatusHelper.TryGetFatalFault(CurrentNetworkDevice!)!.Value;
        public bool HasPSUMainsFault => DeviceStatusHelper.TryGetPSUMainsFault(CurrentNetworkDevice!)!.Value;
        public bool HasPSUBatteryFault => DeviceStatusHelper.TryGetPSUBatteryFault(CurrentNetworkDevice!)!.Value;
        public bool HasPSUBatteryHighImpedanceFault => DeviceStatusHelper.TryGetPSUBatteryHighImpedance(CurrentNetworkDevice!)!.Value;
        public bool HasPSUBatteryChargerFault => DeviceStatusHelper.TryGetPSUBatteryChargerFault(CurrentNetworkDevice!)!.Value;
        public bool HasLinkFault => DeviceStatusHelper.TryGetLinkFault(CurrentNetworkDevice!)!.Value;
        /// <summary>
        /// Connection-lost and configuration faults are read only for the device types the status
        /// helper knows them for; every other type reports false.
        /// </summary>
        public bool ConnectionLost => DeviceStatusHelper.TryGetConnectionLost(CurrentNetworkDevice!) ?? false;
        public bool ConfigurationFault => DeviceStatusHelper.TryGetConfigurationFault(CurrentNetworkDevice!) ?? false;
        public bool SubstitutionAttempt => DeviceStatusHelper.TryGetSubstitutionAttempt(CurrentNetworkDevice!)!;
        #endregion

        #region Constructors
        public NetworkDeviceInfoViewModel(NetworkDeviceViewModel deviceVM) : base(deviceVM)
        {
            // The handler references this view model, so the status object keeps it reachable
            // until Dispose removes the handler.
            CurrentNetworkDevice!.Status.PropertyChanged += new PropertyChangedEventHandler(Status_PropertyChanged);
        }
        /// <summary>
        /// Property names are matched as literal strings, and any other name is ignored. If a
        /// status property is renamed without updating these cases, updates stop without any error.
        /// </summary>
        private void Status_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "StatusFlags":
                    RaiseStatusFlagsChanged();
                    break;
                case "ExtendedStatus":
                    RaiseExtendedStatusChanged();
                    break;
            }
        }
        #endregion

        #region Raise Property Changed methods
        /// <summary>
        /// Derived types can override this to add notifications. The names raised here must match
        /// the getters that depend on the status flags, or bindings will show stale values.
        /// </summary>
        protected virtual void RaiseStatusFlagsChanged()
        {
            OnPropertyChanged(nameof(HasTamper));
            OnPropertyChanged(nameof(HasGeneralFault));
            OnPropertyChanged(nameof(HasFatalFault));
            OnPropertyChanged(nameof(HasPSUMainsFault));
            OnPropertyChanged(nameof(HasPSUBatteryFault));
            OnPropertyChanged(nameof(HasPSUBatteryHighImpedanceFault));
            OnPropertyChanged(nameof(HasPSUBatteryChargerFault));
            OnPropertyChanged(nameof(HasLinkFault));
        }
        protected virtual void RaiseExtendedStatusChanged()
        {
            OnPropertyChanged(nameof(SubstitutionAttempt));
        }
        #endregion

        #region IDisposable
        /// <summary>
        /// Lets Dispose run its cleanup at most once; it is shared with derived classes so they can
        /// apply the same guard.
        /// </summary>
        protected bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Removing a freshly created delegate works because delegate equality compares
                    // target and method, so it matches the one added in the constructor.
                    CurrentNetworkDevice!.Status.PropertyChanged -= new PropertyChangedEventHandler(Status_PropertyChanged);
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// Calls the virtual overload, so a derived override runs its own cleanup before chaining
        /// back to this class.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
