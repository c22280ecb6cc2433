using Xamarin.Forms;
using ALDEFEN.Mobile.Pages;

namespace ALDEFEN.Mobile.Clients.SDS.Views.Pages
{
	/// <summary>
	/// Default colored background page.
	/// </summary>
    public class DefaultColoredBackgroundPage : BasePage
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="ALDEFEN.Mobile.Clients.SDS.Views.Pages.DefaultColoredBackgroundPage"/> class.
		/// </summary>
        public DefaultColoredBackgroundPage()
        {
            // The background is the secondary brand colour, converted from its hex string.
            BackgroundColor = Branding.Colors.SecondaryColor.ColorFromHexColor();
        }
    }
}
