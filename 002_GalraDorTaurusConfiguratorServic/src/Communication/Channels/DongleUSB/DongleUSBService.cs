/*
 * Offers USB dongles as channels. Only adapters whose DeviceIdentifier is exactly
 * UsbAdapterHi_Single become ChannelInfo records tagged DongleUSB. GetChannel turns such a record,
 * plus its endpoint settings, into an indirect channel over an FTDI adapter in dongle mode. Lists
 * are built fresh from the discovery service on every call.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Services.Communication.Adapters;
using GalraDor.TaurusConfigurator.Services.Communication.Adapters.FTDIChip;
using System.Diagnostics;
using System.Linq;

namespace GalraDor.TaurusConfigurator.Services.Communication.Channels.DongleUSB
{
   public class DongleUSBService : IChannelService
    {
        #region Data Members
        readonly FTDIDiscoveryService _discoveryService;
        #endregion

        #region Properties
        public bool IsAvailable { get { return true; } }
        #endregion

        #region Constructor
        public DongleUSBService(FTDIDiscoveryService discoveryService)
        {
            Debug.Assert(discoveryService != null);

            _discoveryService = discoveryService;
        }
        #endregion

        #region Public Functions
        public ChannelInfo[] GetAvailableChannels()
        {
            var availableDevices = _discoveryService.GetAvailableAdapters();
            // Matches one exact identifier, unlike the network device service, which groups
            // identifiers by device type.
            var channelinfosDondglesOnly = availableDevices.
                        Where(a => a.DeviceIdentifier == DeviceIdentifier.UsbAdapterHi_Single).
                        Select(a => DongleUSBChannel.GetChannelInfo(a)).
                        ToArray();

            return channelinfosDondglesOnly;
        }

        public IndirectChannel GetChannel(TargetEndpointInfo endpointInfo)
        {
            Debug.Assert(endpointInfo != null);
            Debug.Assert(endpointInfo.ChannelInfo.AdapterType == AdapterType.UsbInterface);
            Debug.Assert(endpointInfo.ChannelInfo.ChannelType == ChannelType.DongleUSB);

            // Dongle mode selects length-framed binary reads, packet id tagging in Write and the
            // 40000 ms read budget; the adapter is not opened here.
            var adapter = new FTDIAdapter(endpointInfo.ChannelInfo.Moniker, connectedToDongle: true);
            // The endpoint settings go to IndirectChannel, while the direct network channel is
            // built without any.
            return new DongleUSBChannel(adapter, endpointInfo.EndpointSettings);
        }
        #endregion
    }

}
