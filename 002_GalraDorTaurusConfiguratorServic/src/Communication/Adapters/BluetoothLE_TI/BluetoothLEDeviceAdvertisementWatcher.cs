/*
 * Collects named Bluetooth LE devices from advertisements during a scan and reports them as one
 * list when the scan stops. Start clears the address-to-name map and starts an active
 * advertisement watcher. Each received advertisement with a non-blank local name adds an entry,
 * but only for an address not seen yet. Stop asks the watcher to stop, and its Stopped callback
 * turns the map into BluetoothLEDeviceInformation items carrying address and name, then raises
 * EnumerationCompleted. The map is the only state shared between Start and the callbacks, so each
 * Start begins a fresh result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using Windows.Devices.Enumeration;
using Windows.Devices.Bluetooth.Advertisement;

namespace GalraDor.TaurusConfigurator.Services.Communication.Adapters.BluetoothLE_TI
{
    // NOTE: A different class is required for UWP and Desktop clients, because the BluetoothLEDeviceWatcher 
    // object requires access to access to the main UI thread.
    // see: https://stackoverflow.com/questions/24747234/how-to-stop-improper-threading-with-bluetoothledevice?rq=1

    class BluetoothLEDeviceAdvertisementWatcher : IBluetoothLEDeviceWatcher
    {
        #region Public properties/events

        /// <summary>
        /// Raised once per successful stop with every named device collected since the last Start;
        /// it is not raised when the watcher stops with an error.
        /// </summary>
        public event EventHandler<BluetoothLEEnumerationCompletedEventArgs> EnumerationCompleted;

        #endregion
        #region Private members

        private readonly BluetoothLEAdvertisementWatcher _deviceWatcher;
        private readonly object _eventSource;

        /// <summary>
        /// Maps a Bluetooth address to the first non-blank local name seen for it; later
        /// advertisements from the same address, even with another name, leave the entry as it is.
        /// </summary>
        private readonly Dictionary<ulong, string> _availableDevicesMap;

        #endregion
        #region Constructor

        public BluetoothLEDeviceAdvertisementWatcher()
        {
            // Active scanning requests scan responses from devices in addition to their
            // advertisements, so data sent only in a scan response can also reach the Received
            // handler.
            _deviceWatcher = new BluetoothLEAdvertisementWatcher { ScanningMode = BluetoothLEScanningMode.Active };

            _deviceWatcher.Received += _deviceWatcher_Received;
            _deviceWatcher.Stopped += _deviceWatcher_Stopped;

            _eventSource = this;

            _availableDevicesMap = new Dictionary<ulong, string>();
        }

        #endregion
        #region General private methods

        private void _deviceWatcher_Received(BluetoothLEAdvertisementWatcher sender, BluetoothLEAdvertisementReceivedEventArgs args)
        {
            Debug.WriteLine($"BluetoothLEDeviceWatcher2: received '{args.Advertisement.LocalName}'");

            //for time being, do not add anonymous devices
            if (!string.IsNullOrWhiteSpace(args.Advertisement.LocalName))
            {
                // The duplicate check keeps Add from throwing, since a device advertises
                // repeatedly during one scan; e.g. three advertisements from one address named "X"
                // leave a single entry.
                if (!_availableDevicesMap.ContainsKey(args.BluetoothAddress))
                {
                    _availableDevicesMap.Add(args.BluetoothAddress, args.Advertisement.LocalName);
                }
            }
        }

        private void _deviceWatcher_Stopped(BluetoothLEAdvertisementWatcher sender, BluetoothLEAdvertisementWatcherStoppedEventArgs args)
        {
            // Only a successful stop produces a result; on any other error the collected devices
            // stay in the map until the next Start and no event is raised.
            if (args.Error == Windows.Devices.Bluetooth.BluetoothError.Success)
            {
                Debug.WriteLine("BluetoothLEDeviceWatcher2: stopped (success)");

                if (EnumerationCompleted != null)
                {
                    try
                    {
                        // Each entry becomes an item with its address and name and a null
                        // DeviceID; an empty map gives an empty array, which is still reported.
                        var availableDevices = (from kv in _availableDevicesMap select new BluetoothLEDeviceInformation(kv.Key, kv.Value)).ToArray();
                        BluetoothLEEnumerationCompletedEventArgs eventArgs = new BluetoothLEEnumerationCompletedEventArgs(availableDevices);

                        // Exceptions from handlers are caught below and only logged, so a failing
                        // subscriber does not propagate out of the watcher's Stopped callback.
                        EnumerationCompleted(_eventSource, eventArgs);

                        Debug.WriteLine("BluetoothLEDeviceWatcher2: EnumerationCompleted success");
                    }
                    catch (AggregateException ae)
                    {
                        Debug.WriteLine("BluetoothLEDeviceWatcher2: EnumerationCompleted aggregate error");
                        foreach (var e in ae.InnerExceptions)
                        {
                            Debug.WriteLine($"- {e.Message}");
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine($"BluetoothLEDeviceWatcher2: EnumerationCompleted error - {ex.Message}");
                    }
                }
                else
                {
                    Debug.WriteLine("BluetoothLEDeviceWatcher2: EnumerationCompleted is null");
                }
            }
            else
            {
                Debug.WriteLine($"BluetoothLEDeviceWatcher2: stopped (error = {args.Error.ToString()})");
            }
        }

        #endregion
        #region IBluetoothLEDeviceWatcher interface

        public void Start()
        {
            Debug.WriteLine("BluetoothLEDeviceWatcher2.Start()");

            // Clearing before starting keeps devices from an earlier scan out of this result.
            _availableDevicesMap.Clear();
            _deviceWatcher.Start();
        }

        public void Stop()
        {
            Debug.WriteLine("BluetoothLEDeviceWatcher2.Stop()");

            // The result arrives later through the Stopped callback, not from this call.
            _deviceWatcher.Stop();
        }

        #endregion
    }
}
