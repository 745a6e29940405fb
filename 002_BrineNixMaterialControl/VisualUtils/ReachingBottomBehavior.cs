using System;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace BrineNix.Material.VisualUtils
{
    /// <summary>
    /// Raises ReachingBottomEvent when its ScrollViewer is scrolled down to the end, so that a
    /// list can load its next page.
    /// </summary>
    public class ReachingBottomBehavior : Behavior<ScrollViewer>
    {
        public event Action ReachingBottomEvent;

        protected override void OnAttached()
        {
            AssociatedObject.ScrollChanged += OnScrollChanged;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.ScrollChanged -= OnScrollChanged;
        }

        private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Only the user's scrolling counts, not the list growing by a page.
            if (e.VerticalChange > 0 && AssociatedObject.VerticalOffset + AssociatedObject.ViewportHeight >= AssociatedObject.ExtentHeight
                && ReachingBottomEvent != null)
            {
                ReachingBottomEvent();
            }
        }
    }
}
