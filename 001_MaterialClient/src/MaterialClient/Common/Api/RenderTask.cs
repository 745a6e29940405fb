using System;
using System.Collections.Generic;

namespace MaterialClient.Common.Api
{
    /// <summary>
    /// 添加渲染任务的结果：服务接受的素材
    /// </summary>
    public class AddTaskRetInfo
    {
        public List<Guid> RetMaterialIdList { get; set; }
    }

    /// <summary>
    /// 素材在某一渲染分类下的渲染信息
    /// </summary>
    public class RenderInfo
    {
        public RenderInfoState State { get; set; }
    }

    /// <summary>
    /// 渲染状态：等待、渲染中、完成
    /// </summary>
    public enum RenderInfoState
    {
        Wait,
        Process,
        Done
    }

    /// <summary>
    /// 素材（渲染后）的主文件
    /// </summary>
    public class MaterialFileData
    {
    }
}
