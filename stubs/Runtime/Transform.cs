// Plain stand-in for the obfuscator runtime's block transform types that 004_part/src/x.cs builds
// on (see README.md, "stubs"): declarations with plain storage, no cipher.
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
    int __nf5d5d7a3eb7bcbed5f473839();

    void __nf5d5d7a3eb7bcbed5f473839(bool forEncryption, CipherParameters parameters);

    int __nf5d5d7a3eb7bcbed5f473839(byte[] input, int inputOffset, byte[] output, int outputOffset);
}

public interface IChunkReader
{
    void __n14dba4db6782653f87934738();

    int ReadChunk(byte[] block, int offset);

    int ReadAllChunks(byte[] block);
}

/// <summary>Adds and finds no padding.</summary>
public class DefaultPadding : IChunkReader
{
    public void __n14dba4db6782653f87934738() { }

    public int ReadChunk(byte[] block, int offset) { return 0; }

    public int ReadAllChunks(byte[] block) { return 0; }
}

public abstract class TransformCore
{
    protected IStreamProcessor qk;

    protected byte[] qh;

    protected int qi;

    protected bool qj;

    /// <summary>Resets: the held bytes are cleared and none count as held.</summary>
    public virtual void __nc63b400dd72beb162143efa3()
    {
        if (qh != null)
            Array.Clear(qh, 0, qh.Length);
        qi = 0;
    }
}

public abstract class BlockTransformBase : TransformCore
{
    public abstract void Initialize(bool forEncryption, CipherParameters parameters);

    public abstract int GetOutputSize(int length);

    public abstract int __n65523412bffe4a389c98f0a4(int length);

    public abstract int TransformBlock(byte[] input, int inputOffset, int length, byte[] output, int outputOffset);

    public abstract int TransformFinalBlock(byte[] output, int outputOffset);
}
