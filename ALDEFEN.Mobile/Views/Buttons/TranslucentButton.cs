using Xamarin.Forms;

namespace ALDEFEN.Mobile.Views.Buttons
{
    /// <summary>
    /// A button without a background, for a secondary choice over an image.
    /// </summary>
    public class TranslucentButton : Button
    {
        public TranslucentButton(string text)
        {
            Text = text;
            BackgroundColor = Color.Transparent;
            TextColor = Branding.Colors.TextColorOnDarkBackground.ColorFromHexColor();
        }
    }
}
