namespace ALDEFEN.Mobile.Models
{
    /// <summary>
    /// The room that holds the marketing banners.
    /// </summary>
    public class MarketingRoomItem : DefaultFolderItem
    {
        public MarketingRoomItem()
        {
            Source = Branding.Images.FolderListFileIconMarketing.ToBrandingImageSource();
        }
    }
}
