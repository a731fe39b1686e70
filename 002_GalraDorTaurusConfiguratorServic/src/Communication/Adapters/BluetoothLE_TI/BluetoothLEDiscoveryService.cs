/*
 * Runs a timed Bluetooth LE scan and turns the devices found into AdapterInfo results, either
 * blocking the caller or raising an event. Both entry points set IsBusy, zero the tick count, and
 * start the device watcher and a one-second timer. Each tick reports progress on the UI and, at
 * the twentieth, stops the timer and the watcher. The watcher's completion, whether caused by that
 * stop or by its own enumeration end, stops the timer and validates every device into an adapter
 * on a worker task. It then either wakes the blocked GetAvailableAdapters through _completedEvent,
 * or raises EnumerationCompleted on the UI and clears IsBusy.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using CommunityToolkit.Mvvm.ComponentModel;

namespace GalraDor.TaurusConfigurator.Services.Communication.Adapters.BluetoothLE_TI
{
    public class BluetoothLEDiscoveryService : ObservableObject
    {
        #region Public events/properties

        public event ProgressChangedEventHandler ProgressChanged;
        public event AdaptersResultEventHandler EnumerationCompleted;

        private bool _isBusy;
        /// <summary>
        /// Guards both entry points against a second scan; SetProperty raises PropertyChanged so
        /// views can bind to it.
        /// </summary>
        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        #endregion
        #region Private members

        private const int SCAN_TICK_PERIOD = 1000;
        /// <summary>
        /// Tick count at which the scan is cut off: with 1000 ms ticks the scan runs for about 20
        /// seconds unless the watcher finishes earlier.
        /// </summary>
        private const int SCAN_TIMEOUT_TICKS = 20;

        private readonly string DEFAULT_ENUMERATING_MESSAGE = GettextHelper.Catalog.GetString("Enumerating communication devices...");
        private readonly string DEFAULT_VALIDATING_MESSAGE = GettextHelper.Catalog.GetString("Validating communication devices...");

        private readonly IDispatcherService _dispatcher;

        private readonly IBluetoothLEDeviceWatcher _watcher;
        private readonly System.Timers.Timer _timer;
        /// <summary>
        /// Incremented on the timer thread and read in the UI callback; reset to zero at each scan
        /// start.
        /// </summary>
        private int _scanTimeoutTicks;

        /// <summary>
        /// Non-null only while GetAvailableAdapters is waiting; its presence tells the completion
        /// handler which way to deliver the result.
        /// </summary>
        private ManualResetEventSlim _completedEvent;
        private AdapterInfo[] _availableAdapters;

        #endregion
        #region Constructor

        public BluetoothLEDiscoveryService(IDispatcherService dispatcher)
        {
            Debug.Assert(dispatcher != null);

            _dispatcher = dispatcher;
            _watcher = new BluetoothLEDeviceWatcher();
            _timer = new System.Timers.Timer(SCAN_TICK_PERIOD);
            _completedEvent = null;
            _availableAdapters = null;

            _timer.Elapsed += _timer_Elapsed;
            _watcher.EnumerationCompleted += _watcher_EnumerationCompleted;

            IsBusy = false;
        }

        #endregion
        #region Private methods

        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // E.g. on the third tick the progress text reads "Enumerating communication devices...
            // ( 3 / 20 )", with the prefix in the catalog's language.
            _scanTimeoutTicks++;

            //always call progress changed - event can be used by devices search view (progress bar)
            //NOTE: must use CheckBeginInvokeOnUI instead of InvokeOnUI here, to avoid a potential deadlock
            _dispatcher.CheckBeginInvokeOnUI(() =>
            {
                string message = 
                    DEFAULT_ENUMERATING_MESSAGE + " ( " + _scanTimeoutTicks.ToString() + " / " + SCAN_TIMEOUT_TICKS.ToString() + " )";

                ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(0, message));
            });

            // At the twentieth tick the scan ends; stopping the watcher leads to its completion
            // event, which delivers the result.
            if (_scanTimeoutTicks == SCAN_TIMEOUT_TICKS)
            {
                _timer.Stop();
                _watcher.Stop();
            }
        }

        private void _watcher_EnumerationCompleted(object sender, BluetoothLEEnumerationCompletedEventArgs e)
        {
            AdapterInfo[] availableAdapters = null;

            // Needed when the watcher finished before the timeout, so that no further progress
            // ticks and no second watcher stop follow.
            if (_timer.Enabled)
                _timer.Stop();

            _dispatcher.InvokeOnUI(() =>
            {
                ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(0, DEFAULT_VALIDATING_MESSAGE));
            } );

            // Each device is validated through BluetoothLEAdapter.TryGetAdapterInfo on a pool
            // thread while this handler blocks on Result. Devices that yield null are dropped, so
            // the result may be an empty array.
            availableAdapters = Task.Run(() =>
            {
                var result = new System.Collections.Generic.List<AdapterInfo>();
                foreach (var device in e.AvailableDevices)
                {
                    var adapterInfo = BluetoothLEAdapter.TryGetAdapterInfo(device);
                    if (adapterInfo != null)
                    {
                        result.Add(adapterInfo);
                    }
                }

                return result.ToArray();
            }).Result;

            // synchronous access?
            if (_completedEvent != null)
            {
                // The result is stored before Set so the woken caller reads it.
                _availableAdapters = availableAdapters;
                _completedEvent.Set();
            }
            else
            {
                _dispatcher.InvokeOnUI(() =>
                {
                    AdaptersResultEventArgs args = new AdaptersResultEventArgs(availableAdapters);
                    EnumerationCompleted?.Invoke(sender, args);
                });

                // asynchronous
                IsBusy = false;
            }

            Debug.WriteLine("BluetoothLEDiscoveryService enumeration completed");
        }

        #endregion
        #region Public methods

        /// <summary>
        /// Blocks the calling thread until the scan ends and validation finishes, which can take
        /// around 20 seconds; throws ApplicationException if a scan is already running.
        /// </summary>
        public AdapterInfo[] GetAvailableAdapters()
        {
            // prevent recursion
            if (IsBusy)
            {
                throw new System.ApplicationException("BluetoothLEDiscoveryService object is busy");
            }

            // start scan
            IsBusy = true;
            // Created before the watcher starts, so a completion arriving at once already takes
            // the synchronous path.
            _completedEvent = new ManualResetEventSlim();
            _scanTimeoutTicks = 0;
            _watcher.Start();
            _timer.Start();

            // block caller (wait for timer or enumeration completed events)
            _completedEvent.Wait();

            // return result
            var result = _availableAdapters;

            // cleanup
            _completedEvent = null;
            // Clearing both fields returns the service to event-based delivery for the next
            // StartGetAvailableDevices.
            _availableAdapters = null;
            IsBusy = false;

            return result;
        }

        /// <summary>
        /// Returns at once; the result comes later through EnumerationCompleted on the UI, and the
        /// completion handler clears IsBusy.
        /// </summary>
        public void StartGetAvailableDevices()
        {
            if (IsBusy)
            {
                throw new System.ApplicationException("BluetoothLEDiscoveryService object is busy");
            }

            IsBusy = true;

            _dispatcher.InvokeOnUI(() =>
            {
                ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(0, DEFAULT_ENUMERATING_MESSAGE));
            });

            Debug.WriteLine("BluetoothLEDiscoveryService starting...");

            _scanTimeoutTicks = 0;
            _watcher.Start();
            _timer.Start();

            Debug.WriteLine("BluetoothLEDiscoveryService started");
        }

        public AdapterInfo TryGetAdapterInfo(string uniqueIDString)
        {
            Debug.Assert(uniqueIDString != null);

            // Runs a full blocking scan on every call; returns the first adapter whose UniqueID
            // equals the string, or null if none matches.
            var foundAdapters = GetAvailableAdapters();

            foreach (var a in foundAdapters)
            {
                if (a.UniqueID.Equals(uniqueIDString))
                {
                    return a;
                }
            }

            return null;
        }

        #endregion
    }

    #region Helper class

    /// <summary>
    /// Carries the device list from a watcher to BluetoothLEDiscoveryService; the array is expected
    /// to be non-null, which is asserted in debug builds only.
    /// </summary>
    class BluetoothLEEnumerationCompletedEventArgs : EventArgs
    {
        #region Properties

        public BluetoothLEDeviceInformation[] AvailableDevices { get; private set; }

        #endregion
        #region Constructor

        public BluetoothLEEnumerationCompletedEventArgs(BluetoothLEDeviceInformation[] availableDevices)
        {
            Debug.Assert(availableDevices != null);

            AvailableDevices = availableDevices;
        }

        #endregion
    }

    #endregion
}
