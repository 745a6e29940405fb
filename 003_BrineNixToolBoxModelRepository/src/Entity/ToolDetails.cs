/*
 * One tool's full record as plain get/set properties with no checks or logic, so whatever a caller
 * or deserializer assigns is kept unchanged.
 */
using System;

namespace BrineNix.ToolBox.Model.Entity
{
    /// <summary>
    /// 工具详情
    /// </summary>
    public class ToolDetails
    {
        public int ID { get; set; }

        public string Name { get; set; }

        public string Username { get; set; }

        public string Ico { get; set; }

        public bool Is_original { get; set; }

        public string Author { get; set; }

        /// <summary>
        /// A plain DateTime; no time zone handling is applied here.
        /// </summary>
        public DateTime Update_time { get; set; }

        public string Category { get; set; }

        public int Star { get; set; }

        public int Zan { get; set; }

        public string Summary { get; set; }

        public int Comment_num { get; set; }

        public string J_url { get; set; }

        public int Total_using { get; set; }
    }
}
