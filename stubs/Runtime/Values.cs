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

    public object GetTag() { return tag; }

    public void SetTag(object value) { tag = value; }
}

public abstract class ReferenceValue : ValueBase
{
    private object owner;

    public abstract object GetTargetValue();

    public abstract void SetTargetValue(object value);

    public abstract bool HasSameTarget(ReferenceValue other);

    public object ma() { return owner; }

    public void ma(object value) { owner = value; }
}

public abstract class BoolValue : ValueBase { public abstract bool GetValue(); }

public abstract class NativeUnsignedValue : ValueBase { public abstract nuint GetValue(); }

public abstract class ULongValue : ValueBase { public abstract ulong GetValue(); }

public abstract class IntValue : ValueBase { public abstract int GetValue(); }

public abstract class du : ValueBase { public abstract int aqr(); }

public abstract class UIntValue : ValueBase { public abstract uint Number { get; } }

public abstract class ShortValue : ValueBase { public abstract short GetValue(); }

public abstract class Int64Value : ValueBase { public abstract long GetValue(); }

public abstract class CharValue : ValueBase { public abstract char GetValue(); }

public abstract class dp : ValueBase { public abstract object aqi(); }

public abstract class SByteValue : ValueBase { public abstract sbyte GetValue(); }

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
    public int Kind { get; set; }

    public int Rank { get; set; }
}

/// <summary>Last in, first out.</summary>
public class RankStack<T> : Stack<T>
{
    public void PushItem(T item) { Push(item); }

    public T PopItem() { return Pop(); }
}
