/*
 * Stack panel whose measure pass measures each child against the full available size and then
 * claims that whole size, while arrangement stays the base StackPanel's. Every child must be an
 * Expander.
 */
using System.Windows.Controls;

public sealed class ExpanderStackPanel : StackPanel
{
    protected override System.Windows.Size MeasureOverride(System.Windows.Size availableSize)
    {
        foreach (Expander expander in this.Children)
        {
            expander.Measure(availableSize);
        }
        return availableSize;
    }
    protected override System.Windows.Size ArrangeOverride(System.Windows.Size finalSize)
    {
        return base.ArrangeOverride(finalSize);
    }
}
