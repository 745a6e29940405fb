// Plain stand-in for the material server's usage upload, which is not part of this code (see
// README.md, "Stand-ins"). Compiled into 001 (MaterialClient.csproj links it). It sends nothing,
// so its result is always a failed ClientOptions: not uploaded.
namespace MaterialClient.Log
{
    public static class DataFactory
    {
        public static ClientOptions UploadUsed(UsedUploadRequest request)
        {
            return new ClientOptions(false);
        }
    }
}
