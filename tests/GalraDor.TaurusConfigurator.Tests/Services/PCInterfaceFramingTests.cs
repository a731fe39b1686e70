/*
 * Checks PacketUtils' framing of requests and answers in both encodings, together with the helpers
 * that build and parse the payload. An ASCII frame is a start character, hex pairs and CR LF. A
 * binary frame is a start byte, a length byte, the code and data bytes, and a checksum byte. In
 * every frame shown, the checksum is the XOR of the start and all raw values before it, and the
 * refusal test uses inputs that each break one of these rules.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Localization;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.UpdateChildDevice;
using Xunit;

namespace GalraDor.TaurusConfigurator.Tests.Services
{
    public class PCInterfaceFramingTests
    {
        [Fact]
        public void UsbDirect_ReadTableRow_IsFramedInAscii_AndEventPointersAnswerIsRead()
        {
            // As NetworkDeviceUSBChannel sends ReadTableRow: system table, row 0.
            byte[] data = CommandDataHelper.CreateReadTableRow(TableID.SystemTable, 0);
            PacketUtils.SerializeRequest_ASCII(CommandCode.ReadTableRow, data, out byte[] packet);

            // Checksum: 0x3E ^ 0x0A ^ 0x02 ^ 0x00 ^ 0x00 = 0x36, over the raw values.
            Assert.Equal(">0A02000036\r\n", Encoding.ASCII.GetString(packet));

            // An answer to ReadEventPointers; hex digits may be lower case.
            byte[] answer = Encoding.ASCII.GetBytes("<00" + "0100" + "0500" + "ab00" + "0001" + "92" + "\r\n");
            // Answers start with '<'. After the code 00, the values are little-endian 16-bit
            // words: 0100 is 1, 0500 is 5, ab00 is 0xAB and 0001 is 256, as the checks below read
            // them. The checksum 92 is 0x3C ^ 0x01 ^ 0x05 ^ 0xAB ^ 0x01, since the zero bytes
            // change nothing.
            PacketUtils.UnserializeAnswer_ASCII(answer, out AnswerCode code, out byte[] answerData);
            var pointers = AnswerDataHelper.GetEventPointersData(answerData);

            Assert.Equal(AnswerCode.Success, code);
            Assert.Equal(1, pointers.FirstEventIndex);
            Assert.Equal(5, pointers.LastPowerOnEventIndex);
            Assert.Equal(0xAB, pointers.LastEventIndex);
            Assert.Equal(256, pointers.EventLogCapacity);
        }

        [Fact]
        public void Dongle_ForwardedCommand_IsFramedInBinary_AndForwardedProcedureStateIsRead()
        {
            // The English culture fixes the text of the InternalMessage checked below.
            GettextHelper.SetCulture(new CultureInfo("en"));

            // As IndirectChannel forwards ReadIdentificationData once the dongle is connected.
            byte[] forward = CommandDataHelper.CreateDongleTaurusFieldCommand_ForwardCommand(CommandCode.ReadIdentificationData);
            // The length byte 0x04 counts the four code and data bytes that follow it, and the
            // last byte 0x26 is the XOR of the six bytes before it.
            PacketUtils.SerializeRequest_RTU(CommandCode.Dongle_TaurusFieldCommands, forward, out byte[] packet);
            Assert.Equal(new byte[] { 0x3E, 0x04, 0x13, 0x03, 0x01, 0x0D, 0x26 }, packet);

            // The dongle's forward answer carries the device's GetProcedureState answer: an
            // update of a child device that failed because the expander did not reply.
            byte[] answer = { 0x3C, 0x0E, 0x0C, 0x00, 0x01, 0x00, 0x82, 0x06, 0, 0, 0, 0, 0, 0, 0, 0, 0xBB };
            // The outer code is the dongle's forward answer. The data's first byte is the device's
            // own answer code and the rest is its GetProcedureState data, hence Skip(1) before
            // parsing.
            PacketUtils.UnserializeAnswer_RTU(answer, out AnswerCode code, out byte[] raw);
            Assert.Equal(AnswerCode.Dongle_ForwardAnswer, code);
            Assert.Equal(AnswerCode.Success, (AnswerCode)raw[0]);

            // The cast needs GetProcedureStateData to return the state type for child device
            // updates, which it picks from the data.
            var state = (ProcedureStateData_UpdateChildDevice)AnswerDataHelper.GetProcedureStateData(raw.Skip(1).ToArray());
            Assert.Equal(ProcedureID.UpdateChildDevice, state.LastID);
            Assert.Equal(ProcedureState.Inactive, state.State);
            Assert.Equal(ProcedureResult_UpdateChildDevice.Failed_ExpanderNoReply, state.Result);
            Assert.False(state.Result.IsSuccess());
            Assert.Equal("Update failed: no reply from expander", state.InternalMessage);
        }

        [Fact]
        public void Answers_WithWrongStart_End_Length_OrChecksum_AreRefused()
        {
            GettextHelper.SetCulture(new CultureInfo("en"));

            // Starts with '>' instead of '<'.
            Assert.Throws<ArgumentException>(() => PacketUtils.UnserializeAnswer_ASCII(Encoding.ASCII.GetBytes(">003C\r\n"), out _, out _));
            // Ends with CR CR instead of CR LF.
            Assert.Throws<ArgumentException>(() => PacketUtils.UnserializeAnswer_ASCII(Encoding.ASCII.GetBytes("<003C\r\r"), out _, out _));
            // The checksum 0x3E fits the XOR rule, but the length byte 0x02 is followed by only
            // one byte.
            Assert.Throws<ArgumentException>(() => PacketUtils.UnserializeAnswer_RTU(new byte[] { 0x3C, 0x02, 0x00, 0x3E }, out _, out _));
            // 0x3C ^ 0x00 ^ 0x05 is 0x39, not 0x38, so the checksum fails.
            Assert.Throws<ArgumentException>(() => PacketUtils.UnserializeAnswer_ASCII(Encoding.ASCII.GetBytes("<000538\r\n"), out _, out _));
            // The length fits the two bytes that follow, but the XOR of the first four bytes is
            // 0x3B, not 0x3A.
            Assert.Throws<ArgumentException>(() => PacketUtils.UnserializeAnswer_RTU(new byte[] { 0x3C, 0x02, 0x00, 0x05, 0x3A }, out _, out _));

            // An answer with no data gives null data.
            PacketUtils.UnserializeAnswer_RTU(new byte[] { 0x3C, 0x01, 0x0D, 0x30 }, out AnswerCode code, out byte[] data);
            Assert.Equal(AnswerCode.NotAuthorized, code);
            Assert.Null(data);
        }
    }
}
