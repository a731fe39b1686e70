/*
 * Indirect channel reached through a USB dongle. Its ChannelInfo is tagged DongleUSB, and requests
 * and answers use the RTU packet helpers, the binary framing that FTDIAdapter in dongle mode tags
 * with packet ids and reads by length.
 */
using GalraDor.TaurusConfigurator.Services.Communication.Adapters;
using GalraDor.TaurusConfigurator.Services.Communication.Adapters.FTDIChip;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Services.Communication.Channels.DongleUSB
{
    public class DongleUSBChannel : IndirectChannel
    {
        public DongleUSBChannel(FTDIAdapter adapter, TargetEndpointSettings endpointSettings) :
            base(adapter, endpointSettings)
        { }


        /// <summary>
        /// Adds the DongleUSB tag that DongleUSBService.GetChannel asserts before it builds a
        /// channel.
        /// </summary>
        internal static ChannelInfo GetChannelInfo(AdapterInfo adapterInfo)
        {
            Debug.Assert(adapterInfo != null);

            return new ChannelInfo(adapterInfo)
            {
                ChannelType = ChannelType.DongleUSB
            };
        }


        protected override void SerializeRequest(CommandCode commandCode, byte[] data, out byte[] packetBuffer)
        {
            // FTDIAdapter.Write later overwrites byte 0 of this buffer with a start byte that
            // carries the packet id.
            PacketUtils.SerializeRequest_RTU(commandCode, data, out packetBuffer);
        }

        protected override void UnserializeAnswer(byte[] packetBuffer, out AnswerCode answerCode, out byte[] data)
        {
            PacketUtils.UnserializeAnswer_RTU(packetBuffer, out answerCode, out data);
        }
    }
}
