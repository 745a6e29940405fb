/*
 * A server reply that carries a tool list alongside the shared status and info.
 */
using System.Collections.Generic;
using BrineNix.ToolBox.Model.Entity;

namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>
    /// 服务器发送的工具列表
    /// </summary>
    public class DataResult : Result
    {
        public List<Tool> Tools { get; set; }
    }
}
