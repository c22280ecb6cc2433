/*
 * Rounded-corner button that passes its text to the base button and uses the branding's default
 * font.
 */
using Xamarin.Forms;

namespace ALDEFEN.Mobile.Clients.SDS.Views
{
	public class SDSRoundedCornersButton:RoundedCornersButton
	{
		public SDSRoundedCornersButton (string text):base(text)
		{
			FontFamily = Branding.Texts.DefaultFontFamily;
		}
	}
}
