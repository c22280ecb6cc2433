using System.IO;

namespace ALDEFEN.Mobile
{
    public interface IPhotosService
    {
        /// <summary>
        /// Returns the EXIF orientation value that RotateIfNeeded uses to turn the photo upright.
        /// </summary>
        int PhotoExifInfo(string path);

        MemoryStream RotateIfNeeded(string path);

        byte[] RotateIfNeeded2(string path);
    }
}
