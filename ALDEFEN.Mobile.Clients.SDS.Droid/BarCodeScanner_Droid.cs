using System;
using System.Threading.Tasks;
using Android.Graphics;
using ALDEFEN.Mobile.DependencyServices;
using Splat;
using XLabs.Platform.Services.Media;
using ZXing;

namespace ALDEFEN.Mobile.Clients.SDS.Droid
{
    /// <summary>
    /// Takes a picture with the camera through the app's media picker and reads the barcode in it.
    /// </summary>
    public class BarCodeScanner_Droid : IBarCodeScanner
    {
        /// <summary>
        /// Null when the picture is cancelled or cannot be taken, or holds no readable code.
        /// </summary>
        public async Task<string> ReadAsync()
        {
            MediaFile picture;
            try
            {
                picture = await Locator.Current.GetService<IMediaPicker>().TakePhotoAsync(new CameraMediaStorageOptions { DefaultCamera = CameraDevice.Rear });
            }
            catch (Exception)
            {
                return null;
            }

            using (var bitmap = BitmapFactory.DecodeFile(picture.Path, new BitmapFactory.Options()))
            {
                if (bitmap == null)
                {
                    return null;
                }

                // Android's ARGB colours of a little-endian int are BGRA bytes.
                var colors = new int[bitmap.Width * bitmap.Height];
                bitmap.GetPixels(colors, 0, bitmap.Width, 0, 0, bitmap.Width, bitmap.Height);
                var bytes = new byte[colors.Length * 4];
                Buffer.BlockCopy(colors, 0, bytes, 0, bytes.Length);

                return new BarcodeReaderGeneric().Decode(bytes, bitmap.Width, bitmap.Height, RGBLuminanceSource.BitmapFormat.BGRA32)?.Text;
            }
        }
    }
}
