using System;
using System.Collections.Concurrent;

namespace MaterialClient.Common
{
    /// <summary>
    /// 3ds Max 渲染上传：2D 渲染任务的分类，渲染中和上传中的素材
    /// </summary>
    public static class SystemConfig
    {
        /// <summary>
        /// The category whose materials get the render settings (AddMaterialViewModel).
        /// </summary>
        public static string RenderCategoryId = "0C61924D-571D-44E5-9D49-301039F64AC9";

        public static ConcurrentQueue<Guid> MaterialIdInRenderQueue = new ConcurrentQueue<Guid>();

        /// <summary>
        /// Every material handed to the upload; it stays, so no render pass uploads it twice.
        /// </summary>
        public static ConcurrentQueue<Guid> MaterialIdInUploadQueue = new ConcurrentQueue<Guid>();
    }

    /// <summary>
    /// 本地素材在服务端的状态
    /// </summary>
    public enum MaterialState
    {
        /// <summary>
        /// 仅在本地
        /// </summary>
        Local,

        /// <summary>
        /// 上传中
        /// </summary>
        Upload,

        /// <summary>
        /// 已上传
        /// </summary>
        Uploaded
    }

    /// <summary>
    /// 本地素材（3ds Max 渲染后上传）
    /// </summary>
    public class LocalMaterial
    {
        public Guid MaterialId { get; set; }

        public MaterialState ServerState { get; set; }
    }
}
