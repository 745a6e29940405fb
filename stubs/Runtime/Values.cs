// Plain stand-in for the obfuscator runtime's value cells and records that 001's top-level
// runtime files derive from or read (see README.md, "stubs"): declarations with plain storage,
// no interpreter.
using System.Collections.Generic;

public abstract class ValueBase
{
    private object tag;

    public virtual object BoxedValue { get; set; }

    public abstract int ValueKind { get; }

    public abstract ValueBase CopyFrom(ValueBase source);

    public abstract ValueBase Clone();

    public object anp() { return tag; }

    public void anp(object value) { tag = value; }
}

public abstract class k : ValueBase
{
    private object owner;

    public abstract object __n27a53c3418ba79eab11097f0();

    public abstract void __n27a53c3418ba79eab11097f0(object value);

    public abstract bool __n27a53c3418ba79eab11097f0(k other);

    public object ma() { return owner; }

    public void ma(object value) { owner = value; }
}

public abstract class d : ValueBase { public abstract bool kn(); }

public abstract class NativeUnsignedValue : ValueBase { public abstract nuint GetValue(); }

public abstract class cw : ValueBase { public abstract ulong aoe(); }

public abstract class cu : ValueBase { public abstract int anv(); }

public abstract class du : ValueBase { public abstract int aqr(); }

public abstract class UIntValue : ValueBase { public abstract uint Number { get; } }

public abstract class dr : ValueBase { public abstract short aqo(); }

public abstract class Int64Value : ValueBase { public abstract long GetValue(); }

public abstract class g : ValueBase { public abstract char ku(); }

public abstract class dp : ValueBase { public abstract object aqi(); }

public abstract class cd : ValueBase { public abstract sbyte alt(); }

public class ValueHolder
{
}

public class b
{
}

public class bb
{
}

public class et
{
}

public class h
{
}

public interface IByteStream
{
    int Length { get; }

    void Clear();

    IByteStream CreateNew();

    void ReadByte(int index, out byte value);

    void UpdateByte(int index, ref byte value);
}

public struct GridPosition
{
    public int Row { get; set; }

    public int Column { get; set; }
}

/// <summary>Last in, first out.</summary>
public class RankStack<T> : Stack<T>
{
    public void arx(T item) { Push(item); }

    public T arw() { return Pop(); }
}
