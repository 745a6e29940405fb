using Microsoft.Win32;

namespace BrineNix.ToolBox.Common
{
    public enum RegistryType
    {
        CurrentUser
    }

    /// <summary>
    /// 登录程序与工具箱之间交接登录状态的注册表项
    /// </summary>
    public static class RegistryHelper
    {
        private const string RootPath = @"Software\BrineNix\";

        /// <summary>
        /// 读取值，不存在时为空字符串
        /// </summary>
        public static string GetRegistryValue(RegistryType type, string subKey, string name)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RootPath + subKey))
            {
                object value = key == null ? null : key.GetValue(name);
                return value == null ? string.Empty : value.ToString();
            }
        }

        /// <summary>
        /// 写入登录状态
        /// </summary>
        public static void WriteRegistry(string userId, string userName, bool isAutoLogin, bool isLogin, string token)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RootPath + "Login"))
            {
                key.SetValue("UserId", userId ?? string.Empty);
                key.SetValue("UserName", userName ?? string.Empty);
                key.SetValue("IsAutoLogin", isAutoLogin.ToString());
                key.SetValue("IsLogin", isLogin.ToString());
                key.SetValue("Token", token ?? string.Empty);
            }
        }
    }
}
