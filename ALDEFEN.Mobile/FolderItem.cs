namespace ALDEFEN.Mobile
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Folder item.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Model class is highly related to internal model super class")]
    public class FolderItem : DefaultFolderItem
    {
        /// <summary>
        /// The is encrypted backing field.
        /// </summary>
        private bool isEncrypted;

        /// <summary>
        /// Initializes a new instance of the <see cref="ALDEFEN.Mobile.FolderItem"/> class.
        /// </summary>
        public FolderItem()
        {
            // Among the folder types shown, only plain folders add Copy to the actions list.
            this.Source = Branding.Images.FolderListFileIconFolder.ToBrandingImageSource();
            this.Actions.Add(NodeAction.Copy);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ALDEFEN.Mobile.FolderItem"/> is encrypted.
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
                // Unlike the data room flag, this one raises a change notification so that bound
                // views can refresh.
                this.OnPropertyChanged("IsEncrypted");
            }
        }
    }
}
