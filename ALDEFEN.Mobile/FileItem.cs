using System;
using System.IO;
using Xamarin.Forms;

namespace ALDEFEN.Mobile
{
    /// <summary>
    /// A file in a room or folder. Its icon follows its FileType; a file can also be moved or
    /// copied.
    /// </summary>
    public class FileItem : DefaultItem
    {
        private FileType fileType;

        public FileItem()
        {
            FileType = FileType.Unknown;
            Actions.Add(NodeAction.Move);
        }

        public FileType FileType
        {
            get { return fileType; }
            set
            {
                fileType = value;
                Source = IconOf(value).ToBrandingImageSource();
            }
        }

        private static string IconOf(FileType type)
        {
            switch (type)
            {
                case FileType.EXE: return Branding.Images.FolderListFileIconExe;
                case FileType.IMAGE: return Branding.Images.FolderListFileIconImage;
                case FileType.DOCUMENT: return Branding.Images.FolderListFileIconDocumet;
                case FileType.MOVIE: return Branding.Images.FolderListFileIconMovie;
                case FileType.MUSIC: return Branding.Images.FolderListFileIconMusic;
                case FileType.WORD: return Branding.Images.FolderListFileIconWord;
                case FileType.EXCEL: return Branding.Images.FolderListFileIconExcel;
                case FileType.POWERPOINT: return Branding.Images.FolderListFileIconPowerpoint;
                case FileType.PDF: return Branding.Images.FolderListFileIconPdf;
                case FileType.CONTAINER: return Branding.Images.FolderListFileIconContainer;
                default: return Branding.Images.FolderListFileIconFallback;
            }
        }

        /// <summary>
        /// The extension of Name without its dot, e.g. "pdf" for "report.pdf".
        /// </summary>
        public string FileNameExtension => Path.GetExtension(Name ?? string.Empty).TrimStart('.');

        public bool IsEncrypted { get; set; }

        /// <summary>
        /// The password that unlocks the user's private key for this file in an encrypted room.
        /// </summary>
        public string EncryptionPassword { get; set; }

        /// <summary>
        /// Whether the local cache holds the file's content.
        /// </summary>
        public bool Downloaded { get; set; }

        public string Hash { get; set; }

        /// <summary>
        /// The file's content as base64, for files held in memory such as banners.
        /// </summary>
        public string Content { get; set; }

        public bool IsBanner { get; set; }

        public ImageSource ContentAsImage()
        {
            var bytes = Convert.FromBase64String(Content);
            return ImageSource.FromStream(() => new MemoryStream(bytes));
        }
    }
}
