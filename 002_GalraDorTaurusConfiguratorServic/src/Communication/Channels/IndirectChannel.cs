/*
 * Sends commands either to the dongle itself or, once a remote endpoint is connected, wrapped in a
 * forward command for the dongle to pass on. IsConnected is the shared switch. Connect sets it
 * after a Dongle_Connected answer, and Disconnect or a Dongle_Disconnected payload clears it.
 * TrySendAndReceive reads the flag on every call, so the same command goes direct before Connect
 * and forwarded after. Connect sends the endpoint settings given at construction, and
 * ChangeConnectionData asserts the channel is disconnected before it overwrites them.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Services.Communication.Adapters;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using GetText;
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace GalraDor.TaurusConfigurator.Services.Communication.Channels
{
    public abstract class IndirectChannel : Channel
    {
        #region Consts
        /// <summary>
        /// The short timeout is the default for TrySendAndReceive and is used by Disconnect;
        /// Connect passes the long one.
        /// </summary>
        protected const int CANCEL_TIMEOUT_SHORT_MS = 10000;
        protected const int CANCEL_TIMEOUT_LONG_MS = 60000;
        protected const int MAX_RETRIES = 10;
        protected const int RETRY_DELAY = 250; // ms
        protected const int COMMUNICATION_DELAY = 100; // ms, to avoid usb collisions
        #endregion
        #region Variables
        /// <summary>
        /// Held for the channel's lifetime: Connect serializes its RawBytes, and
        /// ChangeConnectionData overwrites its fields.
        /// </summary>
        protected TargetEndpointSettings _endpointSettings;
        #endregion
        #region Public properties
        /// <summary>
        /// Selects the routing in TrySendAndReceive. Only Connect sets it; Disconnect and a
        /// Dongle_Disconnected payload clear it.
        /// </summary>
        public bool IsConnected { get; protected set; }
        #endregion
        #region Constructors
        public IndirectChannel(Adapter adapter,TargetEndpointSettings endpointSettings) : base(adapter)
        {
            Debug.Assert(endpointSettings != null);

            _endpointSettings = endpointSettings;
            IsConnected = false;
            _dbgUtils = new DebugUtilities("IndirectChannel", adapter.GetType().Name);
            _dbgUtils.PrintInfo("sys: " + _endpointSettings.SystemCode.ToString() + " addr: " + _endpointSettings.Address.ToString() + " chA: " + _endpointSettings.ChannelA.ToString() + " chB: " + _endpointSettings.ChannelB.ToString() + " uuid: " + Data.DataTypes.UniqueIDHelper.ToString(_endpointSettings.UniqueID));
        }
        #endregion
        #region Public methods
        /// <summary>
        /// Overwrites the endpoint fields in place and leaves UniqueID as it was. The changes take
        /// effect at the next Connect, and the not-connected check is only a debug assertion.
        /// </summary>
        public void ChangeConnectionData(byte systemCode, byte address, RadioChannel channelA, RadioChannel channelB)
        {
            Debug.Assert(_endpointSettings != null);
            Debug.Assert(!IsConnected);
            _endpointSettings.SystemCode = systemCode;
            _endpointSettings.Address = address;
            _endpointSettings.ChannelA = channelA;
            _endpointSettings.ChannelB = channelB;
            _dbgUtils.PrintInfo("New connection data sys: " + _endpointSettings.SystemCode.ToString() + " addr: " + _endpointSettings.Address.ToString() + " chA: " + _endpointSettings.ChannelA.ToString() + " chB: " + _endpointSettings.ChannelB.ToString() + " uuid: " + Data.DataTypes.UniqueIDHelper.ToString(_endpointSettings.UniqueID));
        }

        public TargetEndpointSettings GetEndpointSettings()
        {
            return _endpointSettings;
        }

        /// <summary>
        /// Requires an open adapter. On a disconnected channel, the connect request built from the
        /// endpoint's raw bytes takes the direct path with the 60 s timeout.
        /// </summary>
        public void Connect()
        {
            _dbgUtils.PrintInfo("Connect...");
            if (!_adapter.IsOpen)
            {
                _dbgUtils.PrintError("device not open");
                throw new ChannelException(GettextHelper.Catalog.GetString("Adapter closed"), ChannelExceptionType.Generic);
            }


            byte[] cmdData = CommandDataHelper.CreateDongleTaurusFieldCommand_Connect(_endpointSettings.RawBytes);
            _dbgUtils.PrintPacket("cmd:", cmdData);

            AnswerCode answerCode;
            byte[] answerData;
            answerCode = TrySendAndReceive(CommandCode.Dongle_TaurusFieldCommands, cmdData, out answerData, CANCEL_TIMEOUT_LONG_MS);

            // Any answer other than Dongle_Connected is a failure. The message names the
            // coordinator when the endpoint address is 1 and an expander for any other address, so
            // address 3 gives the expander text. IsConnected stays unchanged.
            if (answerCode != AnswerCode.Dongle_Connected)
            {
                _dbgUtils.PrintError("answerCode != AnswerCode.Dongle_Connected");

                string errorMsg;
                if (_endpointSettings.Address == 1)
                    errorMsg = GettextHelper.Catalog.GetString("Unable to establish connection with coordinator");
                else
                    errorMsg = GettextHelper.Catalog.GetString("Unable to establish connection with expander");
                throw new ChannelException(errorMsg, ChannelExceptionType.TargetEndpointConnectionError);
            }
            // Set only after success, so later TrySendAndReceive calls are forwarded.
            IsConnected = true;
            _dbgUtils.PrintInfo("...connect OK");
        }

        public void Disconnect()
        {
            if (!_adapter.IsOpen)
            {
                _dbgUtils.PrintError("Disconnect but adapter not open");

                throw new ChannelException(GettextHelper.Catalog.GetString("Adapter closed"), ChannelExceptionType.Generic);
            }
            // Cleared before sending, so the disconnect command itself goes directly to the dongle
            // instead of being wrapped in a forward command. The flag stays cleared even if the
            // send then throws.
            IsConnected = false;
            byte[] disconnectCmd = CommandDataHelper.CreateDongleTaurusFieldCommand_Disconnect();

            _dbgUtils.PrintPacket("Disconnect cmd:", disconnectCmd);
            AnswerCode answerCode;
            byte[] answerData;
            // The reply code is not examined; only an exception from the exchange signals failure.
            answerCode = TrySendAndReceive(CommandCode.Dongle_TaurusFieldCommands, disconnectCmd, out answerData, CANCEL_TIMEOUT_SHORT_MS);
        }

        /// <summary>
        /// Checks the adapter first, then picks the forwarded or direct path from IsConnected at
        /// call time.
        /// </summary>
        public override AnswerCode TrySendAndReceive(CommandCode commandCode, byte[] commandData, out byte[] answerData, int timeout = CANCEL_TIMEOUT_SHORT_MS)
        {
            if (!_adapter.IsOpen)
            {
                _dbgUtils.PrintError("_TrySendAndReceive with closed adapter");
                throw new ChannelException(GettextHelper.Catalog.GetString("Adapter closed"), ChannelExceptionType.Generic);
            }

            if (IsConnected)
                return _TrySendAndReceive_Indirect(commandCode, commandData, out answerData, timeout);
            else
                return _TrySendAndReceive_Direct(commandCode, commandData, out answerData, timeout);
        }
        #endregion
        #region Private methods
        /// <summary>
        /// Makes one attempt with no retries. A reply not starting with 0x3C, or one that parses to
        /// InvalidAnswerCode, raises a TargetDeviceCommunicationError. The method is virtual, so
        /// derived channels can replace the exchange.
        /// </summary>
        protected virtual AnswerCode _TrySendAndReceive_Direct(CommandCode commandCode, byte[] commandData, out byte[] answerData, int timeout)
        {
            AnswerCode answerCode = AnswerCode.InvalidAnswerCode;
            answerData = null;

            byte[] buffer;
            SerializeRequest(commandCode, commandData, out buffer);
            _dbgUtils.PrintPacket("_TrySendAndReceive_Direct", buffer);
            byte[] answerBytes = _adapter.WriteAndRead(buffer);

            if (answerBytes[0] != 0x3C)
            {
                /* ignoring message - do nothing */
            }
            else
            {
                UnserializeAnswer(answerBytes, out answerCode, out answerData);
            }

            if (answerCode == AnswerCode.InvalidAnswerCode)
            {
                _dbgUtils.PrintError("_TrySendAndReceive_Direct answerCode == AnswerCode.InvalidAnswerCode");
                throw new ChannelException(GettextHelper.Catalog.GetString("Unable to communicate with target device"), ChannelExceptionType.TargetDeviceCommunicationError);
            }
            return answerCode;
        }

        private AnswerCode _TrySendAndReceive_Indirect(CommandCode commandCode, byte[] commandData, out byte[] answerData, int timeout)
        {
            byte[] fwdCommandData = CommandDataHelper.CreateDongleTaurusFieldCommand_ForwardCommand(commandCode, commandData);
            _dbgUtils.PrintPacket("_TrySendAndReceive_Indirect (" + commandCode.ToString() + ")", fwdCommandData);
            AnswerCode answerCode;
            byte[] rawAnswer;

            answerCode = _TrySendAndReceive_Direct(CommandCode.Dongle_TaurusFieldCommands, fwdCommandData, out rawAnswer, timeout);

            AnswerCode payloadAnswerCode;
            // A Dongle_ForwardAnswer carries the remote reply: its first byte is the remote answer
            // code and the rest is data. For example, raw {5, 0xAA, 0xBB} yields code 5 and data
            // {0xAA, 0xBB}. The raw answer must hold at least one byte here.
            if (answerCode == AnswerCode.Dongle_ForwardAnswer)
            {
                answerData = new byte[rawAnswer.Length - 1];
                Array.Copy(rawAnswer, 1, answerData, 0, answerData.Length);
                payloadAnswerCode = (AnswerCode)rawAnswer[0];
                _dbgUtils.PrintInfo("Dongle_ForwardAnswer answerCode=" + payloadAnswerCode.ToString());
            }
            else
            {
                // Any other dongle code is passed back as the result with no data.
                answerData = null;
                payloadAnswerCode = answerCode;
                _dbgUtils.PrintInfo("answerCode=" + payloadAnswerCode.ToString());
            }
            // A disconnected code from either branch clears the connection flag and throws, so the
            // next call goes direct.
            if(payloadAnswerCode == AnswerCode.Dongle_Disconnected)
            {
                    IsConnected = false;
                    _dbgUtils.PrintError("..disconnected!");
                    throw new InvalidAnswerException(payloadAnswerCode, answerData);
            }
            // The pause follows every forwarded exchange that returns normally, after the reply is
            // already in hand.
            Task.Delay(COMMUNICATION_DELAY).Wait();
            return payloadAnswerCode;
        }
        #endregion
    }
}
