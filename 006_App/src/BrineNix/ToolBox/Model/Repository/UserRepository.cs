using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;
using BrineNix.ToolBox.Common;
using BrineNix.ToolBox.Https;
using BrineNix.ToolBox.Model.Data;

namespace BrineNix.ToolBox.Model.Repository
{
    public class UserRepository
    {
        /// <summary>
        /// 通知服务器该用户已退出登录；失败时返回 false
        /// </summary>
        public static bool UserSignOut(string userName, string token)
        {
            try
            {
                string url = EncryptHelper.Decrypt(AppSession.Settings["RequestToolsUrl"]) + "api/user/logout";
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("user_name", userName);
                param.Add("token", token);
                HttpWebResponse myResp = HttpHelper.PostHttpResponse(url, null, param);
                using (StreamReader sr = new StreamReader(myResp.GetResponseStream(), Encoding.UTF8))
                {
                    return new JavaScriptSerializer().Deserialize<Result>(sr.ReadToEnd()).status;
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.GetInstance().LogException(ex);
                return false;
            }
        }
    }
}
