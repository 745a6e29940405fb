using System.Windows;

namespace BrineNix.Material.Control
{
    /// <summary>SelectEditControl's EditChanged: the text the edit ended with.</summary>
    public sealed class EditChangedRoutedEventArgs : RoutedEventArgs
    {
        public string EditText;

        public EditChangedRoutedEventArgs(RoutedEvent routedEvent, object source)
            : base(routedEvent, source)
        {
        }
    }
}
