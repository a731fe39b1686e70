/*
 * Result of an asynchronous channel enumeration: the channel type searched and the channels found,
 * plus the standard error, cancellation and user state, which by default describe a successful,
 * uncancelled result.
 */
using System;
using System.ComponentModel;

namespace GalraDor.TaurusConfigurator.Services.Communication.Channels
{
    public class ChannelsResultEventArgs : AsyncCompletedEventArgs
    {
        public ChannelsResultEventArgs(ChannelType channelType, ChannelInfo[] channels, Exception error = null, bool cancelled = false, object userState = null) : base(error, cancelled, userState)
        {
            ChannelType = channelType;
            Channels = channels;
        }

        public ChannelType ChannelType { get; }
        public ChannelInfo[] Channels { get; }
    }
}
