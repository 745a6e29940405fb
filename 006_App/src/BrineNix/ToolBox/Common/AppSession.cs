/*
 * Keeps the toolbox session that the whole program shares, and reads appSettings once, when the
 * class is first used. LoadLogin copies the login program's registry handoff into the one
 * AppConfig instance and into Values and Items. The user and the token are there only after it has
 * returned true.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;

namespace BrineNix.ToolBox.Common
{
    /// <summary>
    /// 工具箱的会话：登录程序交接的用户与令牌，以及程序设置
    /// </summary>
    public static class AppSession
    {
        /// <summary>
        /// 程序设置（ToolBox.dll.config 的 appSettings）
        /// </summary>
        public static NameValueCollection Settings = ConfigurationManager.AppSettings;

        /// <summary>
        /// 加密的升级地址：PublicAddr1 正式，PublicAddr2 测试
        /// </summary>
        public static Dictionary<string, string> Public_UpdateCodeDic = new Dictionary<string, string>
        {
            { "PublicAddr1", Settings["PublicAddr1"] },
            { "PublicAddr2", Settings["PublicAddr2"] }
        };

        /// <summary>
        /// After a successful LoadLogin, this holds the user id under "UserId".
        /// </summary>
        public static Dictionary<string, object> Values = new Dictionary<string, object>();

        /// <summary>
        /// After a successful LoadLogin, this holds the login token under "token".
        /// </summary>
        public static Dictionary<string, string> Items = new Dictionary<string, string>();

        /// <summary>
        /// 登录由登录程序完成，它把登录状态写入注册表 "Login"。
        /// 已登录时取出用户与令牌并返回 true。
        /// </summary>
        public static bool LoadLogin()
        {
            // When IsLogin doesn't read as true, nothing is copied, so any earlier user fields and
            // entries stay as they were.
            if (!RegistryHelper.GetRegistryValue(RegistryType.CurrentUser, "Login", "IsLogin").ToBool())
            {
                return false;
            }
            // GetCurrentUser and GetInstance hand back the same object, so callers of either see
            // these fields.
            AppConfig user = AppConfig.GetCurrentUser();
            user.ID = RegistryHelper.GetRegistryValue(RegistryType.CurrentUser, "Login", "UserId");
            user.UserName = RegistryHelper.GetRegistryValue(RegistryType.CurrentUser, "Login", "UserName");
            user.UnionId = RegistryHelper.GetRegistryValue(RegistryType.CurrentUser, "Login", "UnionId");
            Values["UserId"] = user.ID;
            Items["token"] = RegistryHelper.GetRegistryValue(RegistryType.CurrentUser, "Login", "Token");
            return true;
        }
    }
}
