/*
 * Defines a WPF window that adds nothing to the base Window defaults.
 */
using System.Windows;

namespace App.Views
{
    public class EmptyWindow : Window
    {
        public EmptyWindow()
        {
        }
    }
}
