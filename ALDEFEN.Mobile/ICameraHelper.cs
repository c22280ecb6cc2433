using System;
using System.Threading.Tasks;
using ALDEFEN.SecureDataSpace.Client.Models;
using XLabs.Platform.Services.Media;

namespace ALDEFEN.Mobile
{
    /// <summary>
    /// Camera checks used before camera uploads; GetCreationDate reads the capture time of the file
    /// at path.
    /// </summary>
    public interface ICameraHelper
    {
        bool IsCameraEnabled();

        bool IsAccessToCamera();

        DateTime GetCreationDate(string path);

        /// <summary>
        /// Uploads the picked photo or video with an upload key, reporting to progress; null when
        /// it failed.
        /// </summary>
        Task<FileData> UploadFile(MediaFile file, string ulKey, IProgress<float> progress);

        /// <summary>
        /// Uploads the picked photo or video into the folder, encrypted when its room is,
        /// reporting to progress; null when it failed.
        /// </summary>
        Task<FileData> UploadFile(MediaFile file, Item folder, IProgress<float> progress);
    }
}
