/*
 * A server reply whose Data lists tools, each with a name and a summary.
 */
using System.Collections.Generic;
using BrineNix.ToolBox.Model.Entity;

namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>
    /// 名人作品
    /// </summary>
    public class WorksViewResult : Result
    {
        public List<Tool> Data { get; set; }
    }
}
