/*
 * Separates failures reaching the endpoint from failures talking to the device.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.Channels
{
    public enum ChannelExceptionType
    {
        Generic,
        TargetEndpointConnectionError,
        TargetDeviceCommunicationError,
    }
}
