using System;
using BrineNix.ToolBox.Common;

/// <summary>
/// 配置文件位置与当前用户
/// </summary>
public sealed class AppConfig
{
    /// <summary>
    /// 程序的 ini 文件（启动模式、自启动、阅读行、资讯提醒时间）
    /// </summary>
    public static string AppIniFile = Environment.CurrentDirectory + @"\App.ini";

    public static string IniFilePath = AppIniFile;

    /// <summary>
    /// 设置面板的 ini 文件（节 "基础设置"），也存放升级相关的键
    /// </summary>
    public static string ConfigFile = Environment.CurrentDirectory + @"\Config.ini";

    public static string BARCODESCAN_PROGRAM_CONFIG_FULL_PATH = ConfigFile;

    /// <summary>
    /// 升级相关键所在的节
    /// </summary>
    public const string CONFIGPREVIEW = "Preview";

    /// <summary>
    /// 隐藏的字符串：与运行时替身给出的一样，只是其 id 的数字
    /// </summary>
    public static string s_string124 = "124";

    private static readonly AppConfig instance = new AppConfig();

    /// <summary>
    /// 当前用户，由 AppSession.LoadLogin 从登录程序的交接中填入
    /// </summary>
    public string ID;
    public string UserName;
    public string UnionId;

    public static AppConfig GetInstance()
    {
        return instance;
    }

    public static AppConfig GetCurrentUser()
    {
        return instance;
    }

    /// <summary>
    /// 设置面板中的保存路径
    /// </summary>
    public static string GetSavePath()
    {
        return IniFileHelper.ReadFileKeyContent("基础设置", "保存路径", ConfigFile);
    }
}
