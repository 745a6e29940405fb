/*
 * A server reply whose Data holds the task entries.
 */
using System.Collections.Generic;

namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>
    /// 任务列表
    /// </summary>
    public class TasksResult : Result
    {
        public List<TaskDetails> Data { get; set; }
    }
}
