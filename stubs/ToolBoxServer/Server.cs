// Working replacement of the toolbox server that ToolRepository (003) posts to (see README.md,
// "stubs"): an HttpListener on 127.0.0.1 that keeps tools, works, tasks and comments in a JSON
// data file (toolbox.json beside it) and answers each path from the posted form, in the shapes
// ToolRepository reads. Client tokens, tool uses and error reports are written back to the file.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Entity;
using Newtonsoft.Json;

namespace ToolBoxServer
{
    public class ToolBoxData
    {
        public List<ToolDetails> tools { get; set; }

        public List<Tool> works { get; set; }

        public List<TaskDetails> tasks { get; set; }

        public List<Comment> comments { get; set; }

        public Dictionary<string, string> clients { get; set; }

        public List<string> errors { get; set; }
    }

    public class Comment
    {
        public string member_id { get; set; }

        public string date { get; set; }

        public string text { get; set; }
    }

    public class Server
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string dataFile;
        private readonly ToolBoxData data;

        public Server(int port, string dataFile)
        {
            this.dataFile = dataFile;
            data = JsonConvert.DeserializeObject<ToolBoxData>(File.ReadAllText(dataFile));
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        /// <summary>Serves on the port given as the first argument until the process is stopped.</summary>
        public static void Main(string[] args)
        {
            new Server(int.Parse(args[0]), Path.Combine(AppContext.BaseDirectory, "toolbox.json")).Start();
            Console.WriteLine("Toolbox server on http://127.0.0.1:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            Task.Run(Serve);
        }

        public void Stop()
        {
            listener.Close();
        }

        /// <summary>One request at a time, so the data needs no locks.</summary>
        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }

                NameValueCollection form;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    form = HttpUtility.ParseQueryString(reader.ReadToEnd());

                object answer = Answer(context.Request.Url.AbsolutePath.Trim('/'), form);
                if (answer == null)
                {
                    context.Response.StatusCode = 404;
                }
                else
                {
                    byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer));
                    context.Response.ContentType = "application/json; charset=utf-8";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                context.Response.Close();
            }
        }

        /// <summary>The reply to a path, or null where there is none (unknown path or tool id).</summary>
        private object Answer(string path, NameValueCollection form)
        {
            string token = form["token"];
            if (token == "")
                return new Result { info = "token is empty" };
            ToolDetails tool = data.tools.FirstOrDefault(t => t.ID.ToString() == form["id"]);

            switch (path)
            {
                case "api/tool/all":
                case "api/tool/list":
                    return new DataResult { status = true, Tools = AsTools(data.tools) };
                case "api/tool/search":
                    string keyword = form["keyword"] ?? "";
                    return new ToolSearch { status = true, Tools = AsTools(data.tools.Where(t => (t.Name + " " + t.Summary).Contains(keyword, StringComparison.OrdinalIgnoreCase))) };
                case "api/tool/num":
                    return new ToolNumResult { status = true, info = data.tools.Count.ToString() };
                case "api/tool/newest":
                    return new UploadCheckResult { status = true, info = data.tools.Max(t => t.ID).ToString() };
                case "api/tool/detail":
                    return tool;
                case "api/tool/code":
                    if (tool == null)
                        return new ToolCodeResult { info = "no tool " + form["id"] };
                    tool.Total_using++;
                    Save();
                    return new ToolCodeResult { status = true, info = tool.Total_using.ToString() };
                case "api/client/token":
                    if (!data.clients.ContainsKey(token))
                    {
                        data.clients[token] = Guid.NewGuid().ToString("N");
                        Save();
                    }
                    return new ClientTokenResult { status = true, info = data.clients[token] };
                case "api/client/error":
                    data.errors.Add(token + ": " + form["msg"]);
                    Save();
                    return new ClientTokenResult { status = true };
                case "api/tool/famous":
                    int size;
                    if (!int.TryParse(form["page_size"], out size))
                        return new WorksViewResult { info = "page_size is not a number" };
                    return new WorksViewResult { status = true, Data = data.works.Take(size).ToList() };
                case "api/task/hint":
                    return new TasksResult { status = true, Data = data.tasks };
                case "api/task/comments":
                    return new CommentsResult { status = true, info = data.comments.Count(c => c.member_id == form["member_id"] && c.date == form["date"]).ToString() };
            }
            return null;
        }

        private static List<Tool> AsTools(IEnumerable<ToolDetails> tools)
        {
            return tools.Select(t => new Tool { Name = t.Name, Summary = t.Summary }).ToList();
        }

        private void Save()
        {
            File.WriteAllText(dataFile, JsonConvert.SerializeObject(data, Formatting.Indented));
        }
    }
}
