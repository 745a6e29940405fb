using System;
using System.IO;

namespace MaterialClient.Common
{
    public static class FileExtention
    {
        /// <summary>
        /// The download root: the Download folder of the working directory, ending in a separator.
        /// </summary>
        public static string GetDownloadFilePath()
        {
            return Path.Combine(Environment.CurrentDirectory, "Download") + Path.DirectorySeparatorChar;
        }
    }
}
