/*
 * Splash panel whose content comes entirely from its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace App.Views
{
  public sealed partial class SplashPanel : UserControl
  {
    public SplashPanel()
    {
      this.InitializeComponent();
    }
  }
}
