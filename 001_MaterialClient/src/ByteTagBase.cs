/// <summary>
/// Abstract base for tag types; each subclass returns its kind as a byte from GetTag.
/// </summary>
abstract class ByteTagBase {
    public abstract byte GetTag();
}
