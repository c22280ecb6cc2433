using Xamarin.Forms;

namespace ALDEFEN.Mobile
{
    /// <summary>
    /// Aspect image cell.
    /// </summary>
    public class AspectImageCell : ImageCell
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ALDEFEN.Mobile.AspectImageCell"/> class.
        /// </summary>
        public AspectImageCell()
        {
            // A branding value not starting with "#" falls back to purple instead of throwing.
            TextColor = Branding.Colors.TextColorOnLightBackground.ColorFromHexColor();
        }
    }
}
