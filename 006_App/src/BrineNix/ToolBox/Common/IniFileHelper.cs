using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace BrineNix.ToolBox.Common
{
    /// <summary>
    /// ini 文件读写：[节] 下的 键=值 行
    /// </summary>
    public static class IniFileHelper
    {
        /// <summary>
        /// 读取键值；文件、节或键不存在时返回空字符串
        /// </summary>
        public static string ReadFileKeyContent(string section, string key, string filePath)
        {
            if (!File.Exists(filePath))
            {
                return string.Empty;
            }
            List<string> lines = new List<string>(File.ReadAllLines(filePath, Encoding.UTF8));
            int index = FindKey(lines, section, key);
            if (index < 0)
            {
                return string.Empty;
            }
            return lines[index].Substring(lines[index].IndexOf('=') + 1).Trim();
        }

        /// <summary>
        /// 写入键值，文件、节或键不存在时新建；失败时返回 false
        /// </summary>
        public static bool WriteFileKeyContent(string section, string key, string value, string filePath)
        {
            try
            {
                List<string> lines = File.Exists(filePath) ? new List<string>(File.ReadAllLines(filePath, Encoding.UTF8)) : new List<string>();
                int index = FindKey(lines, section, key);
                if (index >= 0)
                {
                    lines[index] = key + "=" + value;
                }
                else
                {
                    int sectionIndex = lines.FindIndex(line => line.Trim() == "[" + section + "]");
                    if (sectionIndex < 0)
                    {
                        lines.Add("[" + section + "]");
                        sectionIndex = lines.Count - 1;
                    }
                    lines.Insert(sectionIndex + 1, key + "=" + value);
                }
                File.WriteAllLines(filePath, lines, Encoding.UTF8);
                return true;
            }
            catch (Exception ex)
            {
                ErrorLogger.GetInstance().LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// 键所在的行号，没有时为 -1
        /// </summary>
        private static int FindKey(List<string> lines, string section, string key)
        {
            bool inSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    inSection = line == "[" + section + "]";
                }
                else if (inSection && line.IndexOf('=') > 0 && line.Substring(0, line.IndexOf('=')).Trim() == key)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
