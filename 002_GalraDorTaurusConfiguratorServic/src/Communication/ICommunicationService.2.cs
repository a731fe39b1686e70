/*
 * Exposes one service object for each connection kind: network device and dongle, each over USB or
 * Bluetooth LE. Its GetChannel returns a channel for a given target endpoint.
 */
using GalraDor.TaurusConfigurator.Services.Communication.Channels.NetworkDeviceUSB;

using GalraDor.TaurusConfigurator.Services.Communication.Channels.DongleUSB;
using GalraDor.TaurusConfigurator.Services.Communication.Channels.DongleBLE;

using GalraDor.TaurusConfigurator.Services.Communication.Channels.NetworkDeviceBLE;

namespace GalraDor.TaurusConfigurator.Services.Communication
{
    public interface ICommunicationService
    {
        NetworkDeviceUSBService NetworkDeviceUSB { get; }
        DongleUSBService DongleUSB { get; }
        DongleBLEService DongleBLE { get; }
        NetworkDeviceBLEService NetworkDeviceBLE { get; }

        Channels.Channel GetChannel(TargetEndpointInfo endpointInfo);
    }
}
