/*
 * Menu entry for the upload page. The branded upload text serves as both its display text and its
 * name, and its icon is the branded data-room image.
 */
using Xamarin.Forms;
using ALDEFEN.Mobile.Clients.SDS.Models.Menu;

namespace ALDEFEN.Mobile.Clients.SDS
{
    public class UploadPageItem : MenuItem
    {
        public UploadPageItem()
        {
            DisplayText = Branding.Texts.MenuUploadText;
            Name = Branding.Texts.MenuUploadText;
        }

        public override ImageSource ImageSource
        {
            get
            {
                return Branding.Images.MenuDataRoom.ToBrandingImageSource();
            }
        }
    }
}
