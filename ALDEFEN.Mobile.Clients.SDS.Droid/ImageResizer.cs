using System.IO;
using System.Threading.Tasks;
using Android.Graphics;
using ALDEFEN.Mobile.Clients.SDS.DependencyServices;

namespace ALDEFEN.Mobile.Clients.SDS.Droid
{
    public static class ImageResizer
    {
        /// <summary>
        /// The image file decoded within about width x height (a power-of-two subsample) and
        /// encoded as JPEG; the stream is rewound.
        /// </summary>
        public static Task<Stream> ResizeImage(string path, int width, int height)
        {
            return Task.Run<Stream>(() =>
            {
                var stream = new MemoryStream();
                using (var bitmap = PhotosService.DecodeSampledBitmapFromFile(path, width, height))
                {
                    bitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
                }
                stream.Seek(0, SeekOrigin.Begin);
                return stream;
            });
        }
    }
}
