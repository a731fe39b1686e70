/*
 * Finds Bluetooth LE dongles and builds DongleBLEChannel objects for them on top of a
 * BluetoothLEDiscoveryService. The constructor forwards the discovery service's progress and
 * completion events. It then checks once, blocking, whether the default Windows Bluetooth adapter
 * supports Low Energy, and sets IsAvailable and IsEnabled from that. Enumeration runs either
 * asynchronously, through StartGetAvailableDevices ending in the EnumerationCompleted handler, or
 * synchronously through GetAvailableChannels. IsBusy makes a second start throw while one is in
 * progress. Both paths filter through ProcessAdapters, and the GetChannel overloads turn a result
 * into a channel with a fresh adapter.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Services.Communication.Adapters;
using GalraDor.TaurusConfigurator.Services.Communication.Adapters.BluetoothLE_TI;
using Windows.Foundation;
using System;
using System.ComponentModel;
using System.Linq;
using System.Diagnostics;
using CommunityToolkit.Mvvm.ComponentModel;
using Windows.Devices.Bluetooth;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Services.Communication.Channels.DongleBLE
{
    public class DongleBLEService : ObservableObject
    {
        private readonly BluetoothLEDiscoveryService _discoveryService;

        private bool _isAvailable;
        private bool _isEnabled;
        private bool _isBusy;

        /// <summary>
        /// The setters go through SetProperty, which raises PropertyChanged only when the value
        /// actually changes.
        /// </summary>
        public bool IsAvailable
        {
            get => _isAvailable;
            set => SetProperty(ref _isAvailable, value);
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetProperty(ref _isEnabled, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public event ProgressChangedEventHandler ProgressChanged;
        public event ChannelsResultEventHandler EnumerationCompleted;

        // *** public methods ***

        public DongleBLEService(BluetoothLEDiscoveryService discoveryService)
        {
            Debug.Assert(discoveryService != null);
            _discoveryService = discoveryService;
            // Progress and completion are forwarded even when no Bluetooth adapter is found,
            // because they are wired up before that check.
            _discoveryService.ProgressChanged +=
                (s, e) => {
                    ProgressChanged?.Invoke(this, e);
                };
            _discoveryService.EnumerationCompleted += DiscoveryService_EnumerationCompleted;

            IsBusy = false;

            // check if BluetoothLE discovery service is operational
            var ba = BluetoothAdapter.GetDefaultAsync().AsTask().Result;
            if (ba == null || !ba.IsLowEnergySupported)
            {
                IsAvailable = false;
                IsEnabled = false;
                return;
            }

            // Both flags are set together and only here, so IsEnabled differs from IsAvailable
            // only if a caller uses the public setter.
            IsAvailable = true;
            IsEnabled = true;
        }

        /// <summary>
        /// Completion handler for the asynchronous path. It filters the reported adapters the same
        /// way GetAvailableChannels does and re-raises the result with this object as sender.
        /// </summary>
        private void DiscoveryService_EnumerationCompleted(object sender, Adapters.AdaptersResultEventArgs e)
        {
            AdapterInfo[] availableAdapters = e.AvailableAdapters;
            ChannelInfo[] result = ProcessAdapters(availableAdapters);

            // notify the client thread that the callback return
            ChannelsResultEventArgs args = new ChannelsResultEventArgs(result);
            EnumerationCompleted?.Invoke(this, args);
            // IsBusy is cleared only after the subscribers return, so a subscriber that calls
            // StartGetAvailableDevices from inside the handler gets the busy exception.
            IsBusy = false;
        }

        /// <summary>
        /// Returns at once, and the result arrives later through EnumerationCompleted. IsBusy is
        /// set before the discovery call, so a second call made in the meantime throws
        /// ApplicationException.
        /// </summary>
        public void StartGetAvailableDevices()
        {
            if (IsBusy)
            {
                throw new ApplicationException("DongleBLEService object is busy");
            }

            IsBusy = true;
            _discoveryService.StartGetAvailableDevices();
        }

        /// <summary>
        /// Blocking variant that shares the same IsBusy flag, so it throws while an asynchronous
        /// enumeration is still pending.
        /// </summary>
        public ChannelInfo[] GetAvailableChannels()
        {
            if (IsBusy)
            {
                throw new ApplicationException("BluetoothLEDiscoveryService object is busy");
            }

            IsBusy = true;

            AdapterInfo[] availableAdapters = _discoveryService.GetAvailableAdapters();
            ChannelInfo[] result = ProcessAdapters(availableAdapters);

            IsBusy = false;

            return result;
        }

        private ChannelInfo[] ProcessAdapters(AdapterInfo[] availableAdapters)
        {
            // Keeps only adapters identified as DongleBLE, in input order; an empty input gives an
            // empty array.
            Debug.Assert(availableAdapters != null);
            ChannelInfo[] result = availableAdapters.Where(a => a.DeviceIdentifier == DeviceIdentifier.DongleBLE)
                                                    .Select(a => DongleBLEChannel.GetChannelInfo(a))
                                                    .ToArray();
            return result;
        }

        public Channel GetChannel(TargetEndpointInfo endpointInfo)
        {
            Debug.Assert(endpointInfo != null);
            Debug.Assert(endpointInfo.ChannelInfo.AdapterType == AdapterType.BluetoothLE_TI);
            Debug.Assert(endpointInfo.ChannelInfo.ChannelType == ChannelType.DongleBLE);

            // Each call creates a new adapter from the moniker, so two calls for the same device
            // yield two independent channels.
            BluetoothLEAdapter blAdapter = new BluetoothLEAdapter(endpointInfo.ChannelInfo.Moniker);

            return new DongleBLEChannel(blAdapter,
                                        endpointInfo.EndpointSettings);
        }

        public Channel GetChannel(ChannelInfo channelInfo)
        {
            Debug.Assert(channelInfo.AdapterType == AdapterType.BluetoothLE_TI);
            Debug.Assert(channelInfo.ChannelType == ChannelType.DongleBLE);

            // Channels created from a bare ChannelInfo get default settings fixed to the 868 MHz
            // ISM band.
            TargetEndpointSettings settings = new TargetEndpointSettings(FrequencyBand.ISM_868_MHz);

            BluetoothLEAdapter blAdapter = new BluetoothLEAdapter(channelInfo.Moniker);

            return new DongleBLEChannel(blAdapter,
                                        settings);
        }
    }
}
