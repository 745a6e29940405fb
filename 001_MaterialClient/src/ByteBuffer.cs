/*
 * Keeps a growable list of bytes behind the IByteStream interface. Each byte goes through
 * WriteTransform when stored and through ReadTransform when read, and both also receive the byte's
 * position.
 */
using System;
using System.Collections.Generic;

internal sealed partial class ByteBuffer : IByteStream, IDisposable
{
    private System.Collections.Generic.List<byte> bytes = new System.Collections.Generic.List<byte>();

    public ByteBuffer()
    {
    }

    public int Length
    {
        get { return this.bytes.Count; }
    }

    public void Clear()
    {
        this.bytes.Clear();
    }

    public IByteStream CreateNew()
    {
        return new ByteBuffer();
    }

    public void Dispose()
    {
        this.Clear();
        // After Dispose the list is null, so any later call on this buffer throws
        // NullReferenceException.
        this.bytes = null;
    }

    public void ReadByte(int index, out byte value)
    {
        // An index at or past Length throws ArgumentOutOfRangeException from the list.
        value = ReadTransform(this.bytes[index], index);
    }

    /// <summary>
    /// Writing past the end first fills every missing position with a transformed zero. With 2
    /// bytes stored, writing at index 4 adds fill bytes at 2 and 3 and then the value at 4.
    /// </summary>
    public void UpdateByte(int index, ref byte value)
    {
        int count = this.bytes.Count;
        while (true)
        {
            if (count > index)
            {
                this.bytes[index] = WriteTransform(value, index);
                return;
            }
            if (count == index)
            {
                this.bytes.Add(WriteTransform(value, count));
                return;
            }
            this.bytes.Add(WriteTransform(0, count));
            count++;
        }
    }
}
