using System.Windows.Controls;

namespace BrineNix.Material.Control
{
    /// <summary>An icon button of a window's title bar.</summary>
    public class IcoButton : Button
    {
    }
}
