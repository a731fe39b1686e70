/*
 * Decides whether a channel type can reach a given network device and, when it can't, proposes
 * another channel type through an out parameter.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using System;


namespace GalraDor.TaurusConfigurator.Services.Communication.Channels
{
    public static class CommunicationChannelHelper
    {
        #region Public methods
        /// <summary>
        /// Non-network devices are rejected with ArgumentException. DongleBLE and DongleUSB fail
        /// for Mark2 devices and suggest DongleUSB_Aux. NetworkDeviceBLE works only for Mark2 and
        /// otherwise suggests DongleBLE. NetworkDeviceUSB and any unlisted type report available
        /// with a null suggestion.
        /// </summary>
        public static bool IsAvailableForDevice(this ChannelType channelType, DeviceIdentifier deviceIdentifier,  out ChannelType? suggestedChannelType)
        {
            bool available = true;
            suggestedChannelType = null;
            if(!DeviceIdentifierHelper.IsNetworkDevice(deviceIdentifier))
                throw new ArgumentException("deviceIdentifier");
            switch (channelType)
            {
                case ChannelType.NetworkDeviceUSB:
                    break;
                case ChannelType.DongleBLE:
                case ChannelType.DongleUSB:
                    if (DeviceIdentifierHelper.IsNetworkDevice_Mark2(deviceIdentifier))
                    {
                        available = false;
                        suggestedChannelType = ChannelType.DongleUSB_Aux;
                    }
                    break;
                case ChannelType.NetworkDeviceBLE:
                    if(!DeviceIdentifierHelper.IsNetworkDevice_Mark2(deviceIdentifier))
                    {
                        available = false;
                        suggestedChannelType = ChannelType.DongleBLE;
                    }
                    break;
            }
            return available;
        }
        #endregion
    }
}
