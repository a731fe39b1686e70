/*
 * Holds the live status of one child device: status flags, link quality, signal strength, five
 * analog bytes, four extended status bytes, and battery and efficiency estimates. The setters are
 * private, so values change only through the Set, Clear and Restore methods, which raise
 * PropertyChanged for bindings. Setting the flags also recomputes the simplified status from the
 * flags and from the battery bits in the first extended byte. Setting link quality copies it into
 * the simplified link quality. Derived classes override the Raise methods and the fault check to
 * announce and interpret device-specific values.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    public class ChildDeviceStatusViewModel : DeviceStatusViewModel
    {
        private readonly Models.ChildDeviceModel _model;

        private ChildDeviceStatus _statusFlags;
        private LinkQuality _linkQuality;
        private sbyte _rssi;
        protected byte[] _AnalogValues;
        /// <summary>
        /// The one-byte array lets BatteryStatus read index 0 when the constructor sets
        /// StatusFlags, which happens before the four-byte array is assigned.
        /// </summary>
        protected byte[] _ExtendedStatus = new byte[1];
        private ChildDeviceBatteryEstimation _batteryAEstimation;
        private ChildDeviceBatteryEstimation _batteryBEstimation;
        private ChildDeviceEfficiency _efficiency;
        


        public ChildDeviceStatus StatusFlags {
            get => _statusFlags;
            private set
            {
                SetProperty(ref _statusFlags, value);
                // The simplified status is recomputed on every assignment, even when SetProperty
                // finds the flags unchanged.
                SimplifiedStatus = ChildDeviceStatusHelper.GetSimplifiedStatus(value, BatteryStatus, this);
            } 
        }

        public LinkQuality LinkQuality {
            get => _linkQuality;
            private set {
                SetProperty(ref _linkQuality, value);
                SimplifiedLinkQuality = value;
            }
        }

        public sbyte RSSI {
            get => _rssi;
            private set => SetProperty(ref _rssi, value);
        }

        public IReadOnlyCollection<byte> AnalogValues {
            // This returns the internal array itself, so later in-place writes are visible through
            // this reference but are announced only by the Raise methods.
            get => _AnalogValues;
        }

        public ChildDeviceBatteryStatusFlags BatteryStatus {
            get => (ChildDeviceBatteryStatusFlags)_ExtendedStatus[0];
        }

        internal byte[] ExtendedStatus => _ExtendedStatus;

        public byte InternalStatus {
            // Reads index 2, so it relies on the four-byte array set by the constructor.
            get => _ExtendedStatus[2];
        }

        public ChildDeviceBatteryEstimation BatteryAEstimation {
            get => _batteryAEstimation;
            private set => SetProperty(ref _batteryAEstimation, value);
        }

        public ChildDeviceBatteryEstimation BatteryBEstimation {
            get => _batteryBEstimation;
            private set => SetProperty(ref _batteryBEstimation, value);
        }

        public ChildDeviceEfficiency Efficiency {
            get => _efficiency;
            private set => SetProperty(ref _efficiency, value);
        }



        public ChildDeviceStatusViewModel(Models.ChildDeviceModel model)
        {
            Debug.Assert(model != null);
            _model = model;
            StatusFlags = ChildDeviceStatus.Unknown;
            _AnalogValues = new byte[5];
            _ExtendedStatus = new byte[4];
            LinkQuality = LinkQuality.Unknown;
            BatteryAEstimation = ChildDeviceBatteryEstimation.NotAvailable;
            BatteryBEstimation = ChildDeviceBatteryEstimation.NotAvailable;
            Efficiency = ChildDeviceEfficiency.NotAvailable;
        }

        public void SetStatusData(ChildDeviceStatus status, DateTime lastEventTimestamp, LinkQuality linkQuality, sbyte rssi)
        {
            StatusFlags = status;
            LastEventTimestamp = lastEventTimestamp;
            // A link fault overrides the reported quality, so a device with a broken link shows
            // Unknown instead of its last measured quality.
            if (status.HasFlag(ChildDeviceStatus.LinkFault))
            {
                LinkQuality = LinkQuality.Unknown;
            }
            else
            {
                LinkQuality = linkQuality;
            }
            RSSI = rssi;
        }

        public void RestoreUnknownStatusData()
        {
            StatusFlags = ChildDeviceStatus.Unknown;
            LinkQuality = LinkQuality.Unknown;
            BatteryAEstimation = ChildDeviceBatteryEstimation.NotAvailable;
            BatteryBEstimation = ChildDeviceBatteryEstimation.NotAvailable;
            Efficiency = ChildDeviceEfficiency.NotAvailable;
        }

        protected virtual void RaiseAnalogValuesChanged()
        {
            OnPropertyChanged(nameof(AnalogValues));
        }

        public void SetAnalogValues(byte[] analogValues)
        {
            Debug.Assert(analogValues != null);
            Debug.Assert(analogValues.Length == 5);
            // Unchanged values are neither copied nor announced.
            if (!_AnalogValues.SequenceEqual(analogValues))
            {
                // The values are copied into the existing array rather than keeping the caller's,
                // so the caller can reuse its buffer and AnalogValues keeps the same reference.
                Array.Copy(analogValues, _AnalogValues, 5);
                RaiseAnalogValuesChanged();
            }
        }

        protected virtual void RaiseExtendedStatusChanged()
        {
            OnPropertyChanged(nameof(BatteryStatus));
        }

        public void SetExtendedStatus(byte[] extendedStatus)
        {
            Debug.Assert(extendedStatus != null);
            Debug.Assert(extendedStatus.Length == 4);
            // Unlike the analog values, the extended status is announced on every call, whether it
            // changed or not.
            Array.Copy(extendedStatus, _ExtendedStatus, 4);
            RaiseExtendedStatusChanged();
        }

        /// <summary>
        /// Zeroes the values and raises a change notification, so bindings show the cleared values.
        /// </summary>
        public void ClearAnalogValues()
        {
            for (int i = 0; i < _AnalogValues.Length; i++)
            {
                _AnalogValues[i] = 0;
            }
            RaiseAnalogValuesChanged();
        }


        public virtual bool InternalStatusHasFaultFlags() => false;

        public void SetBatteryEstimationData(ChildDeviceBatteryEstimation batteryA, ChildDeviceBatteryEstimation batteryB, ChildDeviceEfficiency efficiency)
        {
            BatteryAEstimation = batteryA;
            BatteryBEstimation = batteryB;
            Efficiency = efficiency;
        }
    }
}
