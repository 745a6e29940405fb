/*
 * Holds a ushort and narrows other values into it. Both the BoxedValue setter and CopyFrom cast
 * explicitly, so most branches wrap out-of-range input instead of failing. CopyFrom copies the
 * source's tag before choosing a case by ValueKind.
 */
using System;

internal sealed class UShortValue : ValueBase {
    public UShortValue() {
    }

    public ushort GetValue() {
        return this.number;
    }

    public void SetValue(ushort value) {
        this.number = value;
    }

    /// <summary>
    /// The explicit casts truncate in unchecked arithmetic, which is the C# default: a short -1
    /// becomes 65535, and an int 70000 becomes 4464.
    /// </summary>
    public override object BoxedValue {
        get { return this.GetValue(); }
        set {
            if (value is short) {
                SetValue((ushort)(short)value);
            }
            else if (value is int) {
                SetValue((ushort)(int)value);
            }
            else if (value is long) {
                SetValue((ushort)(long)value);
            }
            else if (value is uint) {
                SetValue((ushort)(uint)value);
            }
            else if (value is ulong) {
                SetValue((ushort)(ulong)value);
            }
            else if (value is float) {
                // Float and double input is first truncated toward zero, so 3.9 becomes 3. In
                // unchecked code, the result for a value outside the ushort range is not
                // specified.
                SetValue((ushort)(float)value);
            }
            else if (value is double) {
                SetValue((ushort)(double)value);
            }
            else {
                // Every other type, including strings and bytes, goes through Convert.ToUInt16.
                // That throws OverflowException for out-of-range values instead of wrapping, and
                // turns null into 0.
                SetValue(System.Convert.ToUInt16(value));
            }
        }
    }

    public override ValueBase Clone() {
        UShortValue that = new UShortValue();
        that.SetValue(this.number);
        that.SetTag(this.GetTag());
        return that;
    }

    public override int ValueKind {
        get { return 18; }
    }

    public override ValueBase CopyFrom(ValueBase source) {
        SetTag(source.GetTag());
        switch (source.ValueKind) {
            case 21:
                // Convert.ToByte throws OverflowException for any value above 255, so this kind
                // cannot carry a larger number.
                SetValue((ushort)System.Convert.ToByte(((dp)source).aqi()));
                break;
            case 9:
                SetValue((ushort)((IntValue)source).GetValue());
                break;
            case 24:
                SetValue((ushort)((SByteValue)source).GetValue());
                break;
            case 14:
                SetValue((ushort)((ShortValue)source).GetValue());
                break;
            case 20:
                SetValue((ushort)((CharValue)source).GetValue());
                break;
            case 18:
                SetValue(((UShortValue)source).GetValue());
                break;
            case 12:
                SetValue((ushort)((UIntValue)source).Number);
                break;
            case 17:
                SetValue((ushort)((Int64Value)source).GetValue());
                break;
            case 8:
                SetValue((ushort)((ULongValue)source).GetValue());
                break;
            // A true BoolValue becomes 1 and false becomes 0.
            case 2:
                SetValue(System.Convert.ToUInt16(((BoolValue)source).GetValue()));
                break;
            case 13:
                // Unlike the cast cases, the object kind goes through Convert, so a stored 70000
                // throws OverflowException rather than wrapping.
                SetValue(System.Convert.ToUInt16(((ObjectValue)source).GetValue()));
                break;
            case 10:
                SetValue((ushort)(int)((du)source).aqr());
                break;
            case 3:
                SetValue((ushort)(uint)((NativeUnsignedValue)source).GetValue());
                break;
            case 23:
                SetValue((ushort)((FloatValue)source).GetValue());
                break;
            case 11:
                SetValue((ushort)((DoubleValue)source).GetValue());
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }
        return this;
    }

    ushort number { get; set; }
}
