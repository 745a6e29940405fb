/// <summary>
/// A tag with kind byte 2 that groups a name, a flags byte, single first and last ValueHolder
/// entries, and two ValueHolder arrays named items and extras. IsVisible reads the flag bit with
/// value 1 and IsSealed the bit with value 2, so flags 3 sets both and flags 2 only sealed; other
/// bits are not read here. Every accessor stores or returns the reference exactly as given.
/// </summary>
internal sealed class CompositeTag : ByteTagBase {
    public CompositeTag() {
    }

    public byte GetFlags() {
        return this.flags;
    }

    public void SetFlags(byte value) {
        this.flags = value;
    }

    public bool IsSealed() {
        return ((this.GetFlags() & 2) != 0);
    }

    public bool IsVisible() {
        return ((this.GetFlags() & 1) != 0);
    }

    public ValueHolder GetFirst() {
        return this.first;
    }

    public void SetFirst(ValueHolder value) {
        this.first = value;
    }

    public string GetName() {
        return this.name;
    }

    public void SetName(string value) {
        this.name = value;
    }

    public ValueHolder[] GetItems() {
        return this.items;
    }

    public void SetItems(ValueHolder[] value) {
        this.items = value;
    }

    public ValueHolder[] GetExtras() {
        return this.extras;
    }

    public void SetExtras(ValueHolder[] value) {
        this.extras = value;
    }

    public ValueHolder GetLast() {
        return this.last;
    }

    public void SetLast(ValueHolder value) {
        this.last = value;
    }

    public override byte GetTag() {
        return 2;
    }

    byte flags { get; set; }

   ValueHolder first { get; set; }

    string name { get; set; }

    ValueHolder[] items { get; set; }

    ValueHolder[] extras { get; set; }

    ValueHolder last { get; set; }
}
