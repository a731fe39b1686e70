/*
 * An abstract channel that sends each serialized request straight through the adapter and retries
 * until a parseable reply arrives. When the retries run out, it throws a ChannelException.
 * Serialization helpers come from the Channel base, and derived channels pass in the adapter.
 */
using GalraDor.TaurusConfigurator.Services.Communication.Adapters;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using GetText;
using System;
using System.Threading.Tasks;

namespace GalraDor.TaurusConfigurator.Services.Communication.Channels
{
    public abstract class DirectChannel : Channel
    {
        #region Consts
        /// <summary>
        /// Allows up to 10 attempts. Each timeout waits 250 ms before moving on, so timeouts alone
        /// add 2.5 s of pauses before the channel gives up.
        /// </summary>
        private const int MAX_RETRIES = 10;
        private const int RETRY_DELAY = 250; // ms
        #endregion
        #region Constructors
        public DirectChannel(Adapter adapter) : base(adapter)
        {
            _dbgUtils = new DebugUtilities("DirectChannel", null);
        }
        #endregion
        #region Overrided method

        public override AnswerCode TrySendAndReceive(CommandCode commandCode, byte[] commandData, out byte[] answerData, int timeout = int.MaxValue)
        {
            AnswerCode answerCode = AnswerCode.InvalidAnswerCode;
            answerData = null;

            if (!_adapter.IsOpen)
            {
                _dbgUtils.PrintError("_TrySendAndReceive with closed adapter");
                throw new ChannelException(GettextHelper.Catalog.GetString("Adapter closed"), ChannelExceptionType.Generic);
            }

            int attempts = 0;
            while (attempts < MAX_RETRIES)
            {
                try
                {
                    byte[] buffer;

                    SerializeRequest(commandCode, commandData, out buffer);
                    _dbgUtils.PrintPacket("_TrySendAndReceive", buffer);

                    byte[] answerBytes = _adapter.WriteAndRead(buffer);
                    // A reply whose first byte is not 0x3C is discarded and counts as a failed
                    // attempt. Only a reply starting with 0x3C is parsed, and parsing it ends the
                    // loop.
                    if (answerBytes[0] != 0x3C)
                    {
                        /* ignoring message - do nothing */
                    }
                    else
                    {
                        UnserializeAnswer(answerBytes, out answerCode, out answerData);
                        break;
                    }
                }
                catch (TimeoutException)
                {
                    // Only TimeoutException is retried; any other exception from the adapter or
                    // the serializers escapes at once.
                    Task.Delay(RETRY_DELAY).Wait();
                }
                // Only failed attempts reach this point, because a successful parse breaks out
                // first. The adapter is flushed before the next try.
                _adapter.Flush();
                attempts++;
            }

            // Still InvalidAnswerCode after the loop means every attempt failed or the parsed
            // reply carried that code, and both cases become a TargetDeviceCommunicationError.
            if (answerCode == AnswerCode.InvalidAnswerCode)
            {
                _dbgUtils.PrintError("_TrySendAndReceive answerCode == AnswerCode.InvalidAnswerCode");
                throw new ChannelException(GettextHelper.Catalog.GetString("Unable to communicate with target device"), ChannelExceptionType.TargetDeviceCommunicationError);
            }

            return answerCode;
        }
        #endregion

    }
}
