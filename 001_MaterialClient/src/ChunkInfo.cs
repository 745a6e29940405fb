/// <summary>
/// Describes one chunk by its size and by whether it is encrypted, using plain get and set methods
/// with no validation.
/// </summary>
internal sealed class ChunkInfo {
    public ChunkInfo() {
    }

    int size { get; set; }

    bool encrypted { get; set; }

    public int GetSize() {
        return this.size;
    }

    public void SetSize(int value) {
        this.size = value;
    }

    public bool IsEncrypted() {
        return this.encrypted;
    }

    public void SetEncrypted(bool value) {
        this.encrypted = value;
    }
}
