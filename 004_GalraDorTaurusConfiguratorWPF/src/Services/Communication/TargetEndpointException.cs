using System;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;

namespace GalraDor.TaurusConfigurator.WPF.Services.Communication
{
    /// <summary>
    /// Unchecked exception class specific for the case where the corresponding endpoint
    /// isn't available through the selected communication channel, providing
    /// message properties according to the channel types that are involved.
    /// </summary>
    /// <seealso cref="System.Exception" />
    public class TargetEndpointException : Exception
    {
        /// <summary>
        /// Gets the requested/selected type of communication channel.
        /// </summary>
        /// <value>
        /// The requested communication channel type.
        /// </value>
        public ChannelType RequestedChannelType
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the suggested type of communication channel which user should switch to.
        /// </summary>
        /// <value>
        /// The suggested communication channel type.
        /// </value>
        public ChannelType? SuggestedChannelType
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a message that describes the current exception.
        /// </summary>
        /// <returns>The error message that explains the reason for the exception, or an empty string("").</returns>
        public override string Message
        {
            // The text depends only on the suggested channel. BLE means the device supports
            // Bluetooth and the user should switch to it. Null or any other value means Bluetooth
            // is unavailable and the user is told to use USB or a dongle. RequestedChannelType has
            // no effect on the text.
            get
            {
                switch (SuggestedChannelType)
                {
                case ChannelType.NetworkDeviceBLE:
                    // Texts go through the GetText catalog, so changing this literal also changes
                    // the translation lookup key.
                    return GettextHelper.Catalog.GetString("Bluetooth Mode Available.\nPlease switch the device connection to Bluetooth in the software settings.");
                default:
                    return GettextHelper.Catalog.GetString("Bluetooth Mode Not Available.\nPlease switch the device connection to USB or Dongle in the software settings.");
                }
            }
        }

        
        /// <summary>
        /// Initializes a new instance of the <see cref="TargetEndpointException"/> class.
        /// </summary>
        /// <param name="requestedChannelType">Type of the requested communication channel.</param>
        /// <param name="suggestedChannelType">Type of the suggested communication channel.</param>
        public TargetEndpointException(ChannelType requestedChannelType, ChannelType? suggestedChannelType)
        {
            RequestedChannelType = requestedChannelType;
            SuggestedChannelType = suggestedChannelType;
        }
    }
}
