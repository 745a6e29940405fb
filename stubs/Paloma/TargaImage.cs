// Plain stand-in for Paloma's TargaImage (not served): it reads the .tga file with Pfim and hands
// its pixels on as a System.Drawing bitmap (Image), which stays valid until Dispose. Only the
// members the client calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Paloma
{
    public class TargaImage : IDisposable
    {
        /// <summary>The bitmap formats that lay out Pfim's pixel formats the same way.</summary>
        static readonly Dictionary<Pfim.ImageFormat, PixelFormat> Formats = new Dictionary<Pfim.ImageFormat, PixelFormat>
        {
            { Pfim.ImageFormat.Rgba32, PixelFormat.Format32bppArgb },
            { Pfim.ImageFormat.Rgb24, PixelFormat.Format24bppRgb },
            { Pfim.ImageFormat.R5g5b5, PixelFormat.Format16bppRgb555 },
            { Pfim.ImageFormat.R5g6b5, PixelFormat.Format16bppRgb565 },
            { Pfim.ImageFormat.R5g5b5a1, PixelFormat.Format16bppArgb1555 }
        };

        readonly Pfim.IImage targa;
        GCHandle pixels;

        public TargaImage(string fileName)
        {
            targa = Pfim.Pfim.FromFile(fileName);
            PixelFormat format;
            if (!Formats.TryGetValue(targa.Format, out format))
            {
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
