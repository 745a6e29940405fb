/*
 * Decides whether the application should update by comparing its assembly version with the version
 * in an XML file fetched over HTTP. The URL is the decrypted PublicAddr1 entry, replaced by
 * PublicAddr2 when the INI preview flag is true and by the caller's encrypted address when one is
 * given. Results go to the static ForceUpdate and LatestVersion fields and to the returned flag,
 * and the updater executable in the current directory and the HasNewVersion INI key are checked or
 * changed along the way. RequestUpdate then opens the splash window.
 */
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
    public static bool ForceUpdate = false;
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
    public static async Task<bool> CheckForUpdateAsync(string encryptedAddress)
    {
        // Cleared first so that a failed or empty response leaves no version from an earlier call.
        UpdateChecker2.LatestVersion = string.Empty;
        bool result = false;
        string version = string.Empty;
        var previewUrl = IniFileHelper.ReadFileKeyContent(AppConfig.CONFIGPREVIEW, "UpdateServerUrl", AppConfig.BARCODESCAN_PROGRAM_CONFIG_FULL_PATH);
        UpdateAddr_Path = EncryptHelper.Decrypt(AppSession.Public_UpdateCodeDic["PublicAddr1"]);
        // bool.Parse accepts only true or false in any letter case, and other text throws out of
        // this method.
        if (!string.IsNullOrWhiteSpace(previewUrl) && bool.Parse(previewUrl))
        {
            UpdateAddr_Path = EncryptHelper.Decrypt(AppSession.Public_UpdateCodeDic["PublicAddr2"]);
        }
        if (!string.IsNullOrWhiteSpace(encryptedAddress))
        {
            UpdateAddr_Path = EncryptHelper.Decrypt(encryptedAddress);
        }

        Version localVer = Assembly.GetExecutingAssembly().GetName().Version;
        using var client = new HttpClient();
        using var response = await client.GetAsync(UpdateAddr_Path);
        // A non-success status returns false with LatestVersion still empty.
        if (response.IsSuccessStatusCode)
        {
            Stream resStream = await response.Content.ReadAsStreamAsync();

            ///读取完整消息
            var resMessage = "";
            var read = new StreamReader(resStream, Encoding.GetEncoding("UTF-8"));
            resMessage = read.ReadToEnd();
            read.Close();
            resStream.Close();
            var xdoc = XDocument.Parse(resMessage);

            // Expects an UpdateInfo root with Version and ForceUpdate children; a missing element
            // throws.
            var xele = xdoc.Element("UpdateInfo");
            version = xele.Element("Version").Value;
            // Writes the static field directly, and text that is not a boolean leaves it false.
            bool.TryParse(xele.Element("ForceUpdate").Value, out ForceUpdate);
            if (!string.IsNullOrEmpty(version))
            {
                Version newVer = Version.Parse(version);

                //强制升级
                if (ForceUpdate)
                {
                    if (newVer != localVer)
                    {
                        var updaterPath = System.Environment.CurrentDirectory + @"\UpdateVersion.exe";
                        if (System.IO.File.Exists(updaterPath))
                        {
                            string fileVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(updaterPath).FileVersion;
                            // The alert shows when the updater is missing, has no file version, or
                            // has the same version as the application; the update is flagged
                            // either way.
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
                    var updaterPath = System.Environment.CurrentDirectory + @"\UpdateVersion.exe";
                    if (System.IO.File.Exists(updaterPath))
                    {
                        var fileExe = System.Diagnostics.FileVersionInfo.GetVersionInfo(updaterPath);
                        var fileVersion = fileExe.FileVersion;
                        if (newVer.ToString() == fileVersion)
                        {
                            try
                            {
                                System.IO.File.Delete(updaterPath);
                            }
                            catch (Exception ex)
                            {
                                ErrorLogger.GetInstance().LogException(ex);
                            }
                        }

                        else if (!string.IsNullOrWhiteSpace(fileVersion) && Version.Parse(fileVersion) != localVer)
                        {
                            // Reached only when the updater's version is neither the new one nor
                            // the running one, and a missing updater flags nothing.
                            IniFileHelper.WriteFileKeyContent(AppConfig.CONFIGPREVIEW, "HasNewVersion", "False", AppConfig.BARCODESCAN_PROGRAM_CONFIG_FULL_PATH);
                            version = newVer.ToString();
                            result = true;
                        }
                    }
                }
                // Set whenever the server gave a version, even when no update is flagged.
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
        // Show returns at once, so the caller goes on while the window runs.
        new App.Views.SplashWindow().Show();
    }
}
