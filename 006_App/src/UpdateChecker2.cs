using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using BrineNix.ToolBox.Common;

/// <summary>
/// 升级帮助类
/// </summary>
public sealed class UpdateChecker2
{
    /// <summary>
    /// 强制升级
    /// </summary>
    public static bool UpdateAvailable = false;
    /// <summary>
    /// 最新版本
    /// </summary>
    public static string LatestVersion = string.Empty;

    /// <summary>
    /// 升级地址
    /// </summary>
    private static string UpdateAddr_Path = string.Empty;

    /// <summary>
    /// 检查系统是否有升级程序
    /// 分测试服务器及正式服务器
    /// </summary>
    /// <returns></returns>
    public static async Task<bool> CheckForUpdateAsync(string cpath)
    {
        UpdateChecker2.LatestVersion = string.Empty;
        bool result = false;
        string version = string.Empty;
        var previewUrl = IniFileHelper.ReadFileKeyContent(AppConfig.CONFIGPREVIEW, "UpdateServerUrl", AppConfig.BARCODESCAN_PROGRAM_CONFIG_FULL_PATH);
        UpdateAddr_Path = EncryptHelper.Decrypt(AppSession.Public_UpdateCodeDic["PublicAddr1"]);
        if (!string.IsNullOrWhiteSpace(previewUrl) && bool.Parse(previewUrl))
        {
            UpdateAddr_Path = EncryptHelper.Decrypt(AppSession.Public_UpdateCodeDic["PublicAddr2"]);
        }
        if (!string.IsNullOrWhiteSpace(cpath))
        {
            UpdateAddr_Path = EncryptHelper.Decrypt(cpath);
        }

        Version localVer = Assembly.GetExecutingAssembly().GetName().Version;
        using var client = new HttpClient();
        using var response1 = await client.GetAsync(UpdateAddr_Path);
        if (response1.IsSuccessStatusCode)
        {
            Stream resStream = await response1.Content.ReadAsStreamAsync();

            ///读取完整消息
            var resMessage = "";
            var read = new StreamReader(resStream, Encoding.GetEncoding("UTF-8"));
            resMessage = read.ReadToEnd();
            read.Close();
            resStream.Close();
            var xdoc = XDocument.Parse(resMessage);

            var xele = xdoc.Element("UpdateInfo");
            version = xele.Element("Version").Value;
            bool.TryParse(xele.Element("ForceUpdate").Value, out UpdateAvailable);
            if (!string.IsNullOrEmpty(version))
            {
                Version newVer = Version.Parse(version);

                //强制升级
                if (UpdateAvailable)
                {
                    if (newVer != localVer)
                    {
                        var path1 = System.Environment.CurrentDirectory + @"\UpdateVersion.exe";
                        if (System.IO.File.Exists(path1))
                        {
                            string fileVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(path1).FileVersion;
                            if (string.IsNullOrWhiteSpace(fileVersion) || Version.Parse(fileVersion) == localVer)
                            {
                                Navigator.Alert(AppConfig.s_string124);
                            }
                        }
                        else
                        {
                            Navigator.Alert(AppConfig.s_string124);
                        }

                        IniFileHelper.WriteFileKeyContent(AppConfig.CONFIGPREVIEW, "HasNewVersion", "False", AppConfig.BARCODESCAN_PROGRAM_CONFIG_FULL_PATH);
                        version = newVer.ToString();
                        result = true;

                    }
                }
                else if (localVer != newVer)
                {
                    var path1 = System.Environment.CurrentDirectory + @"\UpdateVersion.exe";
                    if (System.IO.File.Exists(path1))
                    {
                        var fileExe = System.Diagnostics.FileVersionInfo.GetVersionInfo(path1);
                        var fileVersion = fileExe.FileVersion;
                        if (newVer.ToString() == fileVersion)
                        {
                            try
                            {
                                System.IO.File.Delete(path1);
                            }
                            catch (Exception ex)
                            {
                                ErrorLogger.GetInstance().LogException(ex);
                            }
                        }

                        else if (!string.IsNullOrWhiteSpace(fileVersion) && Version.Parse(fileVersion) != localVer)
                        {
                            IniFileHelper.WriteFileKeyContent(AppConfig.CONFIGPREVIEW, "HasNewVersion", "False", AppConfig.BARCODESCAN_PROGRAM_CONFIG_FULL_PATH);
                            version = newVer.ToString();
                            result = true;
                        }
                    }
                }
                LatestVersion = newVer.ToString();
            }
        }
        return result;
    }

    /// <summary>
    /// 显示升级窗口：它下载升级包，解压后启动其中的程序
    /// </summary>
    public static void RequestUpdate()
    {
        new App.Views.SplashWindow().Show();
    }
}
