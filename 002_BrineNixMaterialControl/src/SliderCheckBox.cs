using System.Windows.Controls;

namespace BrineNix.Material.Control
{
    /// <summary>An on/off switch.</summary>
    public class SliderCheckBox : CheckBox
    {
    }
}
