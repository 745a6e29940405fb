/*
 * Picks one of two strings from a bound list depending on whether the app runs in trial mode, and
 * supports one-way binding only. It also carries a helper that copies a GDI+ bitmap into a WPF
 * BitmapImage through an in-memory BMP.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace App.Views
{
  public sealed class StringListSelectorConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      List<string> list = value as List<string>;
      // Index 0 holds the trial text and index 1 the full one. A value that is not a List<string>
      // with at least two items throws.
      return MainWindow.IsTrialMode ? (object) list[0].ToString() : (object) list[1].ToString();
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }

    public BitmapImage ToBitmapImage(Bitmap img)
    {
      Bitmap bitmap = new Bitmap(img.Width, img.Height);
      for (int x = 0; x < img.Width; ++x)
      {
        for (int y = 0; y < img.Height; ++y)
        {
          System.Drawing.Color pixel = img.GetPixel(x, y);
          // The three-argument FromArgb sets alpha to 255, so a half-transparent pixel comes out
          // fully opaque.
          System.Drawing.Color color = System.Drawing.Color.FromArgb(pixel.R, pixel.G, pixel.B);
          bitmap.SetPixel(x, y, color);
        }
      }
      MemoryStream memoryStream = new MemoryStream();
      bitmap.Save(memoryStream, ImageFormat.Bmp);
      bitmap.Dispose();
      BitmapImage bitmapImage = new BitmapImage();
      bitmapImage.BeginInit();
      // The BMP bytes are placed in a new stream that becomes the image's source before EndInit.
      bitmapImage.StreamSource = new MemoryStream(memoryStream.ToArray());
      bitmapImage.EndInit();
      return bitmapImage;
    }
  }
}
