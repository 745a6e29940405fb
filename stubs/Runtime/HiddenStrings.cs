// Plain stand-in for the obfuscator runtime's string and resource tables (see README.md, "stubs").
// The hidden texts are not in the repository and are not decoded here: each call hands back the
// id's digits, so distinct ids stay distinct, and every hidden body runs nothing.
using System.IO;

public static class StringTable
{
    public static string aor(int id) { return id.ToString(); }
}

public static class ResourceStrings
{
    public static string md(int id) { return id.ToString(); }

    public static string GetString(int id) { return id.ToString(); }
}

public static class Messages
{
    public static string afc(int id) { return id.ToString(); }
}

public static class ResourceProvider
{
    public static Stream GetResourceStream() { return Stream.Null; }

    public static RemoteInvoker GetSharedStore() { return new RemoteInvoker(); }
}

public static class ResourceHost
{
    public static Stream GetResourceStream() { return Stream.Null; }

    public static RemoteInvoker GetLogger() { return new RemoteInvoker(); }
}

/// <summary>Runs no hidden body: the calls that return a value return null, the others return at once.</summary>
public sealed class RemoteInvoker
{
    public object Invoke(Stream stream, string key, object[] args) { return null; }

    public object nv(Stream stream, string key, object[] args) { return null; }

    public void crv(Stream stream, string key, object[] args) { }

    public void Run(Stream stream, string key, object[] args) { }

    public void DefaultSource(Stream stream, string key, object[] args) { }

    public object SourceStatus(Stream stream, string key, object[] args) { return null; }

    public void SyncProcessWindowOpenUrl(Stream stream, string key, object[] args) { }
}
