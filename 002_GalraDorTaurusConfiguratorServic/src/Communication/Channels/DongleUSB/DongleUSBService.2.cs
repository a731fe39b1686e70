/*
 * Lists USB dongles reachable through FTDI adapters and creates DongleUSBChannel objects for them.
 * Unlike the Bluetooth LE dongle service, it has no busy flag and no events. GetAvailableChannels
 * asks the FTDI discovery service synchronously and keeps the adapters identified as DongleUSB.
 * The GetChannel overloads wrap a new FTDIAdapter on each call.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Services.Communication.Adapters;
using GalraDor.TaurusConfigurator.Services.Communication.Adapters.FTDIChip;
using System.Linq;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Services.Communication.Channels.DongleUSB
{
    public class DongleUSBService : IChannelService
    {
        private readonly FTDIDiscoveryService _discoveryService;
        /// <summary>
        /// Always true because availability is never probed here; a missing dongle shows up as an
        /// empty channel list.
        /// </summary>
        public bool IsAvailable => true;

        // *** public methods ***

        public DongleUSBService(FTDIDiscoveryService discoveryService)
        {
            Debug.Assert(discoveryService != null);
            _discoveryService = discoveryService;
        }

        public ChannelInfo[] GetAvailableChannels()
        {
            AdapterInfo[] availableAdapters = _discoveryService.GetAvailableAdapters();
            // Compares DeviceIdentifier for exact equality, whereas the network-device USB service
            // filters by device type.
            ChannelInfo[] result = availableAdapters.Where(a => a.DeviceIdentifier == DeviceIdentifier.DongleUSB)
                                                    .Select(a => DongleUSBChannel.GetChannelInfo(a))
                                                    .ToArray();

            return result;
        }

        public Channel GetChannel(TargetEndpointInfo endpointInfo)
        {
            Debug.Assert(endpointInfo != null);
            Debug.Assert(endpointInfo.ChannelInfo.AdapterType == AdapterType.Usb_FTDI);

            Debug.Assert(endpointInfo.ChannelInfo.ChannelType == ChannelType.DongleUSB);

            // The second constructor argument is true here, while NetworkDeviceUSBService passes
            // false to the same FTDIAdapter constructor.
            FTDIAdapter adapter = new FTDIAdapter(endpointInfo.ChannelInfo.Moniker, true);

            return new DongleUSBChannel(adapter,
                                        endpointInfo.EndpointSettings);
        }

        public Channel GetChannel(ChannelInfo channelInfo)
        {
            Debug.Assert(channelInfo.AdapterType == AdapterType.Usb_FTDI);
            Debug.Assert(channelInfo.ChannelType == ChannelType.DongleUSB);

            // Channels created from a bare ChannelInfo get settings fixed to the 868 MHz ISM band.
            TargetEndpointSettings settings = new TargetEndpointSettings(FrequencyBand.ISM_868_MHz);

            // A new adapter on each call means two calls for the same moniker produce two separate
            // channels.
            FTDIAdapter adapter = new FTDIAdapter(channelInfo.Moniker, true);

            return new DongleUSBChannel(adapter,
                                        settings);
        }
    }
}
