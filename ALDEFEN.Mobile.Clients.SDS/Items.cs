/*
 * Defines the side-menu entries. Each one is a MenuItem that sets its shown text and Name in its
 * constructor, and all but ValidatePinPageItem override ImageSource with their own branding icon.
 */
using Xamarin.Forms;

namespace ALDEFEN.Mobile.Clients.SDS
{
	public class DataRoomPageItem : MenuItem
	{
		public DataRoomPageItem ()
		{
			DisplayText = Branding.Texts.MenuDataRoomText;
			Name = Branding.Texts.MenuDataRoomText;
		}

		public override ImageSource ImageSource {
			get { 
                return Branding.Images.MenuDataRoom.ToBrandingImageSource ();
			}
		}
	}

	public class LogoutPageItem : MenuItem
	{
		public LogoutPageItem ()
		{
			// Name is a fixed string here rather than a branding text, so this row's Key stays
			// "logout" whatever the branding.
			Name = "Logout";
			DisplayText = Branding.Texts.MenuLogoutText;
		}

		public override ImageSource ImageSource {
			get { 
                return Branding.Images.MenuLogout.ToBrandingImageSource ();
			}
		}
	}

    public class ValidatePinPageItem : MenuItem
    {
        /// <summary>
        /// With no ImageSource override, this row shows the base MenuItem icon.
        /// </summary>
        public ValidatePinPageItem()
        {
            DisplayText = "Validate Pin";
            Name = "Pin";
        }
    }

	public class SharesPageItem : MenuItem
	{
		public SharesPageItem ()
		{
			// The shown text is fixed, while Name, and so Key, comes from the branding texts.
			DisplayText = "Shares";
			Name = Branding.Texts.MenuShareText;
		}

		public override ImageSource ImageSource {
			get { 
                return Branding.Images.MenuShare.ToBrandingImageSource ();
			}
		}
	}


	public class FavoritesPageItem : MenuItem
	{
		public FavoritesPageItem ()
		{
			DisplayText = "Favorites";
			Name = Branding.Texts.MenuFavoriteText;
		}

		public override ImageSource ImageSource {
			get { 
                return Branding.Images.MenuFavorite.ToBrandingImageSource ();
			}
		}
	}
}
