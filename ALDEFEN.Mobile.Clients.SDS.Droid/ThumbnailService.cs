using System;
using System.IO;
using System.Threading.Tasks;
using Android.Graphics;

namespace ALDEFEN.Mobile.Clients.SDS.Droid
{
    /// <summary>
    /// Scales images down to square-bounded JPEG thumbnails, kept in the app's cache folder.
    /// </summary>
    public class ThumbnailService : IThumbnailService
    {
        public String Path => Android.App.Application.Context.CacheDir.Path;

        /// <summary>
        /// The longer side becomes size and the aspect ratio is kept; null if the bytes are no image.
        /// </summary>
        public Task<byte[]> GetThumbnail(byte[] bytes, int size)
        {
            return Task.Run(() =>
            {
                using (var original = BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length))
                {
                    if (original == null)
                    {
                        return null;
                    }

                    var scale = (float)size / Math.Max(original.Width, original.Height);
                    using (var thumbnail = Bitmap.CreateScaledBitmap(original, Math.Max(1, (int)(original.Width * scale)), Math.Max(1, (int)(original.Height * scale)), true))
                    using (var stream = new MemoryStream())
                    {
                        thumbnail.Compress(Bitmap.CompressFormat.Jpeg, 90, stream);
                        return stream.ToArray();
                    }
                }
            });
        }
    }
}
