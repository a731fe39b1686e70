// Stand-in for the Windows Runtime API (Windows.winmd, not served here): the byte buffer, reader
// and writer of Windows.Storage.Streams that carry GATT values.
using System;
using System.Collections.Generic;

namespace Windows.Storage.Streams;

public interface IBuffer
{
}

internal sealed class ByteBuffer : IBuffer
{
    internal ByteBuffer(byte[] bytes)
    {
        Bytes = bytes;
    }

    internal byte[] Bytes { get; }
}

public sealed class DataReader
{
    private readonly byte[] _bytes;
    private int _position;

    private DataReader(byte[] bytes)
    {
        _bytes = bytes;
    }

    public static DataReader FromBuffer(IBuffer buffer)
    {
        return new DataReader(((ByteBuffer)buffer).Bytes);
    }

    public uint UnconsumedBufferLength => (uint)(_bytes.Length - _position);

    /// <summary>
    /// Fills the whole array from the unread bytes.
    /// </summary>
    public void ReadBytes(byte[] value)
    {
        if (value.Length > UnconsumedBufferLength)
        {
            throw new ArgumentOutOfRangeException(nameof(value));
        }

        Array.Copy(_bytes, _position, value, 0, value.Length);
        _position += value.Length;
    }
}

public sealed class DataWriter
{
    private readonly List<byte> _bytes = new List<byte>();

    public void WriteBytes(byte[] value)
    {
        _bytes.AddRange(value);
    }

    /// <summary>
    /// Hands the written bytes over; the writer is empty afterwards.
    /// </summary>
    public IBuffer DetachBuffer()
    {
        var buffer = new ByteBuffer(_bytes.ToArray());
        _bytes.Clear();
        return buffer;
    }
}
