/*
 * Defines two footer image buttons that load their pictures from the branding image set; the
 * uploads icon sets its requested size from the given value, while the take-picture icon leaves
 * sizing to the layout that places it.
 */
namespace ALDEFEN.Mobile.Clients.SDS 
{
    using Xamarin.Forms;

    public class FooterUploadsButton : Image
    {
        public FooterUploadsButton(int pictureIconSize)
        {
            Source = Branding.Images.UlKeyRegistration.ToBrandingImageSource();
            WidthRequest = pictureIconSize;
            HeightRequest = pictureIconSize;
        }
    }

    public class FooterTakePictureButton : Image
    {
        public FooterTakePictureButton(int pictureIconSize)
        {
            Source = Branding.Images.ButtonImageNew.ToBrandingImageSource();
            HorizontalOptions = LayoutOptions.Start;
            VerticalOptions = LayoutOptions.Center;

            IsVisible = true;
        }
    }
}
