/*
 * Carries the page number of a GotoPage routed event; Page is a plain public field set after
 * construction.
 */
using System.Windows;

namespace BrineNix.Material.Control
{
    /// <summary>PagingBarView's GotoPage: the page asked for.</summary>
    public sealed class GotoPageRoutedEventArgs : RoutedEventArgs
    {
        public int Page;

        public GotoPageRoutedEventArgs(RoutedEvent routedEvent, object source)
            : base(routedEvent, source)
        {
        }
    }
}
