/*
 * Lists the available channels and gets a channel from either a target endpoint or a listed
 * channel.
 */
using System;

namespace GalraDor.TaurusConfigurator.Services.Communication.Channels
{
    public interface IChannelService
    {
        Boolean IsAvailable { get; }

        ChannelInfo[] GetAvailableChannels();

        Channel GetChannel(TargetEndpointInfo endpointInfo);
        Channel GetChannel(ChannelInfo channelInfo);


    }
}
