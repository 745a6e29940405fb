namespace MaterialClient.UI.Resources.Language
{
    /// <summary>
    /// 界面文字
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// 每个大类最后的“更多”小类
        /// </summary>
        public static string CategoryClickMore { get { return "更多"; } }

        /// <summary>
        /// 分类读取失败的提示
        /// </summary>
        public static string CategoryReadingErroPrompt { get { return "分类数据读取失败，请稍后重试"; } }
    }
}
