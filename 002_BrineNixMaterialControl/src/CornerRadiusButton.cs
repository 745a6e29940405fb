using System.Windows.Controls;

namespace BrineNix.Material.Control
{
    /// <summary>The library's push button (message boxes, dialogs).</summary>
    public class CornerRadiusButton : Button
    {
    }
}
