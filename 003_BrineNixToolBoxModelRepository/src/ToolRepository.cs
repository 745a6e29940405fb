/*
 * Wraps each call to the tool box server in Task.Run, so callers can await a blocking HTTP POST
 * without tying up their own thread, and also reads and writes a local encrypted history of tools.
 * Each remote method decrypts the base URL it is given, appends an endpoint path, posts a string
 * dictionary through HttpHelper.PostHttpResponse, reads the body as UTF-8 and deserializes the
 * JSON into a result type with the shared serializer. Several methods catch exceptions and return
 * a result with status false and info set to the message. GetNewNum, GetToolDetails, SendError and
 * GetErrorInfo let exceptions reach the awaiting caller instead. LoadHistory and SaveHistory share
 * the file AppData/local/history.data under the current directory: SaveHistory writes encrypted
 * JSON, and LoadHistory reverses those steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using BrineNix.ToolBox.Model.Data;
using System.Net;
using System.IO;
using System.Web.Script.Serialization;
using BrineNix.ToolBox.Model.Entity;
using BrineNix.ToolBox.Https;
using BrineNix.ToolBox.Common;

namespace BrineNix.ToolBox.Model.Repository
{
    /// <summary>
    /// Has only static members; the only shared state is the serializer field below.
    /// </summary>
    public class ToolRepository
    {


        /// <summary>
        /// One JavaScriptSerializer instance is used by every method, including calls that run at
        /// the same time on different pool threads.
        /// </summary>
        private static JavaScriptSerializer json = new JavaScriptSerializer();

        /// <summary>
        /// 接收服务器发送的工具大全
        /// </summary>
        public static async Task<ToolKits> GetAllTool(string token, string TKUrl)
        {
            // The whole request runs on a thread-pool thread, so the blocking PostHttpResponse and
            // ReadToEnd never run on the caller's thread; the awaited value is the ToolKits built
            // inside.
            return await Task.Run(() =>
            {
                // Created before the try so the catch can fill it; on failure the caller gets
                // status false, info holding the exception message and Tools left at its default.
                ToolKits tools = new ToolKits();
                try
                {
                    // The base URL arrives encrypted and Decrypt must succeed before the endpoint
                    // path from the resource strings is appended; a failure here also ends in the
                    // catch.
                    string url = EncryptHelper.Decrypt(TKUrl) + Resources.Resource.ToolPackage;
                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add(Resources.ResJson.Keys.token, token);

                    // Only the dictionary carries data; the null arguments are passed to
                    // HttpHelper as they are.
                    HttpWebResponse myResp = HttpHelper.PostHttpResponse(url, null, param, null, null);
                    using (StreamReader sr = new StreamReader(myResp.GetResponseStream(), Encoding.GetEncoding("UTF-8")))
                    {
                        string html = sr.ReadToEnd();

                        // DataResult is an intermediate shape: only status and then either Tools
                        // or info are copied into the ToolKits, and any other fields of the reply
                        // are dropped.
                        DataResult dataResults = json.Deserialize<DataResult>(html);

                        tools.status = dataResults.status;

                        // The status from the server chooses which single field is taken: the tool
                        // list on success, the message on failure.
                        if (tools.status)
                            tools.Tools = dataResults.Tools;
                        else
                            tools.info = dataResults.info;
                    }

                }
                catch (Exception ex)
                {
                    tools.status = false;
                    tools.info = ex.Message;
                }
                return tools;
            });
        }

        /// <summary>
        /// Follows the same flow as GetAllTool against a different endpoint resource, but builds
        /// the URL and parameters before the try. So a failing Decrypt throws out of the task to
        /// the awaiting caller instead of becoming a failed ToolKits.
        /// </summary>
        public static async Task<ToolKits> GetTools(string token, string TKUrl)
        {
            return await Task.Run(() =>
            {
                ToolKits tools = new ToolKits();
                string url = EncryptHelper.Decrypt(TKUrl) + Resources.Resource.ToolPackages;
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add(Resources.ResJson.Keys.token, token);
                try
                {
                    HttpWebResponse myResp = HttpHelper.PostHttpResponse(url, null, param, null, null);
                    using (StreamReader sr = new StreamReader(myResp.GetResponseStream(), Encoding.GetEncoding("UTF-8")))
                    {
                        string html = sr.ReadToEnd();

                        DataResult dataResults = json.Deserialize<DataResult>(html);

                        tools.status = dataResults.status;

                        if (tools.status)
                            tools.Tools = dataResults.Tools;
                        else
                            tools.info = dataResults.info;
                    }

                }
                catch (Exception ex)
                {
                    tools.status = false;
                    tools.info = ex.Message;
                }
                return tools;
            });
        }




        /// <summary>
        /// 获取名人作品
        /// </summary>
        public static async Task<WorksViewResult> GetWorksView(string pageSize, string loginUserId, string RequestToolsUrl)
        {
            return await Task.Run(() =>
            {
                // On a successful parse this instance is replaced by the server's object, so the
                // catch writes into whichever object result points to at that moment.
                WorksViewResult result = new WorksViewResult();
                try
                {

                    // The endpoint path here is a string literal rather than a resource value,
                    // joined to the decrypted base by plain concatenation.
                    string url = EncryptHelper.Decrypt(RequestToolsUrl) + "api/tool/famous";

                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add("page_size", pageSize);
                    // login_user_id is sent only for a non-empty id, so a caller without a login
                    // posts page_size alone.
                    if (!string.IsNullOrEmpty(loginUserId))
                    {
                        param.Add("login_user_id", loginUserId);
                    }

                    // This overload takes 20000 as its second argument, where the token-based
                    // calls pass null.
                    HttpWebResponse myResp = HttpHelper.PostHttpResponse(url, 20000, param);
                    using (StreamReader sr = new StreamReader(myResp.GetResponseStream(), Encoding.GetEncoding("UTF-8")))
                    {
                        string html = sr.ReadToEnd();

                        result = json.Deserialize<WorksViewResult>(html);
                    }

                }
                catch (Exception ex)
                {
                    result.info = ex.Message;
                    result.status = false;
                }
                return result;
            });

        }

        /// <summary>
        /// Posts the token and the search keyword together; the ToolSearch returned is the server's
        /// JSON as parsed, or a fresh one with status false and the message if anything throws.
        /// </summary>
        public static async Task<ToolSearch> GetSearchTools(string token, string keyword, string TKUrl)
        {
            return await Task.Run(() =>
            {
                ToolSearch result = new ToolSearch();
                try
                {
                    string serviceURL = EncryptHelper.Decrypt(TKUrl) + Resources.Resource.searchTool;

                    Dictionary<string, string> paras = new Dictionary<string, string>();
                    paras.Add(Resources.ResJson.Keys.token, token);
                    paras.Add(Resources.ResJson.Keys.keyword, keyword);
                    HttpWebResponse myResp = HttpHelper.PostHttpResponse(serviceURL, null, paras);
                    using (StreamReader sr = new StreamReader(myResp.GetResponseStream(), Encoding.GetEncoding("UTF-8")))
                    {
                        string html = sr.ReadToEnd();

                        result = json.Deserialize<ToolSearch>(html);

                    }
                }
                catch (Exception e)
                {
                    result.status = false;
                    result.info = e.Message;
                }
                return result;
            });

        }


        /// <summary>
        /// 获取任务是否有数据
        /// </summary>
        public static async Task<TasksResult> GetTaskList(string RequestToolsUrl)
        {
            // Sends an empty parameter dictionary, so the request depends only on the decrypted
            // URL.
            return await Task.Run(() =>
            {
                TasksResult result = new TasksResult();
                try
                {
                    string url = EncryptHelper.Decrypt(RequestToolsUrl) + "api/task/hint";

                    Dictionary<string, string> param = new Dictionary<string, string>();
                    HttpWebResponse myResp = HttpHelper.PostHttpResponse(url, 20000, param);
                    using (StreamReader sr = new StreamReader(myResp.GetResponseStream(), Encoding.GetEncoding("UTF-8")))
                    {
                        string html = sr.ReadToEnd();

                        result = json.Deserialize<TasksResult>(html);
                        // OrderBy sorts false before true, and the key is !isread, so read entries
                        // come first and unread ones last. OrderBy is stable, so [unread A, read
                        // B, unread C, read D] becomes [B, D, A, C]. If Data is null this call
                        // throws, and the catch turns that into status false.
                        result.Data = result.Data.OrderBy(i => !i.isread).ToList();
                    }

                }
                catch (Exception ex)
                {
                    result.info = ex.Message;
                    result.status = false;
                }
                return result;
            });
        }

        /// <summary>
        /// 获取评论列表
        /// </summary>
        public static async Task<CommentsResult> GetCommentList(string RequestToolsUrl, Guid memberId, string date)
        {
            // memberId is sent in Guid.ToString()'s default hyphenated form, and date is passed
            // through unchanged, with no format check.
            return await Task.Run(() =>
            {
                CommentsResult result = new CommentsResult();
                try
                {
                    string url = EncryptHelper.Decrypt(RequestToolsUrl) + "/api/task/comments";

                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add("member_id", memberId.ToString());
                    param.Add("date", date);
                    HttpWebResponse myResp = HttpHelper.PostHttpResponse(url, 20000, param);
                    using (StreamReader sr = new StreamReader(myResp.GetResponseStream(), Encoding.GetEncoding("UTF-8")))
                    {
                        string html = sr.ReadToEnd();

                        result = json.Deserialize<CommentsResult>(html);

                    }

                }
                catch (Exception ex)
                {
                    result.info = ex.Message;
                    result.status = false;
                }
                return result;
            });

        }

        /// <summary>
        /// 返回工具个数
        /// </summary>
        public static async Task<ToolNumResult> GetToolNum(string token, string TKUrl)
        {
            // Posts the token plus a userType value derived from the current day; the
            // ToolNumResult comes straight from the server's JSON, or carries status false and the
            // message on failure.
            return await Task.Run(() =>
            {
                ToolNumResult result = new ToolNumResult();
                try
                {

                    string url = EncryptHelper.Decrypt(TKUrl) + Resources.Resource.ToolNum;
                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add(Resources.ResJson.Keys.token, token);
                    // The value is the local day of the month modulo 10, always 0 to 9: the 23rd
                    // gives "3", and the 10th, 20th and 30th give "0". GetErrorInfo computes it
                    // the same way.
                    param.Add(Resources.ResJson.Keys.userType, (System.DateTime.Now.Day % 10).ToString());

                    HttpWebResponse myResp = HttpHelper.PostHttpResponse(url, null, param);
                    using (StreamReader sr = new StreamReader(myResp.GetResponseStream(), Encoding.GetEncoding("UTF-8")))
                    {
                        string html = sr.ReadToEnd();

                        result = json.Deserialize<ToolNumResult>(html);
                    }
                }
                catch (Exception e)
                {
                    result.status = false;
                    result.info = e.Message;
                }
                return result;
            });
        }

        /// <summary>
        /// 服务器最新上传的id
        /// </summary>
        public static async Task<UploadCheckResult> GetNewNum(string token, string TKUrl)
        {
            // Unlike GetToolNum, failures are not turned into a result; the catch rethrows, so the
            // exception surfaces when the caller awaits the task.
            return await Task.Run(() =>
            {
                UploadCheckResult result = new UploadCheckResult();
                try
                {
                    string url = EncryptHelper.Decrypt(TKUrl) + Resources.Resource.UploadCheck;

                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add(Resources.ResJson.Keys.token, token);

                    HttpWebResponse resp = HttpHelper.PostHttpResponse(url, null, param);

                    // Encoding.UTF8 decodes the body the same way as the
                    // Encoding.GetEncoding("UTF-8") readers elsewhere in this class.
                    using (StreamReader sr = new StreamReader(resp.GetResponseStream(), Encoding.UTF8))
                    {
                        string html = sr.ReadToEnd();
                        result = json.Deserialize<UploadCheckResult>(html);
                    }
                }
                catch (Exception e) { throw e; }
                return result;
            });


        }



        /// <summary>
        /// Returns an empty list when the history file is missing, and also when reading,
        /// decrypting or parsing it fails, because the catch discards the error.
        /// </summary>
        public static async Task<List<Tool>> LoadHistory()
        {
            return await Task.Run(() =>
            {
                var history = new List<Tool>();
                // The path is built from Environment.CurrentDirectory, not the executable's
                // folder, so the file found depends on the working directory; it must match the
                // path SaveHistory writes.
                string path = Path.Combine(Environment.CurrentDirectory, "AppData", "local", "history.data");
                FileInfo fi = new FileInfo(path);
                if (fi.Exists)
                {
                    try
                    {
                        using (StreamReader sr = new StreamReader(path, Encoding.GetEncoding("UTF-8")))
                        {
                            // The read is started asynchronously and then waited on through
                            // Result, so the pool thread still blocks until the whole file is
                            // read.
                            var jsonResult = sr.ReadToEndAsync();
                            //解密
                            string decryptStr = EncryptHelper.Decrypt(jsonResult.Result);
                            history = json.Deserialize<List<Tool>>(decryptStr);
                        }
                    }
                    catch (Exception e) { }
                }
                return history;
            });
        }
        /// <summary>
        /// Runs synchronously on the caller's thread, unlike the other members. Directory creation,
        /// serialization and encryption happen outside the try, so their errors reach the caller,
        /// while errors while writing the file are swallowed.
        /// </summary>
        public static void SaveHistory(List<Tool> tools)
        {
            string path = Path.Combine(Environment.CurrentDirectory, "AppData", "local");
            // Creates AppData/local on first save so that the StreamWriter below can open a file
            // inside it.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            string json_string = json.Serialize(tools);
            string encrypted = EncryptHelper.Encrypt(json_string);
            try
            {
                // append is false, so each save replaces the whole file with the current list
                // rather than adding to it.
                using (StreamWriter wr = new StreamWriter(Path.Combine(path, "history.data"), false, Encoding.GetEncoding("UTF-8")))
                {
                    wr.Write(encrypted);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 根据工具id获取工具详情
        /// </summary>
        public static async Task<ToolDetails> GetToolDetails(string toolId, string TKUrl)
        {

            return await Task.Run(() =>
            {
                // Builds a fresh ToolDetails and copies fields one by one from the parsed reply;
                // any property not listed below keeps its default value.
                ToolDetails detail = new ToolDetails();
                try
                {
                    string serviceURL = EncryptHelper.Decrypt(TKUrl) + Resources.Resource.ToolDetail;
                    Dictionary<string, string> paras = new Dictionary<string, string>();
                    paras.Add(Resources.ResJson.Keys.id, toolId);
                    HttpWebResponse myResp = HttpHelper.PostHttpResponse(serviceURL, null, paras);
                    using (StreamReader sr = new StreamReader(myResp.GetResponseStream(), Encoding.UTF8))
                    {
                        string html = sr.ReadToEnd();

                        // If the reply parses to null, the first copy below throws, and that
                        // exception is rethrown to the caller like any other failure.
                        ToolDetails dataResults = json.Deserialize<ToolDetails>(html);

                        detail.ID = dataResults.ID;
                        detail.Name = dataResults.Name;
                        detail.Username = dataResults.Username;
                        detail.Ico = dataResults.Ico;
                        detail.Is_original = dataResults.Is_original;
                        detail.Author = dataResults.Author;
                        detail.Update_time = dataResults.Update_time;
                        detail.Category = dataResults.Category;
                        detail.Star = dataResults.Star;
                        detail.Zan = dataResults.Zan;
                        detail.Summary = dataResults.Summary;
                        detail.Comment_num = dataResults.Comment_num;
                        detail.J_url = dataResults.J_url;
                        detail.Total_using = dataResults.Total_using;
                    }

                }
                catch (Exception ex)
                {
                    // throw rethrows the original exception unchanged, so no failed-result object
                    // is produced here; the awaiting caller sees the error.
                    throw;
                }

                return detail;
            });
        }



        /// <summary>
        /// 获取客户端token
        /// </summary>
        public static async Task<ClientTokenResult> GetClientToken(string token, string TKUrl)
        {
            // Posts the token and returns the server's ClientTokenResult; returning from inside
            // the using disposes the reader before the value leaves the task.
            return await Task.Run(() =>
            {
                ClientTokenResult result = new ClientTokenResult();
                try
                {

                    string url = EncryptHelper.Decrypt(TKUrl) + Resources.Resource.GetToken;
                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add(Resources.ResJson.Keys.token, token);
                    HttpWebResponse myResp = HttpHelper.PostHttpResponse(url, null, param);
                    using (StreamReader sr = new StreamReader(myResp.GetResponseStream(), Encoding.GetEncoding("UTF-8")))
                    {
                        string html = sr.ReadToEnd();
                        return json.Deserialize<ClientTokenResult>(html);
                    }

                }
                catch (Exception ex)
                {
                    // On any failure a new ClientTokenResult is returned with status false and the
                    // exception message in info.
                    result = new ClientTokenResult();
                    result.info = ex.Message;
                    result.status = false;
                    return result;
                }
            });

        }


        /// <summary>
        /// Posts the token and an error message, then returns the server's reply parsed as a
        /// ClientTokenResult. The URL is built outside the try, and the catch only rethrows
        /// WebException, so every failure reaches the awaiting caller.
        /// </summary>
        public static async Task<ClientTokenResult> SendError(string token, string msg, string TKUrl)
        {
            return await Task.Run(() =>
            {
                string url = EncryptHelper.Decrypt(TKUrl) + Resources.Resource.ErrorInfo;
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add(Resources.ResJson.Keys.token, token);
                param.Add(Resources.ResJson.Keys.msg, msg);
                try
                {
                    HttpWebResponse myResp = HttpHelper.PostHttpResponse(url, null, param);
                    using (StreamReader sr = new StreamReader(myResp.GetResponseStream(), Encoding.GetEncoding("UTF-8")))
                    {
                        string html = sr.ReadToEnd();

                        return json.Deserialize<ClientTokenResult>(html);
                    }

                }
                catch (WebException ex)
                {
                    throw ex;
                }
            });

        }

        /// <summary>
        /// 获取工具的id
        /// </summary>
        public static async Task<ToolCodeResult> GetErrorInfo(string token, String usingId, String toolId, string TKUrl)
        {
            // Posts the token, usingId, toolId and the day-based userType to the ToolCode endpoint
            // and returns the parsed ToolCodeResult. It has no try, so network, decryption and
            // parse errors all surface when the task is awaited.
            return await Task.Run(() =>
            {
                string url = EncryptHelper.Decrypt(TKUrl) + Resources.Resource.ToolCode;
                Dictionary<string, string> param = new Dictionary<string, string>();

                param.Add(Resources.ResJson.Keys.token, token);
                param.Add(Resources.ResJson.Keys.userNum, usingId);
                param.Add(Resources.ResJson.Keys.id, toolId);
                // Uses the same day-of-month modulo 10 value as GetToolNum, so both calls on the
                // same day send the same userType.
                param.Add(Resources.ResJson.Keys.userType, (System.DateTime.Now.Day % 10).ToString());

                HttpWebResponse myResp = HttpHelper.PostHttpResponse(url, null, param);
                using (StreamReader sr = new StreamReader(myResp.GetResponseStream(), Encoding.GetEncoding("UTF-8")))
                {
                    string html = sr.ReadToEnd();

                    return json.Deserialize<ToolCodeResult>(html);
                }
            });

        }

    }
}
