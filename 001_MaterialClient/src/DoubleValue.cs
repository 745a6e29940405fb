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
        that.anp(this.anp());
        return that;
    }

    public override int ValueKind {
        get { return 11; }
    }

    public override ValueBase CopyFrom(ValueBase source) {
        anp(source.anp());
        switch (source.ValueKind) {
            case 11:
                SetValue(((DoubleValue)source).GetValue());
                break;
            case 23:
                SetValue((double)((FloatValue)source).GetValue());
                break;
            case 9:
                SetValue((double)((cu)source).anv());
                break;
            case 24:
                SetValue((double)((cd)source).alt());
                break;
            case 14:
                SetValue((double)((dr)source).aqo());
                break;
            case 17:
                SetValue((double)((Int64Value)source).GetValue());
                break;
            case 20:
                SetValue((double)((g)source).ku());
                break;
            case 18:
                SetValue((double)((UShortValue)source).GetValue());
                break;
            case 12:
                SetValue((double)((UIntValue)source).Number);
                break;
            case 8:
                SetValue((double)((cw)source).aoe());
                break;
            case 2:
                SetValue(System.Convert.ToDouble(((d)source).kn()));
                break;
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
