using System.Windows.Controls;

namespace BrineNix.Material.Control
{
    /// <summary>A round colour button of the colour ring; its Background is the colour it stands for.</summary>
    public class CircleImageButton : Button
    {
    }
}
