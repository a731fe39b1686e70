/*
 * Talks to a target device through a USB dongle on an FTDI adapter, using the same RTU packet
 * framing as the Bluetooth LE dongle channel. Sending, retries and session handling come from
 * IndirectChannel. This class supplies only the channel type, the ChannelInfo tag and the two
 * framing calls.
 */
using GalraDor.TaurusConfigurator.Services.Communication.Adapters;
using GalraDor.TaurusConfigurator.Services.Communication.Adapters.FTDIChip;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Services.Communication.Channels.DongleUSB
{
    public class DongleUSBChannel : IndirectChannel
    {
        // *** private properties ***

        private FTDIAdapter Adapter => (FTDIAdapter)_adapter;

        // *** public propeties ***

        public override ChannelType ChannelType => ChannelType.DongleUSB;

        // *** public methods ***

        public DongleUSBChannel(FTDIAdapter adapter, TargetEndpointSettings endpointSettings) : base(adapter, endpointSettings)
        {
        }

        // *** internal methods ***

        internal static ChannelInfo GetChannelInfo(AdapterInfo adapterInfo)
        {
            Debug.Assert(adapterInfo != null);

            // The DongleUSB tag is the type DongleUSBService's GetChannel overloads assert on.
            return new ChannelInfo(adapterInfo) { ChannelType = ChannelType.DongleUSB };
        }

        // *** protected methods ***
        protected override void SerializeRequest(CommandCode commandCode, byte[] data, out byte[] packetBuffer)
        {
            // Requests and answers must use the same framing, and both go through the RTU helpers.
            PacketUtils.SerializeRequest_RTU(commandCode, data, out packetBuffer);
        }

        protected override void UnserializeAnswer(byte[] packetBuffer, out AnswerCode answerCode, out byte[] data)
        {
            PacketUtils.UnserializeAnswer_RTU(packetBuffer, out answerCode, out data);
        }

    }
}
