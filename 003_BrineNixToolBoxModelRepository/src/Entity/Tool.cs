/*
 * A tool's name and short summary, nothing more.
 */
namespace BrineNix.ToolBox.Model.Entity
{
    /// <summary>
    /// 工具
    /// </summary>
    public class Tool
    {
        public string Name { get; set; }

        public string Summary { get; set; }
    }
}
