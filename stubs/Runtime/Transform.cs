// Plain stand-in for the obfuscator runtime's block transform types that
// 004_part/src/BufferedBlockCipher.cs builds on (see README.md, "stubs"): declarations with plain
// storage, no cipher.
using System;

public class CipherParameters
{
}

public class DataLengthException : Exception
{
    public DataLengthException(string message) : base(message) { }
}

public interface IStreamProcessor
{
    int GetBlockSize();

    void Initialize(bool forEncryption, CipherParameters parameters);

    int ProcessBlock(byte[] input, int inputOffset, byte[] output, int outputOffset);
}

public interface IChunkReader
{
    void Initialize();

    int AddPadding(byte[] block, int offset);

    int PadCount(byte[] block);
}

/// <summary>Adds and finds no padding.</summary>
public class DefaultPadding : IChunkReader
{
    public void Initialize() { }

    public int AddPadding(byte[] block, int offset) { return 0; }

    public int PadCount(byte[] block) { return 0; }
}

public abstract class TransformCore
{
    protected IStreamProcessor blockCipher;

    protected byte[] heldBlock;

    protected int heldCount;

    protected bool encrypting;

    /// <summary>Resets: the held bytes are cleared and none count as held.</summary>
    public virtual void Reset()
    {
        if (heldBlock != null)
            Array.Clear(heldBlock, 0, heldBlock.Length);
        heldCount = 0;
    }
}

public abstract class BlockTransformBase : TransformCore
{
    public abstract void Initialize(bool forEncryption, CipherParameters parameters);

    public abstract int GetOutputSize(int length);

    public abstract int GetTransformBlockOutputSize(int length);

    public abstract int TransformBlock(byte[] input, int inputOffset, int length, byte[] output, int outputOffset);

    public abstract int TransformFinalBlock(byte[] output, int outputOffset);
}
