namespace ALDEFEN.Mobile.Models
{
    /// <summary>
    /// The room that files sent with an upload key arrive in.
    /// </summary>
    public class InboxItem : DefaultFolderItem
    {
        public InboxItem()
        {
            Source = Branding.Images.FolderListFileIconInbox.ToBrandingImageSource();
        }
    }
}
