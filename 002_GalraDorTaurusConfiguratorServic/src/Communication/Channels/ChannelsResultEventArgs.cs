/*
 * Event payload that hands over the array of channels found to be available.
 */
using System;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Services.Communication.Channels
{
    public class ChannelsResultEventArgs : EventArgs
    {
        #region Public properties
        public ChannelInfo[] AvailableChannels { get; private set; }
        #endregion
        #region Constructors
        /// <summary>
        /// The array reference is kept as given, not copied, and null is caught only by a debug
        /// assertion.
        /// </summary>
        public ChannelsResultEventArgs(ChannelInfo[] availableChannels)
        {
            Debug.Assert(availableChannels != null);

            AvailableChannels = availableChannels;
        }
        #endregion
    }
}
