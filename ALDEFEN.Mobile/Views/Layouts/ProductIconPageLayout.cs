using Xamarin.Forms;

namespace ALDEFEN.Mobile.Views.Layouts
{
    /// <summary>
    /// A page body with the product's icon and name on top and the page's own views below, in
    /// PageContent.
    /// </summary>
    public class ProductIconPageLayout : ContentView
    {
        /// <param name="showInfoButton">Shows the info image beside the product.</param>
        /// <param name="imageScaling">The height of the images.</param>
        /// <param name="showProductText">Shows the product name.</param>
        /// <param name="showProductIcon">Shows the product icon.</param>
        public ProductIconPageLayout(bool showInfoButton, int imageScaling, bool showProductText = true, bool showProductIcon = true)
        {
            var header = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center };
            if (showProductIcon)
            {
                header.Children.Add(new Image { Source = Branding.Images.LoginCompanyIcon.ToBrandingImageSource(), HeightRequest = imageScaling * 2 });
            }

            if (showProductText)
            {
                header.Children.Add(new ALDEFENLabel { Text = Branding.Product, VerticalOptions = LayoutOptions.Center });
            }

            if (showInfoButton)
            {
                header.Children.Add(new Image { Source = Branding.Images.ProductIconPageLayoutImageInfo.ToBrandingImageSource(), HeightRequest = imageScaling });
            }

            PageContent = new StackLayout { Padding = new Thickness(20), Spacing = 10 };
            Content = new ScrollView { Content = new StackLayout { Children = { header, PageContent } } };
        }

        public StackLayout PageContent { get; }
    }
}
