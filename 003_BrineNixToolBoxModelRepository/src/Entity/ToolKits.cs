/*
 * A server reply with three tool lists (Tools, Developers and Recommends) plus the shared status
 * and info.
 */
using System.Collections.Generic;
using BrineNix.ToolBox.Model.Data;

namespace BrineNix.ToolBox.Model.Entity
{
    /// <summary>
    /// 工具大全
    /// </summary>
    public class ToolKits : Result
    {
        public List<Tool> Tools { get; set; }

        public List<Tool> Developers { get; set; }

        public List<Tool> Recommends { get; set; }
    }
}
