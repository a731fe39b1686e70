/*
 * Finds Bluetooth LE instruments, builds AdapterInfo records for them, and exposes whether LE
 * Bluetooth exists and whether its radio is on as observable properties for binding. The
 * constructor reads the default Windows adapter and radio once. Later radio changes arrive through
 * the availability event and are applied on the UI thread through the dispatcher.
 * GetAvailableAdapters runs a blocking scan guarded by IsBusy, while the two GetAdapter overloads
 * build a record from a unique ID or a moniker without any radio traffic.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using Windows.Devices.Bluetooth;
using Windows.Devices.Enumeration;
using Windows.Devices.Radios;
using InTheHand.Bluetooth;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Services.Communication.Adapters.BluetoothLE_ST
{
    public class BluetoothLEDiscoveryService : CommunityToolkit.Mvvm.ComponentModel.ObservableObject
    {
        #region Construction and destruction

        /// <summary>
        /// Blocks the calling thread on the asynchronous adapter and radio lookups until both
        /// finish.
        /// </summary>
        public BluetoothLEDiscoveryService(IDispatcherService dispatcher)
        {
            Debug.Assert(dispatcher != null);
            _dispatcher = dispatcher;
            _requestDeviceOptions = BluetoothLEHelper.GetDefaultRequestDeviceOptions();
            IsBusy = false;
            _adapter = BluetoothAdapter.GetDefaultAsync().AsTask().Result;
            // Without LE support the radio is never read and the availability handler is never
            // attached, so both flags stay false for the object's lifetime.
            if (_adapter != null && _adapter.IsLowEnergySupported)
            {
                IsAvailable = true;
                Bluetooth.AvailabilityChanged += Bluetooth_AvailabilityChanged;
                _radio = _adapter.GetRadioAsync().AsTask().Result;
                IsEnabled = _radio.State == RadioState.On;
            }
            else
            {
                IsAvailable = false;
                IsEnabled = false;
            }
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Attached only when _radio was set, so _radio is not null here. The update goes through
        /// the dispatcher because IsEnabled raises PropertyChanged for bound views.
        /// </summary>
        private void Bluetooth_AvailabilityChanged(object sender, EventArgs e)
        {
            /* Raised from some other thread */
            _dispatcher.InvokeOnUI(() =>
            {
                IsEnabled = _radio.State == RadioState.On;
            });
        }
        #endregion

        #region Public properties

        public Boolean IsBusy
        {
            get { return _isBusy; }
            set
            {
                SetProperty(ref _isBusy, value);
            }
        }

        public Boolean IsAvailable
        {
            get
            {
                return _isAvailable;
            }
            private set
            {
                SetProperty(ref _isAvailable, value);
            }
        }

        public Boolean IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            private set
            {
                SetProperty(ref _isEnabled, value);
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Returns an empty array if the scan finds nothing. A call made while another is running
        /// throws instead of waiting, and the finally clears IsBusy even when the scan fails.
        /// </summary>
        public AdapterInfo[] GetAvailableAdapters()
        {
            AdapterInfo[] availableDevices = new AdapterInfo[0];
            if (IsBusy)
            {
                throw new ApplicationException("BluetoothLEDiscoveryService object is busy");
            }
            IsBusy = true;
            try
            {
            Task.Run(async () =>
            {
                var discoveredDevices = await Bluetooth.ScanForDevicesAsync(_requestDeviceOptions);
                // Each Moniker is the platform device ID, unlike the hex moniker that GetAdapter
                // builds. UniqueID is the eight characters after the name prefix, so a name made
                // of the prefix followed by 12345678 gives 12345678.
                availableDevices = discoveredDevices
                    .Select(dd => new AdapterInfo
                    {
                        AdapterType = AdapterType.BluetoothLE_ST,
                        DeviceIdentifier = DeviceIdentifier.bLE_TERMINAL,
                        Description = dd.Name,
                        FirmwareVersion = String.Empty,
                        Moniker = dd.Id,
                        UniqueID = dd.Name.Substring(BluetoothLEConstants.DEVICE_NAME_PREFIX.Length, 8)
                    })
                    .ToArray();
            }).Wait();
            }
            finally
            {
                IsBusy = false;
            }
            return availableDevices;
        }

        /// <summary>
        /// Builds the record by calculation alone, so the device need not be present. Moniker is
        /// the twelve-hex-digit form from BluetoothLEHelper.GetMoniker.
        /// </summary>
        public AdapterInfo GetAdapter(UInt64 uniqueID)
        {
            String moniker = BluetoothLEHelper.GetMoniker(uniqueID);
            String uniqueIDString = UniqueIDHelper.ToString(uniqueID);
            AdapterInfo adapter = new AdapterInfo
            {
                AdapterType = AdapterType.BluetoothLE_ST,
                DeviceIdentifier = DeviceIdentifier.bLE_TERMINAL,
                Description = BluetoothLEConstants.DEVICE_NAME_PREFIX + uniqueIDString,
                FirmwareVersion = String.Empty,
                Moniker = moniker,
                UniqueID = uniqueIDString
            };
            return adapter;
        }

        /// <summary>
        /// Works the other way round from the UInt64 overload: the moniker's first ten hex digits
        /// give the unique ID. The literal text is the same as DEVICE_NAME_PREFIX.
        /// </summary>
        public AdapterInfo GetAdapter(String moniker)
        {
            String uniqueID = BluetoothLEHelper.GetUniqueID(moniker);
            AdapterInfo adapter = new AdapterInfo
            {
                AdapterType = AdapterType.BluetoothLE_ST,
                DeviceIdentifier = DeviceIdentifier.bLE_TERMINAL,
                Description = "TRX_UID" + uniqueID,
                FirmwareVersion = String.Empty,
                Moniker = moniker,
                UniqueID = uniqueID
            };
            return adapter;
        }
        #endregion

        #region Private fields

        private readonly IDispatcherService _dispatcher;
        /// <summary>
        /// Default filter, built once: names that start with the prefix and offer the service UUID.
        /// </summary>
        private readonly RequestDeviceOptions _requestDeviceOptions;
        private readonly BluetoothAdapter _adapter;
        /// <summary>
        /// Null when LE is unsupported; only the availability handler reads it, and that handler is
        /// not attached in that case.
        /// </summary>
        private readonly Radio _radio;

        #endregion

        #region Private backing storage for properties

        ///////////////////////////////////////////////////////////////////////
        // Backing store for the properties
        private Boolean _isBusy;
        private Boolean _isAvailable;
        private Boolean _isEnabled;
        #endregion
    }
}
