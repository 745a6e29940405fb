// Plain stand-in for the obfuscator runtime's half of 001's ByteBuffer (see README.md, "stubs"):
// the bytes are stored as they are, with no transform.
internal sealed partial class ByteBuffer
{
    private static byte ReadTransform(byte value, int index) { return value; }

    private static byte WriteTransform(byte value, int index) { return value; }
}
