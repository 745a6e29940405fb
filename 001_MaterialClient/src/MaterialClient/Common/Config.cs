using System.Collections.Generic;

namespace MaterialClient.Common
{
    /// <summary>
    /// Fixed settings of the local store.
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// Joins a material's tag names in its Tag text and splits a typed tag string.
        /// </summary>
        public static char SplitTagSign = ',';

        /// <summary>
        /// When true, a sync keeps only the server's fixed categories and drops custom ones.
        /// </summary>
        public static bool IsFixedCategory = false;

        /// <summary>
        /// Names of the categories shown on the free home page.
        /// </summary>
        public static List<string> GetShowFreeHomeCategory = new List<string>();
    }
}
