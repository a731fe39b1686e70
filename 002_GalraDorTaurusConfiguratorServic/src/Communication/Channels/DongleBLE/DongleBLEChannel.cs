/*
 * Talks to a target device through a Bluetooth LE dongle and frames requests and answers with the
 * RTU helpers in PacketUtils. _TrySendAndReceive_Direct writes one packet and reads one answer
 * within a per-attempt timeout. It accepts the answer only when its first byte is 60. Any other
 * outcome is logged and followed by a 250 ms pause and a call to _TryReconnect. _TryReconnect
 * cycles the adapter and, if the channel reported being connected beforehand, runs the inherited
 * Disconnect, Connect and ReopenLastSession again. Both loops give up after 10 attempts and throw
 * ChannelException.
 */
using GalraDor.TaurusConfigurator.Services.Communication.Adapters;
using GalraDor.TaurusConfigurator.Services.Communication.Adapters.BluetoothLE_TI;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using System;
using System.Text;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Runtime.Remoting;
using System.Threading;

namespace GalraDor.TaurusConfigurator.Services.Communication.Channels.DongleBLE
{
    public class DongleBLEChannel : IndirectChannel
    {
        // *** private properties ***

        private BluetoothLEAdapter Adapter => (BluetoothLEAdapter)_adapter;

        // *** public properties ***

        public override ChannelType ChannelType => ChannelType.DongleBLE;

        /// <summary>
        /// The text is looked up through the gettext catalog, which uses this literal as its lookup
        /// key, so any edit to the wording detaches existing translations.
        /// </summary>
        public override string StartingMessage => GettextHelper.Catalog.GetString("Connecting to system device via Bluetooth LE...\n" +
                                                                                  "This operation can take up to 1 minute, do not close this window.");

        // *** public methods ***

        public DongleBLEChannel(BluetoothLEAdapter adapter, TargetEndpointSettings endpointSettings) : base(adapter, endpointSettings)
        {
        }

        // *** internal methods ***

        internal static ChannelInfo GetChannelInfo(AdapterInfo adapterInfo)
        {
            Debug.Assert(adapterInfo != null);

            // Tags the info with ChannelType.DongleBLE, which is the type DongleBLEService's
            // GetChannel overloads assert on when they turn the info back into a channel.
            return new ChannelInfo(adapterInfo) { ChannelType = ChannelType.DongleBLE };
        }

        // *** protected methods ***

        protected override void SerializeRequest(CommandCode commandCode, byte[] data, out byte[] packetBuffer)
        {
            PacketUtils.SerializeRequest_RTU(commandCode, data, out packetBuffer);
        }

        protected override void UnserializeAnswer(byte[] packetBuffer, out AnswerCode answerCode, out byte[] data)
        {
            PacketUtils.UnserializeAnswer_RTU(packetBuffer, out answerCode, out data);
        }

        /// <summary>
        /// Recovers the link by cycling the adapter up to 10 times. IsConnected is read once,
        /// before the first Close, so the choice to rebuild the session reflects the state from
        /// before the reset. Only ChannelException is caught, and any other exception leaves at
        /// once.
        /// </summary>
        private void _TryReconnect()
        {
            bool isDongleConnected = IsConnected;

            for (int retry = 0; retry < 10; retry++)
            {
                try
                {
                    // Close, a 250 ms pause, then Open. A ChannelException anywhere here or in the
                    // session steps below counts as one failed attempt.
                    Adapter.Close();
                    Task.Delay(250).Wait();
                    Adapter.Open();

                    // if the transceiver was connected to dongle, it may be lose it
                    // we don't know if the dongle was actually reset, so to be sure we try to reconnect
                    if (isDongleConnected)
                    {
                        Disconnect();
                        Connect();
                        ReopenLastSession();
                    }

                    // The return runs the finally block first, so even a first attempt that
                    // succeeds spends 500 ms in delays: 250 ms before Open and 250 ms after.
                    return;
                }
                catch (ChannelException e)
                {
                    _dbgUtils.PrintError("_TrySendAndReceive_Direct ChannelException: " + e.Message);
                }
                finally
                {
                    Task.Delay(250).Wait();
                }
            }
            // Reached only after 10 failed attempts, which with two 250 ms delays each adds up to
            // at least 5 seconds of waiting.
            throw new ChannelException("Connection error", ChannelExceptionType.Generic);
        }

        /// <summary>
        /// timeout is in milliseconds and applies to each attempt, not to the whole call. With the
        /// default 10000 and 10 attempts that all time out, the call can wait 100 seconds on I/O
        /// alone, plus the delays and reconnects between attempts.
        /// </summary>
        protected override AnswerCode _TrySendAndReceive_Direct(CommandCode commandCode, byte[] commandData, out byte[] answerData, int timeout = 10000)
        {
            AnswerCode answerCode = AnswerCode.InvalidAnswerCode;
            answerData = null;

            // retry sending
            for (int retry = 0; retry < 10; retry++)
            {
                try
                {
                    // A fresh source for each attempt gives Write and Read one shared budget: time
                    // spent writing is taken from the time left for reading.
                    CancellationTokenSource _cancelTokenSource = new CancellationTokenSource(timeout);

                    SerializeRequest(commandCode, commandData, out var packetBuffer);

                    _dbgUtils.PrintPacket("_TrySendAndReceive_Direct", packetBuffer);

                    Adapter.Write(packetBuffer, _cancelTokenSource.Token);
                    var answerBuffer = Adapter.Read(_cancelTokenSource.Token);
                    // An answer whose first byte is not 60 is dropped without an exception, and
                    // the attempt is retried as if it had failed.
                    if (answerBuffer[0] == 60)
                    {
                        UnserializeAnswer(answerBuffer, out answerCode, out answerData);
                        break;
                    }
                }
                catch (BluetoothLEException e)
                {
                    _dbgUtils.PrintError("_TrySendAndReceive_Direct BluetoothLEException: " + e.Message);
                }
                catch (OperationCanceledException)
                {
                    _dbgUtils.PrintError("_TrySendAndReceive_Direct OperationCanceledException");
                }

                _dbgUtils.PrintInfo("_TrySendAndReceive_Direct Retry = #" + (retry + 1).ToString());

                Task.Delay(250).Wait();
                // Runs after every failed attempt, including the tenth. It sits outside the try,
                // so a ChannelException from it ends the loop and goes to the caller instead of
                // reaching the check below.
                _TryReconnect();
            }

            // answerCode keeps its initial value both when no attempt was accepted and when
            // UnserializeAnswer itself yields InvalidAnswerCode, and both cases raise
            // TargetDeviceCommunicationError.
            if (answerCode == AnswerCode.InvalidAnswerCode)
            {
                _dbgUtils.PrintError("_TrySendAndReceive_Direct answerCode == AnswerCode.InvalidAnswerCode");
                throw new ChannelException("Unable to communicate with target device", ChannelExceptionType.TargetDeviceCommunicationError);
            }

            _dbgUtils.PrintInfo("answerCode = " + answerCode.ToString());

            return answerCode;
        }
    }
}
