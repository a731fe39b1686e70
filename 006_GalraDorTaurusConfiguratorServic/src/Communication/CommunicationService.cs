/*
 * Creates the channel services and sends each target endpoint to the service that opens channels
 * of its type. The constructor makes one FTDI discovery service and passes that same instance to
 * both USB services, so they share it. The BLE slot always holds the dummy service, which finds no
 * devices.
 */
using GalraDor.TaurusConfigurator.Services.Communication.Adapters.FTDIChip;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GalraDor.TaurusConfigurator.Services.Communication.Channels.DongleBLE;
using GalraDor.TaurusConfigurator.Services.Communication.Channels.DongleUSB;
using GalraDor.TaurusConfigurator.Services.Communication.Channels.NetworkDeviceUSB;
using GalaSoft.MvvmLight;

namespace GalraDor.TaurusConfigurator.Services.Communication
{
    public class CommunicationService : ObservableObject, ICommunicationService
    {
        private readonly FTDIDiscoveryService _ftdiService;


        public NetworkDeviceUSBService NetworkDeviceUSB { get; }
        public DongleUSBService DongleUSB { get; }
        public IDongleBLEService DongleBLE { get; }


        public CommunicationService(IDispatcherService dispatcher)
        {
            _ftdiService = new FTDIDiscoveryService();

            NetworkDeviceUSB = new NetworkDeviceUSBService(_ftdiService);
            DongleUSB = new DongleUSBService(_ftdiService);
            DongleBLE = new DongleBLEDummyService();
        }


        public Channel GetChannel(TargetEndpointInfo endpointInfo)
        {
            // Only NetworkDeviceUSB and DongleUSB are routed. Any other channel type, including
            // BLE, falls through to the null return, so callers must check for null.
            switch (endpointInfo.ChannelInfo.ChannelType)
            {
                case ChannelType.NetworkDeviceUSB:
                    return NetworkDeviceUSB.GetChannel(endpointInfo);

                case ChannelType.DongleUSB:
                    return DongleUSB.GetChannel(endpointInfo);
            }


            return null;
        }
    }
}
