/*
 * Presents the alarm, fault and battery state of a ChildDeviceViewModel, reading every value from
 * its Status through DeviceStatusHelper on each get, so nothing is cached here. The constructor
 * subscribes to Status.PropertyChanged, and the handler turns each source property name into a
 * group of notifications for the derived properties that depend on it. Dispose removes that
 * subscription. The device is handed to the base DeviceInfoViewModel and cast back through
 * CurrentChildDevice on each access.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices;
using System;
using System.ComponentModel;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Status
{

    public class ChildDeviceInfoViewModel : DeviceInfoViewModel, IDisposable
    {
        /// <summary>
        /// An as cast, so it yields null if CurrentDevice holds some other type; the constructor
        /// passes a ChildDeviceViewModel to the base.
        /// </summary>
        private ChildDeviceViewModel CurrentChildDevice
        {
            get
            {
                return CurrentDevice as ChildDeviceViewModel;
            }
        }

        /// <summary>
        /// The helper result is unwrapped with .Value here and in the other fault getters below.
        /// </summary>
        public bool HasAlarm
        {
            get { return DeviceStatusHelper.TryGetAlarm(CurrentChildDevice).Value; }
        }

        public bool HasOutputActivated
        {
            get { return DeviceStatusHelper.TryGetOutputActivated(CurrentChildDevice).Value; }
        }

        public bool HasTamper
        {
            get { return DeviceStatusHelper.TryGetTamper(CurrentChildDevice).Value; }
        }

        public bool HasGenericFault
        {
            get { return DeviceStatusHelper.TryGetGenericFault(CurrentChildDevice).Value; }
        }

        public bool HasBatteryAFault
        {
            get { return DeviceStatusHelper.TryGetBatteryAFault(CurrentChildDevice).Value; }
        }

        public bool HasBatteryBFault
        {
            get { return DeviceStatusHelper.TryGetBatteryBFault(CurrentChildDevice).Value; }
        }

        public bool HasLinkFault
        {
            get { return DeviceStatusHelper.TryGetLinkFault(CurrentChildDevice).Value; }
        }

        /// <summary>
        /// Unlike the other flags, the helper result is returned directly, without .Value.
        /// </summary>
        public bool SubstitutionAttempt
        {
            get { return DeviceStatusHelper.TryGetSubstitutionAttempt(CurrentChildDevice); }
        }

        /// <summary>
        /// While battery A reports a fault, its stored estimation is hidden and UNKNOWN_VALUE is
        /// returned instead; BatteryBEstimation does the same for battery B.
        /// </summary>
        public ChildDeviceBatteryEstimation BatteryAEstimation
        {
            get { return !HasBatteryAFault ? CurrentChildDevice.Status.BatteryAEstimation : ChildDeviceBatteryEstimation.UNKNOWN_VALUE; }
        }

        public ChildDeviceBatteryEstimation BatteryBEstimation
        {
            get { return !HasBatteryBFault ? CurrentChildDevice.Status.BatteryBEstimation : ChildDeviceBatteryEstimation.UNKNOWN_VALUE; }
        }

        public ChildDeviceBatteryEstimation UnifiedBatteryEstimation
        {
            get
            {
                // BAD wins if either battery is BAD. Otherwise UNKNOWN_VALUE wins if either is
                // unknown, and otherwise the result is the estimation with the higher underlying
                // byte value. For example, a faulted A (UNKNOWN_VALUE) with B at BAD gives BAD,
                // because BAD is tested first.
                return BatteryAEstimation == ChildDeviceBatteryEstimation.BAD ||
                       BatteryBEstimation == ChildDeviceBatteryEstimation.BAD ? ChildDeviceBatteryEstimation.BAD :
                       (BatteryAEstimation == ChildDeviceBatteryEstimation.UNKNOWN_VALUE ||
                       BatteryBEstimation == ChildDeviceBatteryEstimation.UNKNOWN_VALUE) ? ChildDeviceBatteryEstimation.UNKNOWN_VALUE :
                       (ChildDeviceBatteryEstimation)Math.Max((byte)BatteryAEstimation, (byte)BatteryBEstimation);
            }
        }

        public ChildDeviceEfficiency Efficiency
        {
            get { return CurrentChildDevice.Status.Efficiency; }
        }

        private bool disposedValue = false;

        public ChildDeviceInfoViewModel(ChildDeviceViewModel deviceVM) : base(deviceVM)
        {
            // Subscribes to Status rather than to the device itself, so changes on the device
            // outside Status are not seen here.
            CurrentChildDevice.Status.PropertyChanged += CurrentChildDevice_PropertyChanged;
        }

        void CurrentChildDevice_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // BatteryStatus also re-raises the estimations, because they switch to UNKNOWN_VALUE
            // while a battery fault holds. Any names not listed are ignored.
            switch (e.PropertyName)
            {
                case "StatusFlags":
                    RaiseStatusFlagsChanged();
                    break;
                case "BatteryStatus":
                    RaiseBatteriesFlagsChanged();
                    break;
                case "BatteryAEstimation":
                case "BatteryBEstimation":
                case "Efficiency":
                    RaiseBatteryEstimationChanged();
                    break;
            }
        }

        /// <summary>
        /// Protected virtual, so a subclass can add notifications. Battery fault properties are not
        /// raised here; only a BatteryStatus change raises them.
        /// </summary>
        protected virtual void RaiseStatusFlagsChanged()
        {
            OnPropertyChanged("HasAlarm");
            OnPropertyChanged("HasOutputActivated");
            OnPropertyChanged("HasTamper");
            OnPropertyChanged("HasGenericFault");
            OnPropertyChanged("HasLinkFault");
            OnPropertyChanged("SubstitutionAttempt");
        }

        private void RaiseBatteriesFlagsChanged()
        {
            OnPropertyChanged("HasBatteryAFault");
            OnPropertyChanged("HasBatteryBFault");
            OnPropertyChanged("BatteryAEstimation");
            OnPropertyChanged("BatteryBEstimation");
            OnPropertyChanged("UnifiedBatteryEstimation");
        }

        private void RaiseBatteryEstimationChanged()
        {
            OnPropertyChanged("BatteryAEstimation");
            OnPropertyChanged("BatteryBEstimation");
            OnPropertyChanged("UnifiedBatteryEstimation");
            OnPropertyChanged("Efficiency");
        }

        /// <summary>
        /// disposedValue makes any repeat call a no-op, and with disposing false the unsubscribe is
        /// skipped.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    CurrentChildDevice.Status.PropertyChanged -= CurrentChildDevice_PropertyChanged;
                }

                disposedValue = true;
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
        }
    }
}
