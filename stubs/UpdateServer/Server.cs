// Working replacement of the toolbox's update server (see README.md, "stubs"): an HttpListener on
// 127.0.0.1 that answers a GET of a file name with that XML file from beside it, or 404.
// update.xml beside it holds the UpdateInfo (Version, ForceUpdate) that 006's UpdateChecker2 reads.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace UpdateServer
{
    public static class Server
    {
        /// <summary>Serves on the port given as the first argument until the process is stopped.</summary>
        public static void Main(string[] args)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("Update server on http://127.0.0.1:" + args[0] + "/");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string file = Path.Combine(AppContext.BaseDirectory, Path.GetFileName(context.Request.Url.AbsolutePath));
                if (file.EndsWith(".xml") && File.Exists(file))
                {
                    byte[] body = File.ReadAllBytes(file);
                    context.Response.ContentType = "text/xml; charset=utf-8";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
        }
    }
}
