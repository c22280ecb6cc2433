namespace ALDEFEN.Mobile.Models
{
    /// <summary>
    /// A room inside a room; its icon shows whether it is encrypted.
    /// </summary>
    public class SubRoomItem : DefaultFolderItem
    {
        private bool isEncrypted;

        public SubRoomItem()
        {
            Source = Branding.Images.FolderListFileIconSubroom.ToBrandingImageSource();
        }

        public bool IsEncrypted
        {
            get { return isEncrypted; }
            set
            {
                isEncrypted = value;
                Source = (value ? Branding.Images.FolderListFileIconSubroomEncrypted : Branding.Images.FolderListFileIconSubroom).ToBrandingImageSource();
            }
        }
    }
}
