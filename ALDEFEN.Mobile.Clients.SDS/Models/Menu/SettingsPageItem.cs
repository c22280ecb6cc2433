/*
 * Menu entry for the settings page. It shows the branded settings text and image, has the fixed
 * name "Settings", and carries an OpenUploadSync flag that is set once at construction and is
 * false by default.
 */
using Xamarin.Forms;
using ALDEFEN.Mobile.Clients.SDS.Models.Menu;


namespace ALDEFEN.Mobile.Clients.SDS.Models.Menu
{
    public class SettingsPageItem : MenuItem
    {
        public SettingsPageItem(bool openUploadSync = false)
        {
            DisplayText = Branding.Texts.SettingsPageMenuText;

            Name = "Settings";
            OpenUploadSync = openUploadSync;
        }

        public bool OpenUploadSync { get; private set; }

        public override ImageSource ImageSource
        {
            get
            {
                return Branding.Images.SettingsPageMenuImage.ToBrandingImageSource();
            }
        }
    }
}
