/*
 * Builds the reset-password screen from three bound controls: a username entry tied to
 * ResetPasswordNewScreenViewModel, a reset button whose command and enabled state come from that
 * view model, and a spinner shown while it is busy. The form sits in the centre column of a grid,
 * layered over a full-size background inside a scrolling RelativeLayout. OnSizeAllocated stores
 * the latest width and height in widthOld and heightOld, and when the width changes it swaps the
 * background image to suit the orientation. The layout constraints read those same two fields
 * through GetTopContentOffset and GetTopBackgroundOffset, so content and background placement
 * follow the last size the page received.
 */
using Xamarin.Forms;
using System.Linq.Expressions;
using ALDEFEN.Mobile;

namespace ALDEFEN.Mobile.Clients.SDS.Pages
{
public class ResetPasswordNewScreenPage : ContentPage
    {
        private ResetPasswordNewScreenViewModel viewModel;
        /// <summary>
        /// Image view used as the background on iOS only. On Android the page's BackgroundImage
        /// property is set instead.
        /// </summary>
        Image background;
        /// <summary>
        /// The current orientation
        /// </summary>
        private double widthOld;
        private double heightOld;
        public ResetPasswordNewScreenPage()
        {
            // The page's Navigation is handed over so the view model can pop back to the root page
            // after a successful reset.
            viewModel = new ResetPasswordNewScreenViewModel(Navigation);
            this.SetBinding(Page.TitleProperty, "Title");
            BindingContext = viewModel;

            background= new Image();

            // Device.OnPlatform takes the iOS, Android and Windows Phone values in that order, so
            // App.BackgroundImage is used on iOS and "background.png" elsewhere.
            var backgroundImageString = Device.OnPlatform<string>(App.BackgroundImage, "background.png", "background.png");

            //Setting the Background image
            if (Device.OS == TargetPlatform.iOS)
            {
                // On iOS the image goes into the background view placed in the root layout.
                // Android uses the page property instead, and other platforms get neither.
                background.Source = backgroundImageString.ToBrandingImageSource();
            }
            else if (Device.OS == TargetPlatform.Android)
            {
                BackgroundImage = backgroundImageString;
            }
			            
			var username = new Entry {
				Placeholder = Branding.Texts.SetNewPasswordTextEnterUsernamePlaceholder, 
				Keyboard = Keyboard.Email,
				BackgroundColor = Color.Transparent,
				HorizontalOptions = LayoutOptions.FillAndExpand, 
				VerticalOptions = LayoutOptions.FillAndExpand,
			};	
			// Two-way binding sends every edit to the view model's Username setter, which decides
			// again whether the reset button is enabled.
			username.SetBinding (Entry.TextProperty, "Username", BindingMode.TwoWay);

            var userInformationTitle = new Label ()
            {
                TextColor = BrandingExtensions.ColorFromHexColor (Branding.Colors.TextColorOnLightBackground),
                FontSize = Branding.H4,
                HorizontalOptions = LayoutOptions.Center,
                Text = Branding.Texts.ResetPasswordPageResetPasswordDescription
            };

            var resetButton = new RoundedCornersButton(Branding.Texts.ResetPasswordResetButtonText) {
                StyleId = "LoginButton",
                FontFamily=Branding.Texts.DefaultFontFamily,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                WidthRequest=200,
            };

            resetButton.SetBinding<ResetPasswordNewScreenViewModel>(Button.CommandProperty, vm => vm.ActionButton);
            // The button is enabled only while the view model's flag is true: a username that
            // passes validation and no reset request in progress.
            resetButton.SetBinding<ResetPasswordNewScreenViewModel> (IsEnabledProperty, vm => vm.IsResetButtonEnabled);
            if (Device.OS == TargetPlatform.iOS) {
                resetButton.Style = ButtonDisableableStyle.ButtonDisableable;
            }

                       
            var activityIndicator = new ActivityIndicator ();
            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            activityIndicator.SetBinding (IsVisibleProperty, "IsBusy");

            var resetButtonLayout = new RelativeLayout ();

            resetButtonLayout.WidthRequest = resetButton.WidthRequest;
            resetButtonLayout.HeightRequest = resetButton.Height;
            resetButtonLayout.HorizontalOptions = LayoutOptions.Center;
            resetButtonLayout.Children.Add (resetButton,
                        Constraint.Constant (0),
                        Constraint.Constant (0));         
            // The spinner's left edge sits 50 units in from the reset button's right edge, and it
            // is centred vertically on the button.
            resetButtonLayout.Children.Add (activityIndicator,
                Constraint.RelativeToView (resetButton,
                (rl, view) => {
                    return view.Width - 50;
                }),
                Constraint.RelativeToView (resetButton, (rl, view) => (view.Height / 2) - (activityIndicator.Height / 2))
            );

            // Phones get 40 units of top padding on the form, while every other idiom gets 250,
            // pushing the form further down the page.
            var topOffset =  40;
            if (Device.Idiom != TargetIdiom.Phone) {
                topOffset =  250;
            }     
         
			var form = new StackLayout()
			{
				Padding = new Thickness(15, topOffset, 15, 30),
				HorizontalOptions = LayoutOptions.Center, 
				VerticalOptions = LayoutOptions.Center,
				Children = { 
					userInformationTitle,
					username
				}
			};
            // Both branches set the same 300 width, so the only difference is the extra 20 spacing
            // between form children on phones.
            if (Device.Idiom == TargetIdiom.Phone) {
                form.Spacing = 20;
                username.WidthRequest = 300;
            } else {
                username.WidthRequest = 300;
            }

            var grid = new Grid();
            // The single star row takes the full height. The two star columns split the leftover
            // width equally, which keeps the auto-sized centre column centred. For example, an
            // 800-wide grid whose centre content measures 280 gives 260 to each side column.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(300, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(280, GridUnitType.Auto) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // Column 1, row 0 places the form and button stack in the centred middle column.
            grid.Children.Add(new StackLayout {
                HorizontalOptions = LayoutOptions.Center,
				Padding = new Thickness (0, 90, 0, 0),
                WidthRequest = 280,
				Children = {
					form,
					resetButtonLayout,
				}
            },1,0);

            var rootLayout = new RelativeLayout();
            // The background starts above the layout's top by the offset and is taller by the same
            // amount, so its bottom edge lines up with the layout's bottom. For example, with a
            // screen height of 667 and a layout height of 603 in portrait, the image sits at y =
            // -64 and is 667 tall.
            rootLayout.Children.Add(background,
                Constraint.Constant(0),
                Constraint.RelativeToParent(parent => { return -GetTopBackgroundOffset(parent); }),
                Constraint.RelativeToParent(parent => { return parent.Width; }),
                Constraint.RelativeToParent(parent => { return parent.Height + GetTopBackgroundOffset(parent); })
                );
            // Content moves down 40 in portrait or up 100 in landscape. On Android its height also
            // shrinks by that offset, so in landscape it grows by 100.
            rootLayout.Children.Add(grid,
                Constraint.Constant(0),
                Constraint.RelativeToParent(parent => { return GetTopContentOffset(); }),
                Constraint.RelativeToParent(parent => { return parent.Width; }),
                Constraint.RelativeToParent(parent => { return (parent.Height - (Device.OS == TargetPlatform.Android ? GetTopContentOffset() : 0)); })
                );
            // Wrapping the layout in a ScrollView lets the form scroll when it is taller than the
            // space the page gets.
            this.Content =new ScrollView { Content = rootLayout };
        }

        /// <summary>
        /// Get the top content offset
        /// </summary>
        /// <returns>The top content offset.</returns>
        private int GetTopContentOffset ()
        {
            //Landscape
            if (widthOld > heightOld) {
                // Landscape is judged from the last size stored by OnSizeAllocated. Before the
                // first call both fields are 0, so the portrait value 40 is returned.
                return -100;
            } else {
                return 40;
            }
        }

        /// <summary>
        /// Get the top background offset
        /// </summary>
        /// <param name="parent">Parent.</param>
        /// <returns>The top background offset.</returns>
        private double GetTopBackgroundOffset(RelativeLayout parent)
        {
            //Landscape
            if (widthOld > heightOld) {
                // In landscape, App.ScreenWidth is measured against the layout height in place of
                // App.ScreenHeight.
                return App.ScreenWidth - parent.Height;
            } else {
                return App.ScreenHeight - parent.Height;
            }
        }

        /// <summary>
        /// Method that triggers when the orientation changes (Device rotates)
        /// </summary>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        protected override void OnSizeAllocated (double width, double height)
        {
            // The old width is captured before the fields are overwritten so the check below can
            // compare against it. heightOld is updated on every call, so the offset helpers always
            // see the newest size.
            var previousWidth = widthOld;
            widthOld = width;
            heightOld = height;

            //because OnSizeAllocated is called several times:
            base.OnSizeAllocated (width, height);
            // A call whose width is unchanged skips the image swap, including calls where only the
            // height changed.
            if (width == previousWidth)
                return;
   
            var imageString = string.Empty;
            if (Device.OS == TargetPlatform.iOS)
            {
                // When the page is wider than tall, the screen dimensions are passed in swapped
                // order to the iOS lookup table.
                if(width > height){
                    imageString = GetBackgroundImage(App.ScreenHeight,App.ScreenWidth);               
                }else{
                    imageString = GetBackgroundImage(App.ScreenWidth,App.ScreenHeight);                  
                }
                background.Source = imageString;
            }
            else if (Device.OS == TargetPlatform.Android)
            {
                // Android picks its image from the page's own allocated size, not from the screen
                // size.
                imageString = GetBackgroundImageForDroid(width,height);
                BackgroundImage = imageString;
            }
        }

        /// <summary>
        /// Get the background image
        /// </summary>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        /// <returns>The background image.</returns>
        private string GetBackgroundImage(double width,double height){

            var imageString = "BackgroundImage.png";
            if (width == 480 && height == 320)
            {
                imageString = "BackgroundImage-Landscape-480h@2x.png";
            }
            if (width == 320 && height == 480)
            {
                imageString = "BackgroundImage.png";
            }
            if (width == 640 && height == 960)
            {
                imageString = "BackgroundImage@2x.png";
            }
            if (width == 640 && height == 1136)
            {
                imageString = "BackgroundImage-568h@2x.png";
            }
            if (width == 750 && height == 1334)
            {
                imageString = "BackgroundImage-667h@2x.png";
            }
            if (width == 1242 && height == 2208)
            {
                imageString = "BackgroundImage-736@3x.png";
            }
            if (width == 1136 && height == 640)
            {
                imageString = "BackgroundImage-Landscape-568h@2x.png";
            }
            if (width == 1334 && height == 640)
            {
                imageString = "BackgroundImage-Landscape-667h@2x.png";
            }
            if (width == 2208 && height == 1242)
            {
                imageString = "BackgroundImage-Landscape-736h@3x.png";
            }
            if (width == 768 && height == 1024)
            {
                imageString = "BackgroundImage-Portrait.png";
            }
            if (width == 1536 && height == 2048)
            {
                imageString = "BackgroundImage-Portrait@2x.png";
            }
            if (width == 1024 && height == 768)
            {
                imageString = "BackgroundImage-Landscape.png";
            }
            if (width == 2048 && height == 1536)
            {
                imageString = "BackgroundImage-Landscape@2x.png";
            }
            if (width == 320 && height == 568)
            {
                imageString = "BackgroundImage-568h@2x.png";
            }
            if (width == 375 && height == 667)
            {
                imageString = "BackgroundImage-667h@2x.png";
            }
            if (width == 414 && height == 736)
            {
                imageString = "BackgroundImage-736h@3x.png";
            }
            if (width == 568 && height == 320)
            {
                imageString = "BackgroundImage-Landscape-568h@2x.png";
            }
            if (width == 667 && height == 375)
            {
                imageString = "BackgroundImage-Landscape-667h@2x.png";
            }
            if (width == 736 && height == 414)
            {
                imageString = "BackgroundImage-Landscape-736h@3x.png";
            }
            if (width == 768 && height == 1024)
            {
                imageString = "BackgroundImage-Portrait@2x.png";
            }
            if (width == 1024 && height == 768)
            {
                imageString = "BackgroundImage-Landscape@2x.png";
            }

            return imageString;
        }

        private string GetBackgroundImageForDroid(double width,double height){

            // A square size matches neither check and keeps the default. For example, 360×640
            // gives the 736h portrait image and 640×360 the landscape one.
            var imageString = "BackgroundImage_Portrait_2x.png";
            if (width < height)
            {
                imageString = "BackgroundImage_736h_3x.png";
            }
            if (height < width)
            {
                imageString = "BackgroundImage_Landscape_736h_3x.png";
            }

            return imageString;
        }        
    }
}
