/*
 * Gives access to three channel services: network device over USB, dongle over USB, and dongle
 * over Bluetooth. It also maps a TargetEndpointInfo to the Channel used to reach that endpoint.
 */
using GalraDor.TaurusConfigurator.Services.Communication.Channels.DongleBLE;
using GalraDor.TaurusConfigurator.Services.Communication.Channels.DongleUSB;
using GalraDor.TaurusConfigurator.Services.Communication.Channels.NetworkDeviceUSB;

namespace GalraDor.TaurusConfigurator.Services.Communication
{
    public interface ICommunicationService
    {
        NetworkDeviceUSBService NetworkDeviceUSB { get; }
        DongleUSBService DongleUSB { get; }
        IDongleBLEService DongleBLE { get; }

        Channels.Channel GetChannel(TargetEndpointInfo endpointInfo);
    }
}
