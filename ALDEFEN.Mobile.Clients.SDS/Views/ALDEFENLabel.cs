/*
 * Label that takes the branding's default font family when created.
 */
using Xamarin.Forms;

namespace ALDEFEN.Mobile.Clients.SDS.Views
{
	public class ALDEFENLabel:Label
	{
		public ALDEFENLabel ()
		{
			FontFamily = Branding.Texts.DefaultFontFamily;
		}
	}
}
