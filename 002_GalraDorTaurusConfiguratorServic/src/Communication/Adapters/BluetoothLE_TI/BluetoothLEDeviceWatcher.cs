/*
 * Enumerates Bluetooth LE association endpoints through a Windows DeviceWatcher and reports the
 * named ones as a single list. Start creates and subscribes a fresh watcher each time. Added,
 * Updated and Removed keep two lists keyed by device Id: one for devices with a name, one for
 * nameless devices waiting for a name to arrive in an update. When the initial enumeration
 * finishes, or Stop is called, the watcher stops, and the Stopped callback detaches it and raises
 * EnumerationCompleted with the named devices only. Every callback ignores events whose sender is
 * not the current watcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using Windows.Devices.Enumeration;
using Windows.Devices.Bluetooth;

namespace GalraDor.TaurusConfigurator.Services.Communication.Adapters.BluetoothLE_TI
{
    // NOTE: A different class is required for UWP and Desktop clients, because the BluetoothLEDeviceWatcher 
    // object requires access to access to the main UI thread.
    // see: https://stackoverflow.com/questions/24747234/how-to-stop-improper-threading-with-bluetoothledevice?rq=1

    partial class BluetoothLEDeviceWatcher : IBluetoothLEDeviceWatcher
    {
        #region Private members

        // Query for extra properties you want returned
        private static readonly string[] ADDITIONAL_DEVICE_PROPERTIES = { "System.Devices.Aep.DeviceAddress", "System.Devices.Aep.Bluetooth.Le.IsConnectable" };

        /// <summary>
        /// Selects endpoints by the protocol identifier in the string; it is passed together with
        /// the association-endpoint kind when the watcher is created.
        /// </summary>
        private static readonly string AQS_ALL_BLE_DEVICES = "(System.Devices.Aep.ProtocolId:=\"{bb7bb05e-5972-42b5-94fc-76eaa7084d49}\")";

        /// <summary>
        /// Null between scans: set by Start and cleared by _Cleanup once the watcher has stopped.
        /// Callbacks compare their sender with it to drop events from a watcher that is no longer
        /// current.
        /// </summary>
        private DeviceWatcher _deviceWatcher;
        private readonly object _eventSource;

        /// <summary>
        /// Devices with a non-empty name; only these are reported.
        /// </summary>
        private List<DeviceInformation> _knownDevices;
        /// <summary>
        /// Devices that arrived without a name; one moves to _knownDevices when an update supplies
        /// a name.
        /// </summary>
        private List<DeviceInformation> _unknownDevices;

        #endregion
        #region Public properties/events

        public event EventHandler<BluetoothLEEnumerationCompletedEventArgs> EnumerationCompleted;

        #endregion
        #region Constructor

        public BluetoothLEDeviceWatcher()
        {
            _deviceWatcher = null;
            _eventSource = this;

            _knownDevices = new List<DeviceInformation>();
            _unknownDevices = new List<DeviceInformation>();
        }

        #endregion
        #region General private methods

        private void DeviceWatcher_Added(DeviceWatcher sender, DeviceInformation args)
        {
            if (sender == _deviceWatcher)
            {
                if (!string.IsNullOrEmpty(args.Name))
                    Debug.WriteLine($"DeviceWatcher_Added: {args.Name}");

                // Only the known list is checked for the Id, so repeated Added events for an
                // already named device do not add it a second time.
                if (_TryGetKnownDevice(args.Id) == null)
                {
                    if (!string.IsNullOrEmpty(args.Name))
                    {
                        _knownDevices.Add(args);
                    }
                    else
                    {
                        _unknownDevices.Add(args);
                    }
                }
            }
        }

        private void DeviceWatcher_Updated(DeviceWatcher sender, DeviceInformationUpdate args)
        {
            if (sender == _deviceWatcher)
            {
                // An update goes first to a known device. Otherwise a nameless device is updated
                // and promoted if the update gave it a name; e.g. a device added with an empty
                // name and then updated with name "Sensor" moves from _unknownDevices to
                // _knownDevices.
                var deviceInfo = _TryGetKnownDevice(args.Id);
                if (deviceInfo != null)
                {
                    deviceInfo.Update(args);
                }
                else
                {
                    deviceInfo = _TryGetUnknownDevice(args.Id);
                    if (deviceInfo != null)
                    {
                        deviceInfo.Update(args);
                        if (!string.IsNullOrEmpty(deviceInfo.Name))
                        {
                            _knownDevices.Add(deviceInfo);
                            _unknownDevices.Remove(deviceInfo);
                        }
                    }
                }
            }
        }

        private void DeviceWatcher_Removed(DeviceWatcher sender, DeviceInformationUpdate args)
        {
            if (sender == _deviceWatcher)
            {
                // Both lists are searched, so a removed Id leaves whichever list held it and is
                // absent from the reported result.
                var deviceInfo = _TryGetKnownDevice(args.Id);
                if (deviceInfo != null)
                {
                    _knownDevices.Remove(deviceInfo);
                }

                deviceInfo = _TryGetUnknownDevice(args.Id);
                if (deviceInfo != null)
                {
                    _unknownDevices.Remove(deviceInfo);
                }
            }
        }

        private void DeviceWatcher_EnumerationCompleted(DeviceWatcher sender, object args)
        {
            Debug.WriteLine("DeviceWatcher_EnumerationCompleted");

            if (sender == _deviceWatcher)
            {
                // Stopping here ends the scan as soon as the initial enumeration finishes, without
                // waiting for Stop; the result is then raised from the Stopped callback.
                _deviceWatcher.Stop();

                Debug.WriteLine("BluetoothLEDeviceWatcher enumeration completed");
            }
        }

        private void DeviceWatcher_Stopped(DeviceWatcher sender, object args)
        {
            Debug.WriteLine("DeviceWatcher_Stopped");

            if (sender == _deviceWatcher)
            {
                // Because the watcher field is cleared before subscribers run, a Stop issued
                // during or after the handlers, such as a caller's timeout, finds null and does
                // nothing.
                _Cleanup();
                Debug.WriteLine("BluetoothLEDeviceWatcher stopped");

                if (EnumerationCompleted != null)
                {
                    try
                    {
                        // Each known DeviceInformation becomes an item with its Id and Name and a
                        // zero address; nameless devices are left out.
                        BluetoothLEDeviceInformation[] availableDevices = 
                            _knownDevices.Select(d => new BluetoothLEDeviceInformation(d)).ToArray();

                        BluetoothLEEnumerationCompletedEventArgs eventArgs = new BluetoothLEEnumerationCompletedEventArgs(availableDevices);
                        // Exceptions from handlers are caught and only logged, so they do not
                        // escape the Stopped callback.
                        EnumerationCompleted(_eventSource, eventArgs);

                        Debug.WriteLine("BluetoothLEDeviceWatcher: EnumerationCompleted success");
                    }
                    catch (AggregateException ae)
                    {
                        Debug.WriteLine("BluetoothLEDeviceWatcher: EnumerationCompleted aggregate error");
                        foreach (var e in ae.InnerExceptions)
                        {
                            Debug.WriteLine($"- {e.Message}");
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine($"BluetoothLEDeviceWatcher: EnumerationCompleted error - {ex.Message}");
                    }
                }
                else
                {
                    Debug.WriteLine("BluetoothLEDeviceWatcher: EnumerationCompleted is null");
                }
            }
        }

        private DeviceInformation _TryGetKnownDevice(string id)
        {
            // Returns the first entry with a matching Id, or null; this is a linear search over
            // the list, enumerated once by Count and again by First.
            var count = _knownDevices.Where(d => d.Id == id);
            if (count.Count() > 0)
                return count.First();
            else
                return null;
        }

        private DeviceInformation _TryGetUnknownDevice(string id)
        {
            var count = _unknownDevices.Where(d => d.Id == id);
            if (count.Count() > 0)
                return count.First();
            else
                return null;
        }

        // Detaches from the stopped watcher, so that the next Start makes a new one; the devices
        // found stay for the result.
        private void _Cleanup()
        {
            _deviceWatcher.Added -= DeviceWatcher_Added;
            _deviceWatcher.Updated -= DeviceWatcher_Updated;
            _deviceWatcher.Removed -= DeviceWatcher_Removed;
            _deviceWatcher.EnumerationCompleted -= DeviceWatcher_EnumerationCompleted;
            _deviceWatcher.Stopped -= DeviceWatcher_Stopped;
            _deviceWatcher = null;
        }

        #endregion
        #region IBluetoothLEDeviceWatcher interface

        public void Start()
        {
            // A new watcher is created on each Start, and the properties in
            // ADDITIONAL_DEVICE_PROPERTIES are requested with each DeviceInformation.
            _deviceWatcher = DeviceInformation.CreateWatcher(
                AQS_ALL_BLE_DEVICES,
                ADDITIONAL_DEVICE_PROPERTIES,
                DeviceInformationKind.AssociationEndpoint);

            _deviceWatcher.Added += DeviceWatcher_Added;
            _deviceWatcher.Updated += DeviceWatcher_Updated;
            _deviceWatcher.Removed += DeviceWatcher_Removed;
            _deviceWatcher.EnumerationCompleted += DeviceWatcher_EnumerationCompleted;
            _deviceWatcher.Stopped += DeviceWatcher_Stopped;

            // Clearing before Start keeps the results of an earlier scan out, and no callback from
            // the new watcher can run yet because it has not started.
            _knownDevices.Clear();
            _unknownDevices.Clear();

            Debug.WriteLine($"BluetoothLEDeviceWatcher starting (status = {_deviceWatcher.Status.ToString()}) ...");
            _deviceWatcher.Start();

            Debug.WriteLine($"BluetoothLEDeviceWatcher started (status = {_deviceWatcher.Status.ToString()})");
        }

        public void Stop()
        {
            // The null check covers calls made after the scan already ended on its own, when
            // _Cleanup has cleared the watcher.
            if (_deviceWatcher != null)
            {
                _deviceWatcher.Stop();
            }
        }

        #endregion
    }
}
