using System;

/// <summary>
/// Buffers input into whole blocks for an IStreamProcessor and applies padding when the stream is
/// finished; TransformBlock always holds back the last full block so that TransformFinalBlock can
/// pad it or strip its padding.
/// </summary>
internal sealed class BufferedBlockCipher : BlockTransformBase
{
    private readonly IChunkReader padding;

    public BufferedBlockCipher(IStreamProcessor cipher, IChunkReader padding)
    {
        blockCipher = cipher;
        this.padding = padding;
        // The held buffer is sized once from the cipher's block size, and every later size
        // calculation uses its length as the block size.
        heldBlock = new byte[cipher.GetBlockSize()];
        heldCount = 0;
    }

    public BufferedBlockCipher(IStreamProcessor cipher)
        : this(cipher, new DefaultPadding())
    {

    }

    public override void Initialize(bool forEncryption, CipherParameters parameters)
    {
        // The direction is stored before anything else because GetOutputSize and
        // TransformFinalBlock branch on it.
        encrypting = forEncryption;
        Reset();
        padding.Initialize();
        blockCipher.Initialize(forEncryption, parameters);
    }

    public override int GetOutputSize(int length)
    {
        int total = length + heldCount;
        // For example, with a block size of 16, 5 bytes held and length 20: total is 25 and
        // leftOver is 9, so the result rounds up to 32.
        int leftOver = total % heldBlock.Length;
        if (leftOver == 0)
        {
            // When encrypting, a block-aligned total still gets one extra block, because padding
            // always adds at least one byte; 32 bytes therefore give 48.
            if (encrypting)
            {
                return total + heldBlock.Length;
            }
            return total;
        }
        return total - leftOver + heldBlock.Length;
    }

    public override int GetTransformBlockOutputSize(int length)
    {
        int total = length + heldCount;
        int leftOver = total % heldBlock.Length;
        // An aligned total holds back one whole block for the final call. For example, with a
        // block size of 16, nothing held and length 32, the result is 16; with length 0 it is -16,
        // which TransformBlock treats as no output.
        if (leftOver == 0)
        {
            return total - heldBlock.Length;
        }
        return total - leftOver;
    }

    public override int TransformBlock(byte[] input, int inputOffset, int length, byte[] output, int outputOffset)
    {
        if (length < 0)
        {
            throw new System.ArgumentException(Messages.afc(363690559));
        }
        int blockSize = blockCipher.GetBlockSize();
        int outputLength = GetTransformBlockOutputSize(length);
        if (outputLength > 0 && outputOffset + outputLength > output.Length)
        {
            throw new DataLengthException(Messages.afc(363690962));
        }
        int written = 0;
        // The gap is the room left in the held block; input is only flushed once it strictly
        // exceeds this, so an exact fit stays buffered.
        int gap = this.heldBlock.Length - heldCount;
        if (length > gap)
        {
            // The held block is topped up from input and encrypted first, so that output keeps the
            // stream order.
            Array.Copy(input, inputOffset, this.heldBlock, heldCount, gap);
            written += blockCipher.ProcessBlock(this.heldBlock, 0, output, outputOffset);
            heldCount = 0;
            length -= gap;
            inputOffset += gap;
            // The loop uses a strict comparison so that a final input block of exactly full size
            // is kept in the held buffer rather than processed. For example, 32 aligned bytes with
            // nothing held process one block here and leave 16 held.
            while (length > this.heldBlock.Length)
            {
                written += blockCipher.ProcessBlock(input, inputOffset, output, outputOffset + written);
                length -= blockSize;
                inputOffset += blockSize;
            }
        }
        Array.Copy(input, inputOffset, this.heldBlock, heldCount, length);
        heldCount += length;
        return written;
    }

    public override int TransformFinalBlock(byte[] output, int outputOffset)
    {
        int blockSize = blockCipher.GetBlockSize();
        int resultLength = 0;
        if (encrypting)
        {
            // A full held block cannot take padding, so it is output first and padding then fills
            // a fresh block; that case needs two blocks of room.
            if (heldCount == blockSize)
            {
                if (outputOffset + 2 * blockSize > output.Length)
                {
                    Reset();
                    throw new DataLengthException(Messages.afc(363690962));
                }
                resultLength = blockCipher.ProcessBlock(this.heldBlock, 0, output, outputOffset);
                heldCount = 0;
            }
            // Padding fills the held block from heldCount to its end, so the padded block is
            // always exactly one block long.
            padding.AddPadding(heldBlock, heldCount);
            resultLength += blockCipher.ProcessBlock(this.heldBlock, 0, output, outputOffset + resultLength);
            Reset();
        }
        else
        {
            // Decryption needs exactly one full block left over, because TransformBlock keeps the
            // last aligned block back; any other count means the ciphertext was not block-aligned.
            if (heldCount == blockSize)
            {
                // The block is decrypted in place so that its padding can be read before anything
                // is copied to output.
                resultLength = blockCipher.ProcessBlock(this.heldBlock, 0, this.heldBlock, 0);
                heldCount = 0;
            }
            else
            {
                Reset();
                throw new DataLengthException(Messages.afc(363690569));
            }
            try
            {
                // Drops the count returned by PadCount before copying, so only the unpadded
                // bytes reach output.
                resultLength -= padding.PadCount(this.heldBlock);
                Array.Copy(this.heldBlock, 0, output, outputOffset, resultLength);
            }
            finally
            {
                // The finally block resets the state even when PadCount or the copy throws.
                Reset();
            }
        }
        return resultLength;
    }
}
internal sealed class BlockState
{
    private int position;
    private bool completed;

    public BlockState()
    {
    }
}

internal static class ByteXor
{
    public static void XorWithInt32(byte[] buffer, int offset, int value)
    {
        for (int index = 0; index < 4; index++)
        {
            // Bytes are XORed least significant first. For example, the value 0x11223344 XORs
            // 0x44, 0x33, 0x22 and 0x11 into four consecutive bytes.
            buffer[offset++] ^= (byte)(value >> index * 8);
        }
    }

    public static void XorWithInt32Bounded(byte[] buffer, int offset, int value)
    {
        for (int index = 0; index < 4; index++)
        {
            // The loop stops at the end of the buffer instead of writing past it, so fewer than
            // four bytes may be changed.
            if (offset >= buffer.Length)
            {
                return;
            }
            buffer[offset++] ^= (byte)(value >> index * 8);
        }
    }

    public static void XorWithInt64(byte[] buffer, int offset, long value)
    {
        for (int index = 0; index < 8; index++)
        {
            buffer[offset++] ^= (byte)(value >> index * 8);
        }
    }
}
internal static class ArrayComparison
{
    public static bool ArraysEqual(int[] first, int[] second)
    {
        // The reference check also covers two nulls, which count as equal.
        if (first == second)
        {
            return true;
        }
        if (first == null || second == null)
        {
            return false;
        }
        if (first.Length != second.Length)
        {
            return false;
        }
        for (int index = 0; index < first.Length; index++)
        {
            if (first[index] != second[index])
            {
                return false;
            }
        }
        return true;
    }
}
internal static class TypeEquality
{
    public static bool AreTypesEquivalent(Type first, Type second)
    {
        if ((object)first == second)
        {
            return true;
        }
        if (first == null || second == null)
        {
            return false;
        }
        // By-ref, pointer and array wrappers must match on both sides and are then compared by
        // element type through recursion. Arrays must also have the same rank.
        if (first.IsByRef)
        {
            if (!second.IsByRef)
            {
                return false;
            }
            return AreTypesEquivalent(first.GetElementType(), second.GetElementType());
        }
        if (second.IsByRef)
        {
            return false;
        }
        if (first.IsPointer)
        {
            if (!second.IsPointer)
            {
                return false;
            }
            return AreTypesEquivalent(first.GetElementType(), second.GetElementType());
        }
        if (second.IsPointer)
        {
            return false;
        }
        if (first.IsArray)
        {
            if (!second.IsArray)
            {
                return false;
            }
            if (first.GetArrayRank() != second.GetArrayRank())
            {
                return false;
            }
            return AreTypesEquivalent(first.GetElementType(), second.GetElementType());
        }
        if (second.IsArray)
        {
            return false;
        }
        // Constructed generic types are reduced to their definitions, so List<int> and
        // List<string> compare as equivalent.
        if (first.IsGenericType && !first.IsGenericTypeDefinition)
        {
            first = first.GetGenericTypeDefinition();
        }
        if (second.IsGenericType && !second.IsGenericTypeDefinition)
        {
            second = second.GetGenericTypeDefinition();
        }
        if ((object)first == (object)second)
        {
            return true;
        }
        return false;
    }
}

internal sealed class LittleEndian
{
    private LittleEndian()
    {
    }

    internal static void WriteUInt32(uint value, byte[] buffer, int offset)
    {
        buffer[offset] = (byte)value;
        // Each `offset += 1` advances the offset inside the index, so the four bytes are written
        // low byte first.
        buffer[offset += 1] = (byte)(value >> 8);
        buffer[offset += 1] = (byte)(value >> 16);
        buffer[offset += 1] = (byte)(value >> 24);
    }

    internal static uint ReadUInt32(byte[] buffer, int offset)
    {
        // The operands are evaluated left to right, so the offset advances in step. For example,
        // the bytes 01 02 03 04 read as 0x04030201.
        int low = buffer[offset] | buffer[offset += 1] << 8;
        int middle = low | buffer[offset += 1] << 16;
        // The top byte is cast to uint before the shift, so values of 0x80 and above do not go
        // through a negative int.
        return (uint)middle | ((uint)buffer[offset += 1] << 24);
    }
}
