/*
 * Builds a branded button; branding text flags, parsed with bool.Parse, decide on a white
 * one-pixel border and whether corners are squared off.
 */
using Xamarin.Forms;

namespace ALDEFEN.Mobile
{
	public class RoundedCornersButton : Button
	{
		public RoundedCornersButton (string text)
		{
			if (bool.Parse (Branding.Texts.FeatureButtonBorder)) {
				this.BorderWidth = 1;
				this.BorderColor = Color.White;
			}
			this.BackgroundColor = Branding.Colors.ButtonColor.ColorFromHexColor ();
			this.TextColor = Color.White;
			this.Text = text;

            if(!bool.Parse(Branding.Texts.FeatureButtonRoundedCorners))
            {
                this.BorderRadius = 0;
            }
		}
	}
}
