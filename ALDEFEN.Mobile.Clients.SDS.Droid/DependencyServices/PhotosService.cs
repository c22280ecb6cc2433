/*
 * Serves photo work on Android. The EXIF orientation is turned into a rotation angle. The file is
 * decoded in two passes, first reading only the size and then decoding at a power-of-two sample
 * size aimed at 1024 pixels. The bitmap is rotated and re-encoded as a JPEG, returned as a rewound
 * stream or as a byte array. A picture can also be saved as a new file in the public Pictures
 * folder.
 */
using System;
using System.IO;
using ALDEFEN.Mobile;
using Android.Graphics;
using Android.Media;

namespace ALDEFEN.Mobile.Clients.SDS.DependencyServices
{
    public class PhotosService : IPhotosService
    {
        public PhotosService()
        {
        }

        #region IPhotosService implementation
        /// <summary>
        /// A missing tag and every other value, mirrored orientations included, give 0.
        /// </summary>
        public int PhotoExifInfo(string path)
        {
            ExifInterface exif = new ExifInterface(path);

            int exifOrientation = exif.GetAttributeInt(ExifInterface.TagOrientation, (int)Orientation.Normal);
            int rotate = 0;
            switch(exifOrientation)
            {
                case (int)Orientation.Rotate90:
                    rotate = 90;
                    break;
                case (int)Orientation.Rotate180:
                    rotate = 180;
                    break;
                case (int)Orientation.Rotate270:
                    rotate = 270;
                    break;
            }
            return rotate;
        }

        #pragma warning disable
        /// <summary>
        /// Example: a 4000×3000 photo requested at 1024×1024 gives halves of 2000 and 1500. With
        /// size 1, both exceed 1024, so the size becomes 2; 1500/2 = 750 is not above 1024, so the
        /// loop stops and returns 2.
        /// </summary>
        public static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            // Raw height and width of image
            int height = options.OutHeight;
            int width = options.OutWidth;
            int inSampleSize = 1;

            // An image that fits the requested size on both sides keeps 1, with no downsampling.
            if (height > reqHeight || width > reqWidth) {

                int halfHeight = height / 2;
                int halfWidth = width / 2;

                // Calculate the largest inSampleSize value that is a power of 2 and keeps both
                // height and width larger than the requested height and width.
                while ((halfHeight / inSampleSize > reqHeight) && (halfWidth / inSampleSize > reqWidth)) 
                {
                    inSampleSize *= 2;
                }
            }
            return inSampleSize;
        }

        public static Bitmap DecodeSampledBitmapFromFile(string pathName, int reqWidth, int reqHeight)
        {
            // First decode with inJustDecodeBounds=true to check dimensions
            BitmapFactory.Options options = new BitmapFactory.Options{
                InJustDecodeBounds = true
            };
            // With InJustDecodeBounds set, DecodeFile only fills OutWidth and OutHeight and
            // returns no bitmap.
            BitmapFactory.DecodeFile(pathName, options);

            // Calculate inSampleSize
            options.InSampleSize = CalculateInSampleSize(options, reqWidth, reqHeight);

            // Decode bitmap with inSampleSize set
            options.InJustDecodeBounds = false;
            // Each side is divided by InSampleSize, so the result can stay larger than requested,
            // as with 2000×1500 in the example above.
            return BitmapFactory.DecodeFile(pathName, options);
        }

        public MemoryStream RotateIfNeeded(string path)
        {
            MemoryStream stream = new MemoryStream();
            Matrix matrix = new Matrix();
            // An angle of 0 leaves the matrix as identity.
            matrix.PreRotate(PhotoExifInfo(path));

            var original = DecodeSampledBitmapFromFile(path, 1024, 1024);
            // The rotation is applied here; at 90 or 270 degrees, width and height swap.
            var rotated = Bitmap.CreateBitmap(original, 0, 0, original.Width, original.Height, matrix, false);
            var copy = rotated.Copy(Bitmap.Config.Argb8888, true);
            // Quality 100 is the highest JPEG setting; the source's EXIF is not carried over,
            // since a Bitmap holds none.
            copy.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
            // Rewound so that the caller reads from the start; the caller disposes the returned
            // stream.
            stream.Seek(0, SeekOrigin.Begin);
            copy.Dispose();
            rotated.Dispose();
            original.Dispose();
            matrix.Dispose();
            return stream;
        }

        /// <summary>
        /// Runs the same pipeline as RotateIfNeeded, but ToArray copies the whole buffer, so no
        /// rewind is needed.
        /// </summary>
        public byte[] RotateIfNeededToBytes(string path)
        {
            MemoryStream stream = new MemoryStream();
            Matrix matrix = new Matrix();
            matrix.PreRotate(PhotoExifInfo(path));

            var original = DecodeSampledBitmapFromFile(path, 1024, 1024);
            var rotated = Bitmap.CreateBitmap(original, 0, 0, original.Width, original.Height, matrix, false);
            var copy = rotated.Copy(Bitmap.Config.Argb8888, true);
            copy.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);

            copy.Dispose();
            rotated.Dispose();
            original.Dispose();
            matrix.Dispose();
            return stream.ToArray();
        }
        #pragma warning restore

        public DateTime GetCreationDate(string path)
        {
            return File.GetCreationTime(path);
        }

        /// <summary>
        /// Writes the picture as it is, EXIF included, as a new JPEG in the shared Pictures folder.
        /// </summary>
        public void SaveToPictures(Stream picture, bool withExif)
        {
            // Public Pictures folder on external storage; CreateDirectory does nothing if the
            // folder exists.
            var pictures = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures).Path;
            Directory.CreateDirectory(pictures);
            // Named from local time to the millisecond; File.Create overwrites an existing file of
            // that name.
            using (var file = File.Create(Path.Combine(pictures, "IMG_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".jpg")))
            {
                // Copies from the stream's current position to its end, so a stream not at its
                // start is only partly written.
                picture.CopyTo(file);
            }
        }
    #endregion
    }
}
