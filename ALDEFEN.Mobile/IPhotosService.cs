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

        byte[] RotateIfNeededToBytes(string path);

        /// <summary>
        /// Saves the picture into the device's pictures, with its EXIF data when withExif is set.
        /// </summary>
        void SaveToPictures(Stream picture, bool withExif);
    }
}
