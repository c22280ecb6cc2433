using Xamarin.Forms;
using ALDEFEN.Mobile.Pages;

namespace ALDEFEN.Mobile.Clients.SDS.Views.Pages
{
	/// <summary>
	/// Base Page for single views.
	/// </summary>
    public class DefaultImageBackgroundPage : BasePage
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="ALDEFEN.Mobile.Clients.SDS.Views.Pages.DefaultImageBackgroundPage"/> class.
		/// </summary>
        public DefaultImageBackgroundPage()
        {
            // On iOS the image comes from App.BackgroundImage; Android and Windows Phone share the
            // same file.
            BackgroundImage = Device.OnPlatform(App.BackgroundImage, "background.png", "background.png");
        }

		/// <summary>
		/// Gets the image button image scaling.
		/// </summary>
		/// <value>The image button image scaling.</value>
		public int ImageButtonImageScaling
        {
            // The order is iOS, Android, Windows Phone, so Android gets twice the scaling of the
            // other platforms.
            get { return Device.OnPlatform(20, 40, 20); }
        }
    }
}
