using Xamarin.Forms;

namespace ALDEFEN.Mobile
{
    /// <summary>
    /// A content page on the branded background colour, for the login and PIN pages.
    /// </summary>
    public class DefaultStyledPage : ContentPage
    {
        public DefaultStyledPage()
        {
            BackgroundColor = Branding.Colors.BackgroundColor.ColorFromHexColor();
        }
    }
}
