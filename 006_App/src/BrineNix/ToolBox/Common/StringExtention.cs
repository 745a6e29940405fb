namespace BrineNix.ToolBox.Common
{
    public static class StringExtention
    {
        /// <summary>
        /// "True"/"true" 为 true，其余（含空值）为 false
        /// </summary>
        public static bool ToBool(this string value)
        {
            bool result;
            return bool.TryParse(value, out result) && result;
        }
    }
}
