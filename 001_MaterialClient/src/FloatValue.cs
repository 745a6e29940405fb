/*
 * Holds a float and converts other numeric values into it. The BoxedValue setter uses
 * Convert.ToSingle. CopyFrom copies the source's tag and then chooses a cast by the source's
 * ValueKind.
 */
using System;

internal sealed class FloatValue : ValueBase {
    public FloatValue() {
    }

    public float GetValue() {
        return this.number;
    }

    public void SetValue(float value) {
        this.number = value;
    }

    public override object BoxedValue {
        get { return this.GetValue(); }
        // Convert.ToSingle turns null into 0 and throws for an object it cannot convert.
        set { SetValue(System.Convert.ToSingle(value)); }
    }

    public override ValueBase Clone() {
        FloatValue that = new FloatValue();
        that.SetValue(this.number);
        that.SetTag(this.GetTag());
        return that;
    }

    public override int ValueKind {
        get { return 23; }
    }

    /// <summary>
    /// Any kind not listed throws ArgumentOutOfRangeException, even though the tag has already been
    /// replaced.
    /// </summary>
    public override ValueBase CopyFrom(ValueBase source) {
        SetTag(source.GetTag());

        switch (source.ValueKind) {
            case 23:
                SetValue(((FloatValue)source).GetValue());
                break;
            // Int values beyond 2^24 can be rounded; 16777217, for example, becomes 16777216.
            case 9:
                SetValue((float)((IntValue)source).GetValue());
                break;
            case 24:
                SetValue((float)((SByteValue)source).GetValue());
                break;
            case 14:
                SetValue((float)((ShortValue)source).GetValue());
                break;
            case 17:
                SetValue((float)((Int64Value)source).GetValue());
                break;
            case 20:
                SetValue((float)((CharValue)source).GetValue());
                break;
            case 18:
                SetValue((float)((UShortValue)source).GetValue());
                break;
            case 12:
                SetValue((float)((UIntValue)source).Number);
                break;
            case 8:
                SetValue((float)((ULongValue)source).GetValue());
                break;
            // A double outside the float range becomes infinity, and every other double is rounded
            // to the nearest float.
            case 11:
                SetValue((float)((DoubleValue)source).GetValue());
                break;
            case 2:
                SetValue(System.Convert.ToSingle(((BoolValue)source).GetValue()));
                break;
            // The stored object must be a boxed float exactly, or unboxing throws
            // InvalidCastException.
            case 13:
                SetValue((float)((ObjectValue)source).GetValue());
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }

        return this;
    }

    float number { get; set; }
}
