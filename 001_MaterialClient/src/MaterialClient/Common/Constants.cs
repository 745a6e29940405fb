using System;
using System.IO;

namespace MaterialClient.Common
{
    /// <summary>
    /// Fixed values the client's view models share.
    /// </summary>
    public static class Constants
    {
        /// <summary>Background of a selected category button.</summary>
        public const string BackgroundColor = "#FF3C8CE7";

        /// <summary>Text of a selected category button.</summary>
        public const string TextColor = "#FFFFFFFF";

        /// <summary>Id of the local category, which holds the materials kept only on this machine.</summary>
        public const string LOCALCATEGORYIDVALUE = "00000000-0000-0000-0000-000000000001";

        /// <summary>Folder under which each category gets a folder named by its id path.</summary>
        public static readonly string CategoryNodeBasePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CategoryNode");

        public static class UserAvaterPath
        {
            /// <summary>Where the avatar picture of a user is kept on this machine.</summary>
            public static string GetUserAvaterPath(string userId)
            {
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Avatar", userId + ".png");
            }
        }
    }
}
