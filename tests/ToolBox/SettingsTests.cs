/*
 * Writes keys to an ini file in a temporary folder and reads them back. It checks that a key
 * absent from the file reads as an empty string, that values are kept apart by section, that
 * writing a key again replaces its value, and that writing to a path in a missing directory fails.
 */
using System.IO;
using BrineNix.ToolBox.Common;
using Xunit;

namespace Tests.ToolBox
{
    public class SettingsTests
    {
        /// <summary>The ini as App2 seeds it and SettingsControl loads and saves it.</summary>
        [Fact]
        public void IniKeysAreWrittenAndReadBackPerSection()
        {
            // A fresh temporary folder makes sure the file does not exist yet, so the first read
            // shows how a missing file is handled.
            string folder = Directory.CreateTempSubdirectory().FullName;
            string file = Path.Combine(folder, "Config.ini");
            try
            {
                // The key is read before any write, so the file is still missing; the result is an
                // empty string, not an exception.
                Assert.Equal("", IniFileHelper.ReadFileKeyContent("基础设置", "仪表盘快捷键", file));

                Assert.True(IniFileHelper.WriteFileKeyContent("基础设置", "仪表盘快捷键", "Ctrl+Shift+Space", file));
                Assert.True(IniFileHelper.WriteFileKeyContent("App", "TextRead", "0", file));
                Assert.True(IniFileHelper.WriteFileKeyContent("基础设置", "开机自动启动", "false", file));
                // The second write to the same key replaces "false", so the read below gives
                // "True".
                Assert.True(IniFileHelper.WriteFileKeyContent("基础设置", "开机自动启动", "True", file));

                Assert.Equal("Ctrl+Shift+Space", IniFileHelper.ReadFileKeyContent("基础设置", "仪表盘快捷键", file));
                Assert.Equal("True", IniFileHelper.ReadFileKeyContent("基础设置", "开机自动启动", file));
                Assert.Equal("0", IniFileHelper.ReadFileKeyContent("App", "TextRead", file));
                // A key that was never written reads as an empty string.
                Assert.Equal("", IniFileHelper.ReadFileKeyContent("App", "NewsAlarmTime", file));
                // This key exists only under the other section, so the lookup here finds nothing:
                // keys are looked up per section.
                Assert.Equal("", IniFileHelper.ReadFileKeyContent("App", "开机自动启动", file));

                // The target directory does not exist, so the write returns false instead of
                // creating it.
                Assert.False(IniFileHelper.WriteFileKeyContent("基础设置", "保存路径", folder, Path.Combine(folder, "missing", "Config.ini")));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
