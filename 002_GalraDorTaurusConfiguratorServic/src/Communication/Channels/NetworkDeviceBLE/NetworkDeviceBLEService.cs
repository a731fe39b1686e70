/*
 * Exposes Bluetooth LE network devices as channels on top of a BluetoothLEDiscoveryService and
 * mirrors its availability instead of storing its own. The constructor relays the discovery
 * service's IsAvailable and IsEnabled change notifications, so bindings to this object stay
 * current. Channels can be listed, looked up by moniker or by numeric ID, and turned into
 * NetworkDeviceBLEChannel objects that each get a new adapter.
 */
using GalraDor.TaurusConfigurator.Services.Communication.Adapters;
using GalraDor.TaurusConfigurator.Services.Communication.Adapters.BluetoothLE_ST;
using System.Linq;
using System.Diagnostics;
using CommunityToolkit.Mvvm.ComponentModel;

namespace GalraDor.TaurusConfigurator.Services.Communication.Channels.NetworkDeviceBLE
{
    public class NetworkDeviceBLEService : ObservableObject, IChannelService
    {
        private readonly BluetoothLEDiscoveryService _discoveryService;

        public bool IsAvailable => _discoveryService.IsAvailable;
        public bool IsEnabled => _discoveryService.IsEnabled;

        public NetworkDeviceBLEService(BluetoothLEDiscoveryService discoveryService)
        {
            Debug.Assert(discoveryService != null);
            _discoveryService = discoveryService;
            // Only the two mirrored property names are relayed, and all other change notifications
            // are ignored. The names passed to OnPropertyChanged match this class's own
            // IsAvailable and IsEnabled, so listeners see them as changes of this object.
            _discoveryService.PropertyChanged += (s, e) =>
            {
                switch (e.PropertyName)
                {
                    case nameof(BluetoothLEDiscoveryService.IsAvailable):
                        OnPropertyChanged(nameof(BluetoothLEDiscoveryService.IsAvailable));
                        break;
                    case nameof(BluetoothLEDiscoveryService.IsEnabled):
                        OnPropertyChanged(nameof(BluetoothLEDiscoveryService.IsEnabled));
                        break;
                }
            };

        }

        // *** public methods ***

        public ChannelInfo[] GetAvailableChannels()
        {
            AdapterInfo[] availableAdapters = _discoveryService.GetAvailableAdapters();
            // Keeps adapters whose identifier equals the BluetoothLEDeviceIdentifier constant of
            // the BluetoothLE_ST adapter class, in input order.
            ChannelInfo[] channels = availableAdapters.Where(a => a.DeviceIdentifier == Adapters.BluetoothLE_ST.BluetoothLEAdapter.BluetoothLEDeviceIdentifier)
                                                        .Select(a => NetworkDeviceBLEChannel.GetChannelInfo(a))
                                                        .ToArray();

            return channels;
        }

        /// <summary>
        /// Unlike GetAvailableChannels, the lookup result goes to GetChannelInfo with no identifier
        /// check, so whatever adapter GetAdapter returns for the moniker is tagged
        /// NetworkDeviceBLE.
        /// </summary>
        public ChannelInfo? TryGetChannelInfo(string moniker)
        {
            AdapterInfo? targetAdapter = _discoveryService.GetAdapter(moniker);
            ChannelInfo? cInfo = NetworkDeviceBLEChannel.GetChannelInfo(targetAdapter);

            return cInfo;
        }

        /// <summary>
        /// Works like the moniker lookup but is keyed by the numeric ID, again with no identifier
        /// filter.
        /// </summary>
        public ChannelInfo? TryGetChannelInfo(ulong uniqueID)
        {
            AdapterInfo? targetAdapter = _discoveryService.GetAdapter(uniqueID);
            ChannelInfo? cInfo = NetworkDeviceBLEChannel.GetChannelInfo(targetAdapter);

            return cInfo;
        }

        public Channel GetChannel(TargetEndpointInfo endpointInfo)
        {
            Debug.Assert(endpointInfo != null);
            Debug.Assert(endpointInfo.ChannelInfo.AdapterType == AdapterType.BluetoothLE_ST);
            Debug.Assert(endpointInfo.ChannelInfo.ChannelType == ChannelType.NetworkDeviceBLE);

            // A new adapter on each call means two calls for one moniker give two separate
            // channels.
            BluetoothLEAdapter blAdapter = new BluetoothLEAdapter(endpointInfo.ChannelInfo.Moniker);

            return new NetworkDeviceBLEChannel(blAdapter);
        }

        public Channel GetChannel(ChannelInfo channelInfo)
        {
            Debug.Assert(channelInfo.AdapterType == AdapterType.BluetoothLE_ST);
            Debug.Assert(channelInfo.ChannelType == ChannelType.NetworkDeviceBLE);

            BluetoothLEAdapter blAdapter = new BluetoothLEAdapter(channelInfo.Moniker);

            return new NetworkDeviceBLEChannel(blAdapter);
        }
    }
}
