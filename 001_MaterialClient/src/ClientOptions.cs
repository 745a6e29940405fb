/// <summary>
/// Carries a success flag, an error message, a bb mode and a numeric Code. The constructor sets
/// success from its argument, which is true by default, and sets mode to its default value. The
/// error message starts as null and Code starts at zero.
/// </summary>
public sealed class ClientOptions {
    bb mode {get; set;}

    bool success { get; set; }

    string errorMessage { get; set; }

    public ClientOptions(bool isSuccess = true) {
        this.success = isSuccess;
        this.mode = default(bb);
    }

    public bb GetMode() {
        return mode;
    }

    public void SetMode(bb value) {
        mode = value;
    }

    public bool IsSuccess() {
        return this.success;
    }

    public void SetSuccess(bool value) {
        this.success = value;
    }

    public string GetErrorMessage() {
        return this.errorMessage;
    }

    public void SetErrorMessage(string value) {
        this.errorMessage = value;
    }

    /// <summary>The server's error code of a failed report; no readable call sets it.</summary>
    public int Code { get; set; }
}
