/*
 * Talks directly to a network device over USB through an FTDI adapter. Unlike the dongle channels
 * and the Bluetooth LE network device channel, it frames packets with the ASCII helpers instead of
 * RTU. Like the Bluetooth LE network device channel, it derives from DirectChannel and takes no
 * endpoint settings.
 */
using GalraDor.TaurusConfigurator.Services.Communication.Adapters;
using GalraDor.TaurusConfigurator.Services.Communication.Adapters.FTDIChip;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Services.Communication.Channels.NetworkDeviceUSB
{
    public class NetworkDeviceUSBChannel : DirectChannel
    {
        // *** private properties ***

        private FTDIAdapter Adapter => (FTDIAdapter)_adapter;

        // *** public propeties ***

        public override ChannelType ChannelType => ChannelType.NetworkDeviceUSB;

        // *** public methods ***

        public NetworkDeviceUSBChannel(FTDIAdapter adapter) : base(adapter)
        {
        }

        // *** internal methods ***

        internal static ChannelInfo GetChannelInfo(AdapterInfo adapterInfo)
        {
            Debug.Assert(adapterInfo != null);

            // The NetworkDeviceUSB tag is what NetworkDeviceUSBService's GetChannel overloads
            // assert.
            return new ChannelInfo(adapterInfo) { ChannelType = ChannelType.NetworkDeviceUSB };
        }

        // *** protected methods ***
        protected override void SerializeRequest(CommandCode commandCode, byte[] data, out byte[] packetBuffer)
        {
            // Requests and answers must use the same framing, and both go through the ASCII
            // helpers.
            PacketUtils.SerializeRequest_ASCII(commandCode, data, out packetBuffer);
        }

        protected override void UnserializeAnswer(byte[] packetBuffer, out AnswerCode answerCode, out byte[] data)
        {
            PacketUtils.UnserializeAnswer_ASCII(packetBuffer, out answerCode, out data);
        }
    }
}
