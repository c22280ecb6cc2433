namespace ALDEFEN.Mobile
{
    /// <summary>
    /// A video for the player: where to stream it from and the file it belongs to.
    /// </summary>
    public class VideoItem
    {
        public enum ContentType
        {
            Other
        }

        public VideoItem(string url, ContentType type, FileItem file)
        {
            Url = url;
            Type = type;
            File = file;
        }

        public string Url { get; }

        public ContentType Type { get; }

        public FileItem File { get; }
    }
}
