namespace ALDEFEN.Mobile
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Data room item.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Model class is highly related to internal model super class")]
    public class DataRoomItem : DefaultFolderItem
    {
        /// <summary>
        /// The is encrypted backing field.
        /// </summary>
        private bool isEncrypted;

        /// <summary>
        /// Initializes a new instance of the <see cref="ALDEFEN.Mobile.DataRoomItem"/> class.
        /// </summary>
        public DataRoomItem()
        {
            // New data rooms start with the unencrypted icon, matching the default false value of
            // isEncrypted.
            this.Source = Branding.Images.FolderListFileIconDataroom.ToBrandingImageSource();
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ALDEFEN.Mobile.DataRoomItem"/> is encrypted.
        /// </summary>
        /// <value><c>true</c> if is encrypted; otherwise, <c>false</c>.</value>
        public bool IsEncrypted
        {
            get
            {
                return this.isEncrypted;
            }

            set
            {
                this.isEncrypted = value;
                // The icon follows the flag on every set, so the value assigned last decides which
                // branded image is shown.
                if (this.isEncrypted)
                {
                    this.Source = Branding.Images.FolderListFileIconDataroomEncrypted.ToBrandingImageSource();
                }
                else
                {
                    this.Source = Branding.Images.FolderListFileIconDataroom.ToBrandingImageSource();
                }
            }
        }
    }
}
