/*
 * Multi-value converter that picks one of two bound image URLs by the trial-mode flag and
 * downloads the image synchronously. It redraws the image pixel by pixel into an opaque bitmap and
 * returns it as a WPF BitmapImage backed by an in-memory BMP. Converting back is not supported, so
 * bindings must be one-way.
 */
using System;
using System.Windows;
using System.Linq;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Net;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using App.Views;

public sealed class ImageUrlConverter : System.Windows.Data.IMultiValueConverter
{

    public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        string path = string.Empty;
        // In trial mode the first bound value is used, otherwise the second, and the chosen one
        // must not be null.
        bool isCorrect = !MainWindow.IsTrialMode;
        if (!isCorrect)
        {
            path = value[0].ToString();
        }
        else
        {
            path = value[1].ToString();
        }
        // The request blocks the calling thread until the image arrives, and any network or decode
        // error propagates to the binding.
        var request = (System.Net.HttpWebRequest)WebRequest.Create(path);
        using (var response = request.GetResponse())
        using (System.Drawing.Image img = Image.FromStream(response.GetResponseStream()))
        using (System.Drawing.Bitmap bmp = new Bitmap(img))
        {
            return ConvertToBitmapImage(bmp);
        }
    }


    public object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        throw new NotSupportedException();
    }


    public BitmapImage ConvertToBitmapImage(System.Drawing.Bitmap bitmap)
    {
        System.Drawing.Bitmap copy = new System.Drawing.Bitmap(bitmap.Width, bitmap.Height);
        for (int i = 0; i < bitmap.Width; i++)
        {
            for (int j = 0; j < bitmap.Height; j++)
            {
                Color pixel = bitmap.GetPixel(i, j);
                // The three-argument overload sets alpha to 255, so transparent pixels become
                // opaque.
                Color c = Color.FromArgb(pixel.R, pixel.G, pixel.B);
                copy.SetPixel(i, j, c);
            }
        }
        MemoryStream ms = new MemoryStream();
        copy.Save(ms, ImageFormat.Bmp);
        copy.Dispose();
        BitmapImage bitmapImg = new BitmapImage();
        bitmapImg.BeginInit();
        bitmapImg.StreamSource = new MemoryStream(ms.ToArray());
        bitmapImg.EndInit();
        return bitmapImg;
    }
}
