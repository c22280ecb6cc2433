// Stand-in for the XLabs.Platform package (XLabs.Platform.Device and the media picker that takes
// or picks a photo or video). There is no camera or gallery here: the picker asks on the console
// for the path of a picture or video file and hands that file on; an empty line cancels.
using System;
using System.IO;
using System.Threading.Tasks;

namespace XLabs.Platform.Device
{
    public interface IDevice
    {
    }
}

namespace XLabs.Platform.Services.Media
{
    public enum CameraDevice { Rear }

    public class CameraMediaStorageOptions
    {
        public CameraDevice DefaultCamera { get; set; }
    }

    public class VideoMediaStorageOptions
    {
        public CameraDevice DefaultCamera { get; set; }
    }

    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        /// <summary>A new stream over the file on every read.</summary>
        public Stream Source => File.OpenRead(Path);
    }

    public interface IMediaPicker
    {
        bool IsCameraAvailable { get; }
        bool IsPhotosSupported { get; }
        bool IsVideosSupported { get; }
        Task<MediaFile> TakePhotoAsync(CameraMediaStorageOptions options);
        Task<MediaFile> SelectPhotoAsync(CameraMediaStorageOptions options);
        Task<MediaFile> TakeVideoAsync(VideoMediaStorageOptions options);
        Task<MediaFile> SelectVideoAsync(VideoMediaStorageOptions options);
    }

    public class MediaPicker : IMediaPicker
    {
        public bool IsCameraAvailable => true;
        public bool IsPhotosSupported => true;
        public bool IsVideosSupported => true;

        static Task<MediaFile> Pick(string what)
        {
            Console.WriteLine($"[media] path of the {what} (empty line cancels)");
            Console.Write("> ");
            var path = Console.In.ReadLine()?.Trim();
            if (string.IsNullOrEmpty(path))
                return Task.FromCanceled<MediaFile>(new System.Threading.CancellationToken(true));
            if (!File.Exists(path))
                return Task.FromException<MediaFile>(new FileNotFoundException("No such file", path));
            return Task.FromResult(new MediaFile(path));
        }

        public Task<MediaFile> TakePhotoAsync(CameraMediaStorageOptions options) => Pick("photo taken");
        public Task<MediaFile> SelectPhotoAsync(CameraMediaStorageOptions options) => Pick("photo picked from the gallery");
        public Task<MediaFile> TakeVideoAsync(VideoMediaStorageOptions options) => Pick("video taken");
        public Task<MediaFile> SelectVideoAsync(VideoMediaStorageOptions options) => Pick("video picked from the gallery");
    }
}
