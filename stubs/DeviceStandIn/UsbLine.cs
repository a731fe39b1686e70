// Stand-in for the USB serial line (an FTDI chip) between the PC and a Taurus device: the bytes the
// PC writes are framed into requests, the device answers, and its answer waits in the receive
// queue for the PC to read. A network device speaks the ASCII framing; the dongle the binary one,
// with the packet id of the request in the start byte of its answer and, for a field command
// (0x13), the UART acknowledgement before the answer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DeviceStandIn;

public class UsbLine
{
    private const byte REQUEST = 0x3E;
    private const byte ANSWER = 0x3C;
    private const byte UART_ACK = 0x0E;

    private readonly Func<byte, byte[], Answer> _device;
    private readonly bool _binary;
    private readonly object _lock;
    private readonly List<byte> _written = new();
    private readonly List<byte> _received = new();

    internal UsbLine(Func<byte, byte[], Answer> device, bool binary, object networkLock)
    {
        _device = device;
        _binary = binary;
        _lock = networkLock;
    }

    public int BytesAvailable
    {
        get { lock (_lock) return _received.Count; }
    }

    /// <summary>
    /// Bit 0 empties the receive queue, bit 1 the bytes not yet framed.
    /// </summary>
    public void Purge(uint mask)
    {
        lock (_lock)
        {
            if ((mask & 1) != 0)
                _received.Clear();
            if ((mask & 2) != 0)
                _written.Clear();
        }
    }

    public void Write(byte[] buffer, int count)
    {
        lock (_lock)
        {
            _written.AddRange(buffer.Take(count));
            while (_binary ? TryAnswerBinary() : TryAnswerAscii())
            {
            }
        }
    }

    public int Read(byte[] buffer, int count)
    {
        lock (_lock)
        {
            count = Math.Min(count, _received.Count);
            _received.CopyTo(0, buffer, 0, count);
            _received.RemoveRange(0, count);
            return count;
        }
    }

    /// <summary>
    /// '>', command and data as hex pairs, checksum (XOR of the raw bytes and '>'), CR LF.
    /// </summary>
    private bool TryAnswerAscii()
    {
        int end = _written.IndexOf((byte)'\n');
        if (end < 0)
            return false;
        var text = Encoding.ASCII.GetString(_written.Take(end + 1).ToArray()).TrimEnd('\r', '\n');
        _written.RemoveRange(0, end + 1);

        Answer answer;
        try
        {
            var bytes = Enumerable.Range(0, (text.Length - 1) / 2).Select(i => Convert.ToByte(text.Substring(1 + 2 * i, 2), 16)).ToArray();
            answer = text[0] != REQUEST || bytes.Length < 2 || text.Length % 2 == 0
                ? new Answer(Code.InvalidFormat)
                : Xor(bytes, REQUEST) != 0
                    ? new Answer(Code.InvalidChecksum)
                    : _device(bytes[0], bytes.Skip(1).Take(bytes.Length - 2).ToArray());
        }
        catch (FormatException)
        {
            answer = new Answer(Code.InvalidFormat);
        }

        var frame = new[] { (byte)answer.Code }.Concat(answer.Data).ToList();
        frame.Add(Xor(frame, ANSWER));
        _received.AddRange(Encoding.ASCII.GetBytes("<" + string.Concat(frame.Select(b => b.ToString("X2"))) + "\r\n"));
        return true;
    }

    /// <summary>
    /// Start byte (packet id in bits 6..7), LEN (command and data), command, data, checksum (XOR of
    /// all before it, with the plain start byte).
    /// </summary>
    private bool TryAnswerBinary()
    {
        int start = _written.FindIndex(b => (b & 0x3F) == REQUEST);
        if (start < 0)
        {
            _written.Clear();
            return false;
        }
        _written.RemoveRange(0, start);
        if (_written.Count < 2 || _written.Count < _written[1] + 3)
            return false;

        var frame = _written.Take(_written[1] + 3).ToArray();
        _written.RemoveRange(0, frame.Length);
        if (frame[2] == (byte)Command.FieldCommands)
            _received.AddRange(BinaryAnswer((byte)(frame[0] & 0xC0), new Answer((Code)UART_ACK)));
        _received.AddRange(AnswerBinary(frame, _device));
        return true;
    }

    /// <summary>
    /// The answer to one binary request, with the request's packet id.
    /// </summary>
    internal static byte[] AnswerBinary(byte[] request, Func<byte, byte[], Answer> device)
    {
        var frame = (byte[])request.Clone();
        byte packetID = (byte)(frame[0] & 0xC0);
        frame[0] = REQUEST;
        var answer = frame.Length < 4 || frame[1] != frame.Length - 3
            ? new Answer(Code.InvalidFormat)
            : Xor(frame) != 0
                ? new Answer(Code.InvalidChecksum)
                : device(frame[2], frame.Skip(3).Take(frame[1] - 1).ToArray());
        return BinaryAnswer(packetID, answer);
    }

    internal static byte[] BinaryAnswer(byte packetID, Answer answer)
    {
        var frame = new[] { ANSWER, (byte)(answer.Data.Length + 1), (byte)answer.Code }.Concat(answer.Data).ToList();
        frame.Add(Xor(frame));
        frame[0] |= packetID;
        return frame.ToArray();
    }

    /// <summary>
    /// The XOR of the bytes, starting from the seed.
    /// </summary>
    private static byte Xor(IEnumerable<byte> bytes, byte seed = 0) => bytes.Aggregate(seed, (chk, b) => (byte)(chk ^ b));
}
