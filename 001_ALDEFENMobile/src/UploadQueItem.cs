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

        /// <summary>
        /// From 0 to 1.
        /// </summary>
        public float Percentage { get; set; }
    }
}
