/*
 * Routed event arguments that also carry an exception in the public Error field.
 */
using System.Windows;

public sealed class ErrorRoutedEventArgs : RoutedEventArgs
{
    public System.Exception Error;

    public ErrorRoutedEventArgs(RoutedEvent routedEvent, object source)
        : base(routedEvent, source)
    {
    }
}
