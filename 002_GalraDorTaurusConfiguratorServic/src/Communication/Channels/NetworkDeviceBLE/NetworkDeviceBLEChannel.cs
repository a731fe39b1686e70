/*
 * Talks directly to a network device over Bluetooth LE through the BluetoothLE_ST adapter and
 * frames packets with the RTU helpers. It derives from DirectChannel, so unlike the dongle
 * channels it takes no endpoint settings. Apart from the channel type, the starting message and
 * the framing calls, everything is inherited.
 */
using GalraDor.TaurusConfigurator.Services.Communication.Adapters;
using GalraDor.TaurusConfigurator.Services.Communication.Adapters.BluetoothLE_ST;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using System.Text;
using System.Diagnostics;


namespace GalraDor.TaurusConfigurator.Services.Communication.Channels.NetworkDeviceBLE
{
    public class NetworkDeviceBLEChannel : DirectChannel
    {
        // *** private properties ***

        private BluetoothLEAdapter Adapter => (BluetoothLEAdapter)_adapter;

        // *** public properties ***

        public override ChannelType ChannelType => ChannelType.NetworkDeviceBLE;

        /// <summary>
        /// Translated through the gettext catalog, which uses this literal as its lookup key, so
        /// changing the wording detaches existing translations.
        /// </summary>
        public override string StartingMessage => GettextHelper.Catalog.GetString("Connecting to network device via Bluetooth LE...\n" +
                                                                                  "This operation can take up to 1 minute, do not close this window.");


        // *** public methods ***

        public NetworkDeviceBLEChannel(BluetoothLEAdapter adapter) : base(adapter)
        {
        }

        // *** internal methods ***

        internal static ChannelInfo GetChannelInfo(AdapterInfo adapterInfo)
        {
            Debug.Assert(adapterInfo != null);

            // The NetworkDeviceBLE tag matches what NetworkDeviceBLEService's GetChannel overloads
            // assert.
            return new ChannelInfo(adapterInfo) { ChannelType = ChannelType.NetworkDeviceBLE };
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
