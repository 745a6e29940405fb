// Plain stand-in for Paloma's TargaImage (not served): it reads the .tga file with Pfim and hands
// its pixels on as a System.Drawing bitmap (Image), which stays valid until Dispose. Only the
// members the client calls.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Paloma
{
    public class TargaImage : IDisposable
    {
        readonly Pfim.IImage targa;
        GCHandle pixels;

        public TargaImage(string fileName)
        {
            targa = Pfim.Pfim.FromFile(fileName);
            PixelFormat format;
            switch (targa.Format)
            {
                case Pfim.ImageFormat.Rgba32:
                    format = PixelFormat.Format32bppArgb;
                    break;
                case Pfim.ImageFormat.Rgb24:
                    format = PixelFormat.Format24bppRgb;
                    break;
                case Pfim.ImageFormat.R5g5b5:
                    format = PixelFormat.Format16bppRgb555;
                    break;
                case Pfim.ImageFormat.R5g6b5:
                    format = PixelFormat.Format16bppRgb565;
                    break;
                case Pfim.ImageFormat.R5g5b5a1:
                    format = PixelFormat.Format16bppArgb1555;
                    break;
                default:
                    targa.Dispose();
                    throw new NotSupportedException(fileName + ": " + targa.Format);
            }
            pixels = GCHandle.Alloc(targa.Data, GCHandleType.Pinned);
            Image = new Bitmap(targa.Width, targa.Height, targa.Stride, format, pixels.AddrOfPinnedObject());
        }

        /// <summary>The picture; Save(path) writes it as PNG.</summary>
        public Bitmap Image { get; private set; }

        public void Dispose()
        {
            Image.Dispose();
            pixels.Free();
            targa.Dispose();
        }
    }
}
