/// <summary>
/// Holds the metadata of one archive entry: a file name, an offset and a length, a flags byte, and
/// arrays of ChunkInfo and of b. Each value has plain get and set methods with no checks.
/// IsCompressed tests the bit with value 4, so a flags byte of 6 counts as compressed and 3 does
/// not.
/// </summary>
internal sealed class ArchiveEntry {
    string fileName { get; set; }

    ChunkInfo[] chunks { get; set; }

    int length { get; set; }

    int offset { get; set; }

    byte flags { get; set; }

    b[] blocks { get; set; }
    public ArchiveEntry() {
    }

    public b[] GetBlocks() {
        return this.blocks;
    }

    public void SetBlocks(b[] value) {
        this.blocks = value;
    }

    public ChunkInfo[] GetChunks() {
        return this.chunks;
    }

    public void SetChunks(ChunkInfo[] value) {
        this.chunks = value;
    }

    public string GetFileName() {
        return this.fileName;
    }

    public void SetFileName(string value) {
        this.fileName = value;
    }

    public int GetOffset() {
        return this.offset;
    }

    public void SetOffset(int value) {
        this.offset = value;
    }

    public int GetLength() {
        return this.length;
    }

    public void SetLength(int value) {
        this.length = value;
    }

    public byte GetFlags() {
        return this.flags;
    }

    public void SetFlags(byte value) {
        this.flags = value;
    }

    public bool IsCompressed() {
        return ((this.GetFlags() & 4) != 0);
    }
}
