using System;

internal sealed class DoubleValue : ValueBase {
    public DoubleValue() {
    }

    public double GetValue() {
        return this.number;
    }

    public void SetValue(double value) {
        this.number = value;
    }

    public override object BoxedValue {
        get { return this.GetValue(); }
        set { SetValue(System.Convert.ToDouble(value)); }
    }

    public override ValueBase Clone() {
        DoubleValue that = new DoubleValue();
        that.SetValue(this.number);
        that.SetTag(this.GetTag());
        return that;
    }

    public override int ValueKind {
        get { return 11; }
    }

    /// <summary>
    /// Each case casts the source to the class that matches its kind number, so a kind reported by
    /// a different class throws InvalidCastException. Kinds not listed throw
    /// ArgumentOutOfRangeException after the tag has been copied.
    /// </summary>
    public override ValueBase CopyFrom(ValueBase source) {
        SetTag(source.GetTag());
        switch (source.ValueKind) {
            case 11:
                SetValue(((DoubleValue)source).GetValue());
                break;
            case 23:
                SetValue((double)((FloatValue)source).GetValue());
                break;
            case 9:
                SetValue((double)((IntValue)source).GetValue());
                break;
            case 24:
                SetValue((double)((SByteValue)source).GetValue());
                break;
            case 14:
                SetValue((double)((ShortValue)source).GetValue());
                break;
            // Long values beyond 2^53 lose precision when converted to double.
            case 17:
                SetValue((double)((Int64Value)source).GetValue());
                break;
            case 20:
                SetValue((double)((CharValue)source).GetValue());
                break;
            case 18:
                SetValue((double)((UShortValue)source).GetValue());
                break;
            case 12:
                SetValue((double)((UIntValue)source).Number);
                break;
            case 8:
                SetValue((double)((ULongValue)source).GetValue());
                break;
            // A true BoolValue becomes 1.0 and false becomes 0.0.
            case 2:
                SetValue(System.Convert.ToDouble(((BoolValue)source).GetValue()));
                break;
            // This case unboxes the stored object directly, so it must hold a boxed double
            // exactly; a boxed int, for example, throws InvalidCastException.
            case 13:
                SetValue((double)((ObjectValue)source).GetValue());
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }

        return this;
    }

    double number { get; set; }
}
