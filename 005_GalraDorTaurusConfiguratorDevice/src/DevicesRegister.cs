using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace GalraDor.TaurusConfigurator.Devices
{
    /// <summary>
    /// Singleton. Manages records which contain metadata for device types.
    /// </summary>
    public class DevicesRegister
    {
        /// <summary>
        /// Get the <see cref="DevicesRegister"/> instance.
        /// </summary>
        public static DevicesRegister Instance { get => _instance.Value; }

        /// <summary>
        /// Lazy defaults to thread-safe initialisation, so concurrent first reads of Instance share
        /// one register.
        /// </summary>
        private static readonly Lazy<DevicesRegister> _instance = new Lazy<DevicesRegister>(() => new DevicesRegister());
        /// <summary>
        /// Keyed by identifier, so at most one record exists per device identifier; every access
        /// goes through _lock.
        /// </summary>
        private readonly Dictionary<DeviceIdentifier, DeviceRecord> _deviceDictionary = new Dictionary<DeviceIdentifier, DeviceRecord>();
        private readonly object _lock = new object();

        /// <summary>
        /// These fallback types are never validated as UserControl subclasses, so the casts that
        /// create them throw InvalidCastException for any other type.
        /// </summary>
        private Type _unknownNetworkDevicePropertiesEditorControlType = null;
        private Type _unknownNetworkDeviceInfoControlType = null;
        private Type _unknownChildDevicePropertiesEditorControlType = null;
        private Type _unknownChildDeviceInfoControlType = null;

        private DevicesRegister()
        {
        }

        /// <summary>
        /// Attempts to register the specified record.
        /// </summary>
        /// <param name="record">A <see cref="DeviceRecord"/>.</param>
        /// <returns><see langword="true"/> if record was added, <see langword="false"/> if record with DeviceIdentifier already registered.</returns>
        /// <exception cref="ArgumentNullException" />
        public bool TryRegisterDeviceRecord(DeviceRecord record)
        {
            // The null check comes before the lock because record.DeviceIdentifier is read inside
            // it.
            if (record == null) { throw new ArgumentNullException(nameof(record)); }
            var success = false;
            lock (_lock)
            {
                // The check and the add share one lock, so two threads cannot both add the same
                // identifier.
                if (!_deviceDictionary.ContainsKey(record.DeviceIdentifier))
                {
                    _deviceDictionary.Add(record.DeviceIdentifier, record);
                    success = true;
                }
            }
            return success;
        }

        /// <summary>
        /// Registers the specified <see cref="DeviceRecord"/>.<para />
        /// Use <see cref="TryRegisterDeviceRecord(DeviceRecord)"/> to avoid an exception.
        /// </summary>
        /// <param name="record">A <see cref="DeviceRecord"/>.</param>
        /// <exception cref="ArgumentNullException" />
        /// <exception cref="ArgumentException"><paramref name="record"/>'s DeviceIdentifier already registered.</exception>
        public void RegisterDeviceRecord(DeviceRecord record)
        {
            if (record == null) { throw new ArgumentNullException(nameof(record)); }
            lock (_lock)
            {
                // Dictionary.Add throws ArgumentException for a duplicate identifier, and the
                // record stays unchanged.
                _deviceDictionary.Add(record.DeviceIdentifier, record);
            }
        }

        /// <summary>
        /// Attempts to remove the specified <see cref="DeviceRecord"/>.
        /// </summary>
        /// <param name="deviceIdentifier">A <see cref="DeviceIdentifier"/>.</param>
        /// <returns><see langword="true"/> if deviceIdentifier was removed, <see langword="false"/> if deviceIdentifier was not found.</returns>
        public bool TryUnregisterDeviceRecord(DeviceIdentifier deviceIdentifier)
        {
            var success = false;
            lock (_lock)
            {
                // Remove returns false for an unknown identifier instead of throwing.
                if (_deviceDictionary.Remove(deviceIdentifier))
                {
                    success = true;
                }
            }
            return success;
        }

        /// <summary>
        /// Removes the specified <see cref="DeviceIdentifier"/>.<para />
        /// Use <see cref="TryUnregisterDeviceRecord(DeviceIdentifier)"/> to avoid an exception.
        /// </summary>
        /// <param name="deviceIdentifier">A <see cref="DeviceIdentifier"/>.</param>
        /// <exception cref="KeyNotFoundException">deviceIdentifier was not found.</exception>
        public void UnregisterDeviceRecord(DeviceIdentifier deviceIdentifier)
        {
            lock (_lock)
            {
                if (!_deviceDictionary.Remove(deviceIdentifier))
                {
                    throw new KeyNotFoundException();
                }
            }
        }

        /// <summary>
        /// Attempts to get a <see cref="DeviceRecord"/>.
        /// </summary>
        /// <param name="deviceIdentifier">A <see cref="DeviceIdentifier"/>.</param>
        /// <param name="deviceRecord">If this method returns <see langword="true"/>, this parameter will be the output <see cref="DeviceRecord"/>.</param>
        /// <returns><see langword="true"/> if the <see cref="DeviceRecord"/> was found, <see langword="false"/> if the <see cref="DeviceRecord"/> was not found.</returns>
        private bool TryGetDeviceRecord(DeviceIdentifier deviceIdentifier, out DeviceRecord deviceRecord)
        {
            var success = false;
            lock (_lock)
            {
                // On a miss TryGetValue sets deviceRecord to null.
                if (_deviceDictionary.TryGetValue(deviceIdentifier, out deviceRecord))
                {
                    success = true;
                }
            }
            return success;
        }

        /// <summary>
        /// Gets a <see cref="DeviceRecord"/>.
        /// </summary>
        /// <param name="deviceIdentifier">A <see cref="DeviceIdentifier"/>.</param>
        /// <exception cref="KeyNotFoundException"/>
        private DeviceRecord GetDeviceRecord(DeviceIdentifier deviceIdentifier)
        {
            DeviceRecord deviceRecord = null;
            lock (_lock)
            {
                // The indexer throws KeyNotFoundException for an unknown identifier.
                deviceRecord = _deviceDictionary[deviceIdentifier];
            }
            return deviceRecord;
        }

        /// <summary>
        /// Either argument may be null; that disables the network fallback for that control kind.
        /// Calls replace earlier values, and no lock is taken.
        /// </summary>
        public void RegisterNetworkDeviceControls(Type propertiesEditorControlType, Type infoControlType)
        {
            _unknownNetworkDevicePropertiesEditorControlType = propertiesEditorControlType;
            _unknownNetworkDeviceInfoControlType = infoControlType;
        }

        /// <summary>
        /// Either argument may be null; that disables the child fallback for that control kind.
        /// </summary>
        public void RegisterChildDeviceControls(Type propertiesEditorControlType, Type infoControlType)
        {
            _unknownChildDevicePropertiesEditorControlType = propertiesEditorControlType;
            _unknownChildDeviceInfoControlType = infoControlType;
        }

        /// <summary>
        /// Returns true only when the device's own record supplies an editor type. When a fallback
        /// editor is created, control is non-null but the result is still false.
        /// </summary>
        public bool TryGetPropertiesEditorControl(DeviceIdentifier deviceIdentifier, out UserControl control)
        {
            var success = false;
            // A registered record with a null editor type falls through to the fallbacks, as if
            // the device were unknown.
            if (TryGetDeviceRecord(deviceIdentifier, out var deviceInfo) && deviceInfo.PropertiesEditorControlType != null)
            {
                 // The editor type must have a public parameterless constructor, or Activator
                 // throws. Each call creates a new instance.
                 control = (UserControl)Activator.CreateInstance(deviceInfo.PropertiesEditorControlType);
                success = true;
            }
            else
            {
                // The network check runs first, so an identifier that counts as both network and
                // child gets the network fallback.
                if (DeviceIdentifierHelper.IsNetworkDevice(deviceIdentifier) && _unknownNetworkDevicePropertiesEditorControlType != null)
                {
                    control = (UserControl)Activator.CreateInstance(_unknownNetworkDevicePropertiesEditorControlType);
                }
                else if (DeviceIdentifierHelper.IsChildDevice(deviceIdentifier) && _unknownChildDevicePropertiesEditorControlType != null)
                {
                    control = (UserControl)Activator.CreateInstance(_unknownChildDevicePropertiesEditorControlType);
                }
                else
                {
                    // No record and no matching fallback: control is null and the result is false.
                    control = null;
                }
            }
            return success;
        }

        /// <summary>
        /// Same rules as TryGetPropertiesEditorControl: true only for a record-supplied info type;
        /// a fallback may still set control while returning false.
        /// </summary>
        public bool TryGetInfoControl(DeviceIdentifier deviceIdentifier, out UserControl control)
        {
            var success = false;
            if (TryGetDeviceRecord(deviceIdentifier, out var deviceInfo) && deviceInfo.InfoControlType != null)
            {
                control = (UserControl)Activator.CreateInstance(deviceInfo.InfoControlType);
                success = true;
            }
            else
            {
                // The network fallback takes precedence over the child fallback.
                if (DeviceIdentifierHelper.IsNetworkDevice(deviceIdentifier) && _unknownNetworkDeviceInfoControlType != null)
                {
                    control = (UserControl)Activator.CreateInstance(_unknownNetworkDeviceInfoControlType);
                }
                else if (DeviceIdentifierHelper.IsChildDevice(deviceIdentifier) && _unknownChildDeviceInfoControlType != null)
                {
                    control = (UserControl)Activator.CreateInstance(_unknownChildDeviceInfoControlType);
                }
                else
                {
                    control = null;
                }
            }
            return success;
        }
    }
}
