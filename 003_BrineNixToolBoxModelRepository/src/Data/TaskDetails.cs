using System;

namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>
    /// 任务 (TaskStatus: 1 new, 2 refused, 3 done)
    /// </summary>
    public class TaskDetails
    {
        public bool isread { get; set; }

        public DateTime CreateTime { get; set; }

        public int TaskStatus { get; set; }

        public string Url { get; set; }
    }
}
