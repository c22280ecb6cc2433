/*
 * Builds a 50-unit-high footer with a branding-coloured band, a full-size stack holding the
 * upload-key image, and, when branding flags allow, a take-picture icon at the left and an uploads
 * icon at the right. Its own view model is the binding context, and tapping the upload-key image
 * runs the view model's upload command with the constructor's scan-only flag as the parameter.
 */
using Xamarin.Forms;

namespace ALDEFEN.Mobile.Clients.SDS.Views
{
    public class FooterWithUploadKeyButton : RelativeLayout
    {
        public FooterWithUploadKeyButton(bool allowScanOnly = false)
        {
            HeightRequest = 50;

            var viewModel = new FooterWithUploadKeyButtonViewModel();
            BindingContext = viewModel;

            var footerPanel = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.Transparent
            };

            // Device.OnPlatform takes the iOS, Android and Windows Phone values in that order, so
            // the corner icons are 30 units on iOS and 50 elsewhere.
            var pictureIconSize = Device.OnPlatform<int>(30, 50, 50);

            var pictureButton = new FooterTakePictureButton(pictureIconSize);

            BackgroundColor = Color.Transparent;
            // The band starts 10 units down and fills the rest of the height, so with the 50-unit
            // request it is 40 high, and the top 10 units stay transparent so the images can rise
            // above it.
            Children.Add(new BoxView
            {
                Color = Branding.Colors.FooterColor.ColorFromHexColor(),
                HorizontalOptions = LayoutOptions.Fill
            }, Constraint.Constant(0),
                    Constraint.Constant(10),
                    Constraint.RelativeToParent(parent => parent.Width),
                Constraint.RelativeToParent(parent => parent.Height - 10));

            Children.Add(footerPanel,
                Constraint.Constant(0), 
                Constraint.Constant(0),
                Constraint.RelativeToParent(parent => parent.Width),
                Constraint.RelativeToParent(parent => parent.Height));

            // bool.Parse throws unless the branding text reads true or false (case and surrounding
            // spaces are ignored), so a malformed flag stops the footer from being built.
            if (bool.Parse(Branding.Texts.FeatureFooterTakePictureButton))
            {
                Children.Add(pictureButton,
                    Constraint.Constant(10),
                    Constraint.Constant(Device.OnPlatform<int>(10, 20, 20)),
                        Constraint.Constant(pictureIconSize),
                    Constraint.Constant(pictureIconSize));
            }

            var ulKeyButton = new Image
            {
                StyleId = "ulKeyButton",
                Source = Branding.Images.UlKeyRegistration_Inactive.ToBrandingImageSource(),
                WidthRequest = Device.OnPlatform(80, 100, 70),
                HeightRequest = Device.OnPlatform(50, 60, 100),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };

            var ulKeyTapGesture = new TapGestureRecognizer();
            ulKeyTapGesture.Tapped += (sender, e) => viewModel.UploadCommand.Execute(allowScanOnly);
            ulKeyButton.GestureRecognizers.Add(ulKeyTapGesture);

            footerPanel.Children.Add(ulKeyButton);

            var uploadsTapGesture = new TapGestureRecognizer();

            uploadsTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "UploadPageCommand");

            if (bool.Parse(Branding.Texts.FeatureFooterUploadsButton))
            {
                // The icon's left edge sits its own width plus 20 from the right edge, for example
                // at 360 - 50 - 20 = 290 in a 360-wide footer with 50-unit icons.
                Children.Add(new FooterUploadsButton(pictureIconSize),
                    Constraint.RelativeToParent(parent => parent.Width - pictureIconSize - 20),
                    Constraint.Constant(Device.OnPlatform<int>(15, 20, 20)),
                    Constraint.Constant(pictureIconSize),
                    Constraint.Constant(pictureIconSize));
            }
        }
    }
}
