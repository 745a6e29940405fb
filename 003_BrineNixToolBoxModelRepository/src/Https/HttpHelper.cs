/*
 * Sends one form-encoded POST and hands back the raw response, which the caller must dispose.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace BrineNix.ToolBox.Https
{
    public static class HttpHelper
    {
        /// <summary>
        /// POST的表单请求: sends the parameters as application/x-www-form-urlencoded (UTF-8);
        /// a null timeout keeps the default one.
        /// </summary>
        public static HttpWebResponse PostHttpResponse(string url, int? timeout, IDictionary<string, string> parameters, string userAgent = null, CookieCollection cookies = null)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            // The value is in milliseconds, as HttpWebRequest.Timeout expects.
            if (timeout.HasValue)
                request.Timeout = timeout.Value;
            if (userAgent != null)
                request.UserAgent = userAgent;
            if (cookies != null)
            {
                // A container is made only when cookies are given, so without them no cookies from
                // the response are stored either.
                request.CookieContainer = new CookieContainer();
                request.CookieContainer.Add(cookies);
            }

            // Each key and value is encoded separately, so {a: "x y", b: "1&2"} becomes
            // a=x+y&b=1%262, and an empty dictionary sends an empty body.
            string form = string.Join("&", parameters.Select(p => WebUtility.UrlEncode(p.Key) + "=" + WebUtility.UrlEncode(p.Value)));
            byte[] data = Encoding.UTF8.GetBytes(form);
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }
            // GetResponse throws WebException for error statuses, so only responses without an
            // error status come back.
            return (HttpWebResponse)request.GetResponse();
        }
    }
}
