/// <summary>
/// Holds any object, as kind 13. CopyFrom copies the source's tag and boxed value without checking
/// its kind, so it accepts every ValueBase. Clone shares the same content reference rather than
/// copying the object.
/// </summary>
internal sealed class ObjectValue : ValueBase {
    public ObjectValue() {
    }

    public object GetValue() {
        return this.content;
    }

    public void SetValue(object value) {
        this.content = value;
    }

    public override object BoxedValue {
        get { return this.GetValue(); }
        set { SetValue(value); }
    }

    public override int ValueKind {
        get { return 13; }
    }

    public override ValueBase CopyFrom(ValueBase source) {
        SetTag(source.GetTag());
        SetValue(source.BoxedValue);
        return this;
    }

    public override ValueBase Clone() {
        ObjectValue that = new ObjectValue();
        that.SetValue(this.content);
        that.SetTag(this.GetTag());
        return that;
    }

    object content { get; set; }
}
