namespace MaterialClient.ViewModels
{
    /// <summary>
    /// 预览图
    /// </summary>
    public class PreviewImage
    {
        /// <summary>
        /// 本地图片路径
        /// </summary>
        public string ImagePath { get; set; }
    }
}
