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
  /// <summary>
  /// The bound value must be a List&lt;string&gt; of at least two items: index 0 for trial mode,
  /// index 1 otherwise. Null or a shorter list throws.
  /// </summary>
  public sealed class StringListSelectorConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      List<string> list = value as List<string>;
      return MainWindow.IsTrialMode ? (object) list[0].ToString() : (object) list[1].ToString();
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }

    public BitmapImage ToBitmapImage(Bitmap img)
    {
      Bitmap bitmap = new Bitmap(img.Width, img.Height);
      for (int index1 = 0; index1 < img.Width; ++index1)
      {
        for (int index2 = 0; index2 < img.Height; ++index2)
        {
          System.Drawing.Color pixel = img.GetPixel(index1, index2);
          // Alpha is dropped, so every pixel becomes opaque. For example, ARGB (128, 10, 20, 30)
          // becomes (255, 10, 20, 30).
          System.Drawing.Color color = System.Drawing.Color.FromArgb((int) pixel.R, (int) pixel.G, (int) pixel.B);
          bitmap.SetPixel(index1, index2, color);
        }
      }
      MemoryStream memoryStream = new MemoryStream();
      bitmap.Save((Stream) memoryStream, ImageFormat.Bmp);
      bitmap.Dispose();
      BitmapImage bitmapImage = new BitmapImage();
      bitmapImage.BeginInit();
      // Decodes from a copy of the BMP bytes, not from the first stream.
      bitmapImage.StreamSource = (Stream) new MemoryStream(memoryStream.ToArray());
      bitmapImage.EndInit();
      return bitmapImage;
    }
  }
}
