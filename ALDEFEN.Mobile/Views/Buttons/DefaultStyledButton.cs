using Xamarin.Forms;

namespace ALDEFEN.Mobile.Views.Buttons
{
    /// <summary>
    /// A button in the branded button colour with light text.
    /// </summary>
    public class DefaultStyledButton : Button
    {
        public DefaultStyledButton(string text)
        {
            Text = text;
            BackgroundColor = Branding.Colors.ButtonColor.ColorFromHexColor();
            TextColor = Branding.Colors.TextColorOnDarkBackground.ColorFromHexColor();
        }
    }
}
