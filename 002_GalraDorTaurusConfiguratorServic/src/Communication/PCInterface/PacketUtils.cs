/*
 * Converts command requests into byte frames and parses answer frames back into an answer code and
 * a payload. It does this in two forms: an ASCII form, where each byte after the start marker is
 * sent as two hex characters and the frame ends in CR LF, and a binary form with a length byte and
 * no terminator. Both forms start with a one-byte marker, which differs for requests and answers,
 * and both carry a one-byte XOR checksum. The unserializers work out the payload length from the
 * buffer length, so the caller must pass exactly one whole frame; any malformed field throws
 * ArgumentException.
 */
using System;
using System.Diagnostics;

using GetText;

namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface
{
    /// <summary>
    /// Packet serialization and unserialization.
    /// </summary>
    public static class PacketUtils
    {
        /// <summary>
        /// Requests start with '&gt;' and answers with '&lt;'; the unserializers reject any frame
        /// whose first byte is not the answer marker.
        /// </summary>
        public const byte SOF_REQUEST = (byte)'>'; /* Start of frame for request packets */
        public const byte SOF_ANSWER = (byte)'<';  /* Start of frame for answer packets */
        /// <summary>
        /// These two bytes are written raw, not hex-encoded, always CR then LF, and the checksum
        /// does not cover them.
        /// </summary>
        public const byte END_CR = 13 /* CR */;    /* End of ASCII packets (first byte) */
        public const byte END_LF = 10 /* LF */;    /* End of ASCII packets (second byte) */

        #region Private methods

        /// <summary>
        /// Maps a nibble from 0 to 15 to its uppercase hex character, e.g. 0x0B gives 'B';
        /// EncodeDataByte only passes values of 15 or less, so the throw is not reached from there.
        /// </summary>
        private static byte EncodePartialDataByte(byte dataByte)
        {
            byte outByte;

            if (dataByte <= 9)
            {
                outByte = (byte)('0' + dataByte);
            }
            else if (dataByte >= 0x0A && dataByte <= 0x0F)
            {
                outByte = (byte)('A' + dataByte - 0x0A);
            }
            else 
            {
                throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid data: 0x{0:x}", dataByte));
            }

            return outByte;
        }

        /// <summary>
        /// Writes one byte as two characters, high nibble first, at startOffset and startOffset +
        /// 1; 0x3C becomes '3' then 'C'.
        /// </summary>
        private static void EncodeDataByte(byte dataByte, byte[] packetBuffer, int startOffset)
        {
            Debug.Assert(packetBuffer != null);
            Debug.Assert(packetBuffer.Length >= startOffset + 2);

            byte hiByte = (byte)(dataByte >> 4);

            packetBuffer[startOffset] = EncodePartialDataByte(hiByte);

            byte loByte = (byte)(dataByte & 0xF);

            packetBuffer[startOffset + 1] = EncodePartialDataByte(loByte);
        }

        /// <summary>
        /// Reverses EncodePartialDataByte but also accepts lowercase 'a' to 'f'; any other
        /// character throws, and that exception leaves the unserializers as a malformed-frame
        /// error.
        /// </summary>
        private static byte DecodePartialDataByte(byte dataByte)
        {
            byte outByte;

            if (dataByte >= '0' && dataByte <= '9')
            {
                outByte = (byte)(dataByte - '0');
            }
            else if (dataByte >= 'A' && dataByte <= 'F')
            {
                outByte = (byte)(dataByte - 'A' + 0x0A);
            }
            else if (dataByte >= 'a' && dataByte <= 'f')
            {
                outByte = (byte)(dataByte - 'a' + 0x0A);
            }
            else
            {
                throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid data: 0x{0:x}", dataByte));
            }

            return outByte;
        }

        /// <summary>
        /// Rebuilds a byte from two hex characters, e.g. '3','C' gives (3 &lt;&lt; 4) | 12 = 0x3C.
        /// </summary>
        private static byte DecodeDataByte(byte[] packetBuffer, int startOffset)
        {
            Debug.Assert(packetBuffer != null);
            Debug.Assert(packetBuffer.Length >= startOffset + 2);

            byte hiByte = DecodePartialDataByte(packetBuffer[startOffset]);
            byte loByte = DecodePartialDataByte(packetBuffer[startOffset + 1]);

            byte outByte = (byte)((hiByte << 4) | loByte);

            return outByte;
        }

        #endregion

        #region Public methods

        #region Requests

        /// <summary>
        /// Frame layout: SOF, the command as hex at 1-2, each data byte as hex from offset 3, the
        /// checksum as hex, then CR LF. Null data gives a 7-byte frame with no payload.
        /// </summary>
        public static void SerializeRequest_ASCII(CommandCode commandCode, byte[] data, out byte[] packetBuffer)
        {
            // Command 0x10 with data {0x01, 0x02} gives 7 + 4 = 11 bytes, with the checksum at 7-8
            // and CR LF at 9-10.
            int totalLen = 1 /* SOF */ + 2 /* CMD */ + 2 /* CHK */ + 2 /* CR LF */;

            //
            // Compute total packet length
            //

            if (data != null)
                totalLen += data.Length * 2 /* DATA */;

            //
            // Serialize into packet buffer
            //

            packetBuffer = new byte[totalLen];

            // The XOR runs over raw values, not over hex characters: 0x3E ^ 0x10 ^ 0x01 ^ 0x02 =
            // 0x2D for the example above, sent as '2','D'.
            byte chk = 0;

            // SOF
            packetBuffer[0] = SOF_REQUEST;
            chk ^= SOF_REQUEST;

            // CMD
            EncodeDataByte((byte)commandCode, packetBuffer, 1);
            chk ^= (byte)commandCode;

            // DATA
            if (data != null)
            { 
                for (int i = 0; i < data.Length; i++)
                {
                    EncodeDataByte(data[i], packetBuffer, 3 + i * 2);
                    chk ^= data[i];
                }
            }

            // CHK
            EncodeDataByte(chk, packetBuffer, packetBuffer.Length - 4);

            // CR LF
            packetBuffer[packetBuffer.Length - 2] = PacketUtils.END_CR;
            packetBuffer[packetBuffer.Length - 1] = PacketUtils.END_LF;
        }

        /// <summary>
        /// Frame layout: SOF, LEN (command plus data count), the command byte, raw data, then one
        /// byte that is the XOR of every earlier byte.
        /// </summary>
        public static void SerializeRequest_RTU(CommandCode commandCode, byte[] data, out byte[] packetBuffer)
        {
            // Command 0x10 with data {0x01} gives 3E 02 10 01 followed by 3E ^ 02 ^ 10 ^ 01 =
            // 0x2D.
            int totalLen = 1 /* SOF */ + 1 /* LEN */ + 1 /* CMD */ + 1 /* CHK */;
            int bytesCount = 1 /* CMD */;

            //
            // Compute total packet length
            //

            if (data != null)
            {
                // bytesCount is later cast to a byte, so only its low 8 bits reach the LEN field.
                totalLen += data.Length /* DATA */;
                bytesCount += data.Length /* DATA */;
            }

            //
            // Serialize into packet buffer
            //

            packetBuffer = new byte[totalLen];

            // SOF
            packetBuffer[0] = SOF_REQUEST;

            // LEN
            packetBuffer[1] = (byte)bytesCount;

            // CMD
            packetBuffer[2] = (byte)commandCode;

            // DATA
            if (data != null)
            {
                Array.Copy(data, 0, packetBuffer, 3, data.Length);
            }

            // CHK
            byte chk = 0;

            // The last slot is still 0 here and is skipped, so the checksum covers SOF, LEN,
            // command and data.
            for (int i = 0; i < packetBuffer.Length - 1; i++)
                chk ^= packetBuffer[i];

            packetBuffer[totalLen - 1] = chk;
        }

        #endregion

        #region Answers

        /// <summary>
        /// Checks run in this order: SOF, then hex decoding of the code and data, then the
        /// checksum, then CR LF. The first failure throws ArgumentException.
        /// </summary>
        public static void UnserializeAnswer_ASCII(byte[] packetBuffer, out AnswerCode answerCode, out byte[] data)
        {
            Debug.Assert(packetBuffer != null);

            // The 7 framing bytes are removed and the rest is halved, so an 11-byte frame carries
            // 2 data bytes; integer division ignores an odd leftover character.
            int dataLen = ((packetBuffer.Length - 7 /* SOF CODE CHK END */) / 2);
            byte chk = 0;

            //
            // Check and decode
            //

            // SOF
            if (packetBuffer[0] != SOF_ANSWER)
                throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid SOF field"));

            // The checksum is recomputed over the decoded values, as SerializeRequest_ASCII builds
            // it, so the hex letter case received does not matter.
            chk ^= SOF_ANSWER;

            // CODE
            answerCode = (AnswerCode)DecodeDataByte(packetBuffer, 1);
            chk ^= (byte)answerCode;

            // DATA
            if (dataLen != 0)
            {
                // An empty payload yields null, not an empty array.
                data = new byte[dataLen];

                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = DecodeDataByte(packetBuffer, 3 + i * 2);
                    chk ^= data[i];
                }
            }
            else
                data = null;

            // CHK
            byte chkReceived = DecodeDataByte(packetBuffer, packetBuffer.Length - 4);
            if (chkReceived != chk)
                throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid CHK field"));

            // END
            if (packetBuffer[packetBuffer.Length - 2] != PacketUtils.END_CR ||
                packetBuffer[packetBuffer.Length - 1] != PacketUtils.END_LF)
            {
                throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid END field"));
            }
        }

        /// <summary>
        /// Checks SOF and LEN, takes the code from byte 2, copies the payload, then checks the
        /// trailing XOR checksum.
        /// </summary>
        public static void UnserializeAnswer_RTU(byte[] packetBuffer, out AnswerCode answerCode, out byte[] data)
        {
            Debug.Assert(packetBuffer != null);

            // SOF, LEN, code and checksum are removed, so a 5-byte frame has 1 data byte and its
            // LEN must read 2.
            int dataLen = (packetBuffer.Length - 4 /* SOF LEN CODE CHK */);

            //
            // Check and decode
            //

            // SOF
            if (packetBuffer[0] != SOF_ANSWER)
                throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid SOF field"));

            // LEN
            if (packetBuffer[1] != (dataLen + 1))
                throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid LEN field"));

            // CODE
            answerCode = (AnswerCode)packetBuffer[2];

            // DATA
            if (dataLen > 0)
            {
                data = new byte[dataLen];
                Array.Copy(packetBuffer, 3, data, 0, dataLen);
            }
            else
                data = null;

            // CHK
            byte chk = 0;

            // This is the same XOR as SerializeRequest_RTU: every byte except the last, compared
            // with the last byte.
            for (int i = 0; i < packetBuffer.Length - 1; i++)
                chk ^= packetBuffer[i];

            byte chkReceived = packetBuffer[packetBuffer.Length - 1];
            if (chkReceived != chk)
                throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid CHK field"));
        }

        #endregion

        #endregion
    }
}
