using System;

internal sealed class ArrayValue : k {
    public ArrayValue() {
    }
    public System.Array GetArray() {
        return this.array;
    }

    public void SetArray(System.Array value) {
        this.array = value;
    }

    public int[] GetIndices() {
        return this.indices;
    }

    public void SetIndices(int[] value) {
        this.indices = value;
    }

    public override object __n27a53c3418ba79eab11097f0() {
        return this.GetArray().GetValue(this.GetIndices());
    }

    public override void __n27a53c3418ba79eab11097f0(object value) {
        this.GetArray().SetValue(value, this.GetIndices());
    }

    public override ValueBase Clone() {
        ArrayValue that = new ArrayValue();
        that.SetArray(this.GetArray());
        that.SetIndices(this.GetIndices());
        that.ma(this.ma());
        that.anp(this.anp());
        return that;
    }

    public override int ValueKind {
        get { return 5; }
    }

    public override ValueBase CopyFrom(ValueBase source) {
        anp(source.anp());

        switch (source.ValueKind) {
            case 5:
                ArrayValue array = (ArrayValue)(source);
                SetArray(array.GetArray());
                SetIndices(array.GetIndices());
                ma(array.ma());
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }

        return this;
    }

    public override bool __n27a53c3418ba79eab11097f0(k other) {
        ArrayValue array = (ArrayValue)(other);
        return ((object)this.GetArray() == (object)array.GetArray()) && IntArrays.AreEqual(this.GetIndices(), array.GetIndices());
    }

    System.Array array { get; set; }

    int[] indices { get; set; }
}
