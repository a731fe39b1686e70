/*
 * Offers USB-connected network devices as channels. It takes adapter lists from
 * FTDIDiscoveryService and keeps those whose DeviceIdentifier maps to the network device type.
 * Each one becomes a ChannelInfo tagged NetworkDeviceUSB. GetChannel later takes one such record
 * back and wraps an unopened FTDI adapter in ASCII mode inside a NetworkDeviceUSBChannel. Every
 * query enumerates the hardware again, so nothing is cached between calls.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Services.Communication.Adapters;
using GalraDor.TaurusConfigurator.Services.Communication.Adapters.FTDIChip;
using System.Diagnostics;
using System.Linq;

namespace GalraDor.TaurusConfigurator.Services.Communication.Channels.NetworkDeviceUSB
{
    public class NetworkDeviceUSBService : IChannelService
    {
        readonly FTDIDiscoveryService _discoveryService;


        /// <summary>
        /// Always reports available; whether any device is attached shows only in the channel
        /// lists.
        /// </summary>
        public bool IsAvailable { get { return true; } }


        public NetworkDeviceUSBService(FTDIDiscoveryService discoveryService)
        {
            Debug.Assert(discoveryService != null);

            _discoveryService = discoveryService;
        }


        public ChannelInfo[] GetAvailableChannels()
        {
            var availableDevices = _discoveryService.GetAvailableAdapters();
            var channelinfosNetworkDevice = availableDevices.
                Where(a => a.DeviceIdentifier.GetDeviceType() == DeviceType.NetworkDevice).
                Select(a => NetworkDeviceUSBChannel.GetChannelInfo(a)).
                ToArray();

            return channelinfosNetworkDevice;
        }

        /// <summary>
        /// Applies the same network-device filter to the adapters the discovery service lists
        /// through its unknown-adapter parser.
        /// </summary>
        public ChannelInfo[] GetUnknownChannels()
        {
            var availableDevices = _discoveryService.GetUnknownAdapters();
            var channelinfosNetworkDevice = availableDevices.
                Where(a => a.DeviceIdentifier.GetDeviceType() == DeviceType.NetworkDevice).
                Select(a => NetworkDeviceUSBChannel.GetChannelInfo(a)).
                ToArray();

            return channelinfosNetworkDevice;
        }

        /// <summary>
        /// Enumerates the devices again and returns the first channel whose Moniker equals the
        /// serial number exactly, or null when none matches.
        /// </summary>
        public ChannelInfo TryGetChannelInfo(string serialNumber)
        {
             ChannelInfo channelInfo =  GetAvailableChannels().Where(
                                            c => c.Moniker == serialNumber).
                                            FirstOrDefault();
            

            return channelInfo;
        }


        public DirectChannel GetChannel(TargetEndpointInfo endpointInfo)
        {
            Debug.Assert(endpointInfo != null);
            Debug.Assert(endpointInfo.ChannelInfo.AdapterType == AdapterType.UsbInterface);
            Debug.Assert(endpointInfo.ChannelInfo.ChannelType == ChannelType.NetworkDeviceUSB);

            // Passing false selects newline-ended ASCII reads and the 2000 ms read budget in
            // FTDIAdapter; the adapter is not opened here.
            var adapter = new FTDIAdapter(endpointInfo.ChannelInfo.Moniker, false);
            return new NetworkDeviceUSBChannel(adapter);
        }
    }
}
