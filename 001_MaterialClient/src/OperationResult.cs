/// <summary>
/// Reports the outcome of an operation as a success flag, a message and a data string, each a
/// read-write property over a private backing property.
/// </summary>
public sealed class OperationResult {
    bool success { get; set; }

    string message { get; set; }

    string data { get; set; }

    public OperationResult() {}

    public bool Success {
        get { return this.success; }
        set { this.success = value; }
    }

    public string Message {
        get { return this.message; }
        set { this.message = value; }
    }

    public string Data {
        get { return this.data;}
        set { this.data= value;}
    }
}
