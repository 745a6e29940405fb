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
        bool isCorrect = !MainWindow.IsTrialMode;
        if (!isCorrect)
        {
            path = value[0].ToString();
        }
        else
        {
            path = value[1].ToString();
        }
        var the_webreq = (System.Net.HttpWebRequest)WebRequest.Create(path);
        using (var the_webresponse = the_webreq.GetResponse())
        using (System.Drawing.Image img = Image.FromStream(the_webresponse.GetResponseStream()))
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
        System.Drawing.Bitmap bitmap2 = new System.Drawing.Bitmap(bitmap.Width, bitmap.Height);
        for (int i = 0; i < bitmap.Width; i++)
        {
            for (int j = 0; j < bitmap.Height; j++)
            {
                Color pc = bitmap.GetPixel(i, j);
                Color c = Color.FromArgb(pc.R, pc.G, pc.B);
                bitmap2.SetPixel(i, j, c);
            }
        }
        MemoryStream ms = new MemoryStream();
        bitmap2.Save(ms, ImageFormat.Bmp);
        bitmap2.Dispose();
        BitmapImage bitmapImg = new BitmapImage();
        bitmapImg.BeginInit();
        bitmapImg.StreamSource = new MemoryStream(ms.ToArray());
        bitmapImg.EndInit();
        return bitmapImg;
    }
}
