using Xamarin.Forms;

namespace ALDEFEN.Mobile.Pages
{
    /// <summary>
    /// A content page on the branded background colour.
    /// </summary>
    public class BasePage : ContentPage
    {
        public BasePage()
        {
            BackgroundColor = Branding.Colors.BackgroundColor.ColorFromHexColor();
        }
    }
}
