/*
 * A search reply: the matching tools, plus the status and info from Result.
 */
using System.Collections.Generic;
using BrineNix.ToolBox.Model.Data;

namespace BrineNix.ToolBox.Model.Entity
{
    /// <summary>
    /// 搜索到的工具
    /// </summary>
    public class ToolSearch : Result
    {
        public List<Tool> Tools { get; set; }
    }
}
