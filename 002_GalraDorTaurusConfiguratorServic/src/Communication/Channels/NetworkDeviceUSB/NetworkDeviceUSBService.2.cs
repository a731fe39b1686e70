/*
 * Lists network devices attached through FTDI USB adapters and creates NetworkDeviceUSBChannel
 * objects for them. It selects adapters by device type rather than by one exact identifier. It
 * does this both among recognised adapters and, through GetUnknownChannels, among those the
 * discovery service reports as unknown. Moniker lookups run a new enumeration each time, and
 * channels wrap a new FTDIAdapter on each call.
 */
using GalraDor.TaurusConfigurator.Services.Communication.Adapters;
using GalraDor.TaurusConfigurator.Services.Communication.Adapters.FTDIChip;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using System.Linq;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Services.Communication.Channels.NetworkDeviceUSB
{
    public class NetworkDeviceUSBService : IChannelService
    {
        private readonly FTDIDiscoveryService _discoveryService;
        /// <summary>
        /// Always true because availability is never probed; a missing device shows up as an empty
        /// list.
        /// </summary>
        public bool IsAvailable => true;

        // *** public methods ***

        public NetworkDeviceUSBService(FTDIDiscoveryService discoveryService)
        {
            Debug.Assert(discoveryService != null);
            _discoveryService = discoveryService;
        }

        public ChannelInfo[] GetAvailableChannels()
        {
            AdapterInfo[] availableAdapters = _discoveryService.GetAvailableAdapters();
            // Filters on the type returned by GetDeviceType, so any identifier whose type is
            // NetworkDevice is accepted, not a single identifier value as in the dongle services.
            ChannelInfo[] result = availableAdapters.Where(a => a.DeviceIdentifier.GetDeviceType() == DeviceType.NetworkDevice)
                                                    .Select(a => NetworkDeviceUSBChannel.GetChannelInfo(a))
                                                    .ToArray();

            return result;
        }

        public ChannelInfo[] GetUnknownChannels()
        {
            AdapterInfo[] unknownAdapters = _discoveryService.GetUnknownAdapters();
            // Same filter, applied to adapters the discovery service lists as unknown; the results
            // are still tagged NetworkDeviceUSB.
            ChannelInfo[] result = unknownAdapters.Where(a => a.DeviceIdentifier.GetDeviceType() == DeviceType.NetworkDevice)
                                                  .Select(a => NetworkDeviceUSBChannel.GetChannelInfo(a))
                                                  .ToArray();

            return result;
        }

        public ChannelInfo? TryGetChannelInfo(string moniker)
        {
            // Runs a full enumeration on every call. It returns null when no channel has the
            // moniker and the first match when several do. String == is ordinal and
            // case-sensitive.
            ChannelInfo? result = GetAvailableChannels().Where(c => c.Moniker == moniker)
                                                        .FirstOrDefault();
            return result;
        }

        public Channel GetChannel(TargetEndpointInfo endpointInfo)
        {
            Debug.Assert(endpointInfo != null);
            Debug.Assert(endpointInfo.ChannelInfo.AdapterType == AdapterType.Usb_FTDI);
            Debug.Assert(endpointInfo.ChannelInfo.ChannelType == ChannelType.NetworkDeviceUSB);

            // Passes false as the second FTDIAdapter argument, where the dongle service passes
            // true.
            FTDIAdapter adapter = new FTDIAdapter(endpointInfo.ChannelInfo.Moniker, false);

            return new NetworkDeviceUSBChannel(adapter);
        }

        public Channel GetChannel(ChannelInfo channelInfo)
        {
            Debug.Assert(channelInfo.AdapterType == AdapterType.Usb_FTDI);
            Debug.Assert(channelInfo.ChannelType == ChannelType.NetworkDeviceUSB);

            // Same adapter setup as the overload above; no endpoint settings are needed because
            // DirectChannel takes none.
            FTDIAdapter adapter = new FTDIAdapter(channelInfo.Moniker, false);

            return new NetworkDeviceUSBChannel(adapter);
        }
    }
}
