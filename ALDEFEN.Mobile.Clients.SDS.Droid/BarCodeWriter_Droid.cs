using System;
using System.IO;
using Android.Graphics;
using ZXing;
using ZXing.Common;

namespace ALDEFEN.Mobile.Clients.SDS.Droid
{
    /// <summary>
    /// Renders text as a QR code and returns it as a PNG image stream.
    /// </summary>
    public class BarCodeWriter_Droid : IBarCodeWriter
    {
        public Stream Write(string content)
        {
            var pixelData = new BarcodeWriterPixelData
            {
                Format = BarcodeFormat.QR_CODE,
                Options = new EncodingOptions { Width = 300, Height = 300 }
            }.Write(content);

            // The writer's BGRA bytes are the Android ARGB colours of a little-endian int.
            var colors = new int[pixelData.Width * pixelData.Height];
            Buffer.BlockCopy(pixelData.Pixels, 0, colors, 0, pixelData.Pixels.Length);

            var stream = new MemoryStream();
            using (var bitmap = Bitmap.CreateBitmap(colors, pixelData.Width, pixelData.Height, Bitmap.Config.Argb8888))
            {
                bitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
            }
            stream.Position = 0;
            return stream;
        }
    }
}
