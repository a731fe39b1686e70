/*
 * Direct channel to a USB network device. It builds its ChannelInfo from discovered adapter data
 * and frames requests and answers with the ASCII packet helpers, leaving transport to the FTDI
 * adapter held by the base class.
 */
using GalraDor.TaurusConfigurator.Services.Communication.Adapters;
using GalraDor.TaurusConfigurator.Services.Communication.Adapters.FTDIChip;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Services.Communication.Channels.NetworkDeviceUSB
{
    public class NetworkDeviceUSBChannel : DirectChannel
    {
        FTDIAdapter Adapter { get { return (FTDIAdapter)_adapter; } }


        public NetworkDeviceUSBChannel(FTDIAdapter adapter) :
            base(adapter)
        { }


        /// <summary>
        /// Copies the adapter data and adds the NetworkDeviceUSB tag that
        /// NetworkDeviceUSBService.GetChannel asserts before building a channel.
        /// </summary>
        internal static ChannelInfo GetChannelInfo(AdapterInfo adapterInfo)
        {
            Debug.Assert(adapterInfo != null);

            return new ChannelInfo(adapterInfo)
            {
                ChannelType = ChannelType.NetworkDeviceUSB
            };
        }


        /// <summary>
        /// ASCII framing pairs with the newline-ended answers that FTDIAdapter reads when it is not
        /// in dongle mode.
        /// </summary>
        protected override void SerializeRequest(CommandCode commandCode, byte[] data, out byte[] packetBuffer)
        {
            PacketUtils.SerializeRequest_ASCII(commandCode, data, out packetBuffer);
        }

        protected override void UnserializeAnswer(byte[] packetBuffer, out AnswerCode answerCode, out byte[] data)
        {
            PacketUtils.UnserializeAnswer_ASCII(packetBuffer, out answerCode, out data);
        }
    }

}
