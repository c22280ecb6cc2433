using System;

namespace ALDEFEN.Mobile
{
    /// <summary>
    /// A file waiting in the camera upload queue, from the local Path into the folder ParentId.
    /// </summary>
    public class UploadQueItem : FileItem
    {
        /// <summary>
        /// The upload's id, by which progress reports find the item.
        /// </summary>
        public string Token { get; set; }

        public string Path { get; set; }

        public int ParentId { get; set; }

        /// <summary>
        /// MD5 of the content as base64; with the name it tells whether the photo was uploaded.
        /// </summary>
        public string CloudHash { get; set; }

        public IProgress<float> Progress { get; set; }

        private float percentage;

        /// <summary>
        /// From 0 to 1; the upload page shows each change.
        /// </summary>
        public float Percentage
        {
            get { return percentage; }
            set
            {
                percentage = value;
                OnPropertyChanged();
            }
        }

        public string ProgressInPercentage { get; set; }

        public UploadStatus UploadStatus { get; set; }

        public DateTime CreationDate { get; set; }

        public DateTime DateUpdated { get; set; }

        public DateTime ModifiedDate { get; set; }

        public bool ServerExists { get; set; }

        public string Extension { get; set; }

        public string OriginalName { get; set; }

        public int UserId { get; set; }

        public long FileSize { get; set; }
    }

    public enum UploadStatus
    {
        Uploading
    }
}
