using System;
using System.IO;

namespace BrineNix.Material.Tools
{
    public static class DirectoryExtensions
    {
        /// <summary>
        /// Deletes the folder with all it holds. A file or folder that can't be deleted (in use) is
        /// handed to inUse, and the rest is deleted all the same.
        /// </summary>
        public static void DeleteDirectory(this DirectoryInfo directory, Action<FileSystemInfo> inUse)
        {
            foreach (FileSystemInfo entry in directory.GetFileSystemInfos())
            {
                DirectoryInfo folder = entry as DirectoryInfo;
                if (folder != null)
                {
                    folder.DeleteDirectory(inUse);
                }
                else
                {
                    Delete(entry, inUse);
                }
            }
            if (directory.GetFileSystemInfos().Length == 0)
            {
                Delete(directory, inUse);
            }
        }

        private static void Delete(FileSystemInfo entry, Action<FileSystemInfo> inUse)
        {
            try
            {
                entry.Delete();
            }
            catch (IOException)
            {
                inUse(entry);
            }
            catch (UnauthorizedAccessException)
            {
                inUse(entry);
            }
        }
    }
}
