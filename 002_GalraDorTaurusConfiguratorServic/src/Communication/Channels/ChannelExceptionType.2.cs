/*
 * Kinds of channel failure; the Bluetooth LE adapter reports all of its failures as Generic.
 */
using GalraDor.TaurusConfigurator.Services.Communication.Adapters;

namespace GalraDor.TaurusConfigurator.Services.Communication.Channels
{
    public enum ChannelExceptionType
    {
        Generic = 0,
        TargetEndpointConnectionError,
        TargetDeviceCommunicationError
    }
}
