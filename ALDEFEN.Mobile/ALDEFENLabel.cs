using Xamarin.Forms;
using XLabs.Platform.Device;

namespace ALDEFEN.Mobile
{
    /// <summary>
    /// ALDEFEN label.
    /// </summary>
    public class ALDEFENLabel : Label
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ALDEFEN.Mobile.ALDEFENLabel"/> class.
        /// </summary>
        public ALDEFENLabel()
        {
            // Every instance takes the branded default font, so pages built from this label follow
            // the branding without setting a font themselves.
            FontFamily = Branding.Texts.DefaultFontFamily;
        }
    }
}
