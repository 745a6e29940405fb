/*
 * A response envelope with a success flag, a message, and the payload as raw text in Data.
 */
namespace MaterialClient.Net
{
    public class HttpResponseBase
    {
        public HttpResponseBase()
        {
        }

        public bool Success { get; set; }
        public string Message { get; set; }
        public string Data { get; set; }
    }
}
