using SQLite;

namespace ALDEFEN.Mobile.Models
{
    /// <summary>
    /// A photo the camera upload has sent, known by its name and the MD5 of its content.
    /// </summary>
    public class CameraUploadItem
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string Name { get; set; }

        public string ContentMD5Hash { get; set; }
    }
}
