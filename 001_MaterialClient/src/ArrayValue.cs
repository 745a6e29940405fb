/*
 * Refers to one element of a System.Array, given by the array and an index vector. Reads and
 * writes go through Array.GetValue and Array.SetValue with those indices, so the element itself is
 * never kept in this object.
 */
using System;

internal sealed class ArrayValue : ReferenceValue {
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

    /// <summary>
    /// The index vector must have one entry per dimension of the array, and each index must be in
    /// bounds, or Array.GetValue throws.
    /// </summary>
    public override object GetTargetValue() {
        return this.GetArray().GetValue(this.GetIndices());
    }

    public override void SetTargetValue(object value) {
        this.GetArray().SetValue(value, this.GetIndices());
    }

    /// <summary>
    /// The clone reuses the same array and index array references, so the two values point at the
    /// same element.
    /// </summary>
    public override ValueBase Clone() {
        ArrayValue that = new ArrayValue();
        that.SetArray(this.GetArray());
        that.SetIndices(this.GetIndices());
        that.ma(this.ma());
        that.SetTag(this.GetTag());
        return that;
    }

    public override int ValueKind {
        get { return 5; }
    }

    /// <summary>
    /// Only another array reference, kind 5, can be copied. Any other kind throws
    /// ArgumentOutOfRangeException, after the tag has already been overwritten.
    /// </summary>
    public override ValueBase CopyFrom(ValueBase source) {
        SetTag(source.GetTag());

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

    /// <summary>
    /// The argument is cast without checking its kind, so another ReferenceValue type throws
    /// InvalidCastException. A match needs the same array instance and indices that
    /// IntArrays.AreEqual reports as equal.
    /// </summary>
    public override bool HasSameTarget(ReferenceValue other) {
        ArrayValue array = (ArrayValue)(other);
        return (this.GetArray() == array.GetArray()) && IntArrays.AreEqual(this.GetIndices(), array.GetIndices());
    }

    System.Array array { get; set; }

    int[] indices { get; set; }
}
