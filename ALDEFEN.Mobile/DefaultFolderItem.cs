namespace ALDEFEN.Mobile
{
    /// <summary>
    /// Default folder item.
    /// </summary>
    public class DefaultFolderItem : DefaultItem
    {
        /// <summary>
        /// The files backing field.
        /// </summary>
        private string files;

        /// <summary>
        /// Initializes a new instance of the <see cref="ALDEFEN.Mobile.DefaultFolderItem"/> class.
        /// </summary>
        public DefaultFolderItem()
        {
        }

        /// <summary>
        /// Gets or sets the file count.
        /// </summary>
        /// <value>The file count.</value>
        public string Files
        {
            get
            {
                return this.files;
            }

            set
            {
                this.files = value;
                this.OnPropertyChanged("Files");
            }
        }

        /// <summary>
        /// Gets the folder second detail text.
        /// This is a combination of folder size and file count.
        /// </summary>
        /// <value>The folder second details.</value>
        public override string SecondDetail
        {
            get
            {
                var size = string.Empty;
                // A null or zero size leaves the size part empty, so folders with no known size
                // show only the file count.
                if (this.Size != null && this.Size > 0)
                {
                    size = base.SecondDetail;
                }

                var filecount = string.Empty;
                // A count of zero or below adds no count text.
                if (this.FilesCount > 1)
                {
                    filecount = string.Format(Branding.Texts.NodeListSecondDetailFileCountTextPlural, this.FilesCount);
                }
                else if (this.FilesCount == 1)
                {
                    filecount = string.Format(Branding.Texts.NodeListSecondDetailFileCountTextSingular, this.FilesCount);
                }

                // The " / " separator goes in only when both parts are present. With a size and 3
                // files the result is the size text, then " / ", then the plural count text. With
                // only one of them, that one part is returned alone.
                size = (!string.IsNullOrWhiteSpace(size) && filecount.Length > 0) ? size + " / " : size;
                size += filecount;

                return size;
            }
        }
    }
}
