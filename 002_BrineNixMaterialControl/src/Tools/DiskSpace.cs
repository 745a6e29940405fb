/*
 * Picks the drive with the most free space from the drives that are both ready and fixed.
 */
using System.IO;
using System.Linq;

namespace BrineNix.Material.Tools
{
    public static class DiskSpace
    {
        /// <summary>The ready fixed drive with the most free space.</summary>
        public static DriveInfo GetDiskWithBiggestFreeSpace()
        {
            // First throws InvalidOperationException when no drive passes the filter.
            return DriveInfo.GetDrives()
                .Where(drive => drive.IsReady && drive.DriveType == DriveType.Fixed)
                .OrderByDescending(drive => drive.AvailableFreeSpace)
                .First();
        }
    }
}
