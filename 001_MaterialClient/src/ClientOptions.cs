public sealed class ClientOptions {
    bb mode {get; set;}

    bool enabled { get; set; }

    string endpoint { get; set; }

    public ClientOptions(bool isEnabled = true) {
        this.enabled = isEnabled;
        this.mode = default(bb);
    }

    public bb GetMode() {
        return mode;
    }

    public void SetMode(bb value) {
        mode = value;
    }

    public bool GetEnabled() {
        return this.enabled;
    }

    public void SetEnabled(bool value) {
        this.enabled = value;
    }

    public string GetEndpoint() {
        return this.endpoint;
    }

    public void SetEndpoint(string value) {
        this.endpoint = value;
    }

    /// <summary>The server's error code of a failed report; no readable call sets it.</summary>
    public int Code { get; set; }
}
