/*
 * Splash window that downloads a zip package, extracts it under the current directory, starts a
 * program from it and closes. The constructor builds the download URL from a decrypted app setting
 * and then calls Refresh. Refresh shows the URL and writes the whole download to disk. It fills
 * one progress bar after the download and the other after extraction, then launches the target
 * file.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Windows;
using BrineNix.ToolBox.Common;

namespace App.Views
{
    public sealed partial class SplashWindow : Window
    {
        /// <summary>
        /// Static, so it is set before the instance path fields below read it.
        /// </summary>
        private static string _folderName = ResourceStrings.md(1161740682);

        private string _downloadUrl;
        private string _packageFile = string.Concat(Environment.CurrentDirectory, ResourceStrings.md(1161746436), _folderName, ResourceStrings.md(1161740769));
        private string _extractFolder = string.Concat(Environment.CurrentDirectory, ResourceStrings.md(1161746436), _folderName, ResourceStrings.md(1161740740), _folderName);
        private string _targetFile = string.Concat(Environment.CurrentDirectory, ResourceStrings.md(1161746436), _folderName, ResourceStrings.md(1161740725));

        [DllImport("User32.dll", EntryPoint = "ShowWindowAsync")]
        private static extern bool ShowWindowAsync(int hWnd, int cmdShow);

        public SplashWindow()
        {
            InitializeComponent();
            // The URL below replaces one substring of the decrypted address, then appends the
            // folder name twice with fixed parts.
            string serverAddress = EncryptHelper.Decrypt(ConfigurationManager.AppSettings[ResourceStrings.md(1161746077)]);
            _downloadUrl = string.Concat(
                serverAddress.Replace(ResourceStrings.md(1161740709), ResourceStrings.md(1161740694)),
                _folderName,
                ResourceStrings.md(1161746379),
                _folderName,
                ResourceStrings.md(1161740679));
            // Because Refresh is async void, it runs synchronously up to its first await and then
            // the constructor returns; its failures are caught only inside Refresh.
            Refresh();
        }

        /// <summary>
        /// 下载程序包，解压后启动其中的程序
        /// </summary>
        private async void Refresh()
        {
            try
            {
                StatusText.Text = _downloadUrl;
                Directory.CreateDirectory(Path.GetDirectoryName(_packageFile));
                using (HttpClient client = new HttpClient())
                {
                    File.WriteAllBytes(_packageFile, await client.GetByteArrayAsync(_downloadUrl));
                }
                ProgressBarPrimary.Value = ProgressBarPrimary.Maximum;
                // Passing true overwrites files left by an earlier extraction.
                ZipFile.ExtractToDirectory(_packageFile, _extractFolder, true);
                ProgressBarSecondary.Value = ProgressBarSecondary.Maximum;
                Process.Start(_targetFile);
                Close();
            }
            catch (Exception ex)
            {
                // On any failure the error message replaces the status text and the window stays
                // open.
                StatusText.Text = ex.Message;
                ErrorLogger.GetInstance().LogException(ex);
            }
        }
    }
}
