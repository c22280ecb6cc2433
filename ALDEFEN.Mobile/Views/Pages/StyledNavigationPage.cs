using Xamarin.Forms;

namespace ALDEFEN.Mobile.Views.Pages
{
    /// <summary>
    /// A navigation page whose bar takes the branded colours.
    /// </summary>
    public class StyledNavigationPage : NavigationPage
    {
        public StyledNavigationPage(Page root) : base(root)
        {
            BarBackgroundColor = Branding.Colors.NavigationBarColor.ColorFromHexColor();
            BarTextColor = Branding.Colors.NavigationBarTextColor.ColorFromHexColor();
        }
    }
}
