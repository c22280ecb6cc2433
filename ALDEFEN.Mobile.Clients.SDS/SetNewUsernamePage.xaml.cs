/*
 * Builds, in code, a page where the user types a new username twice, toggles agreement to a EULA
 * and taps a button to go on. All input is two-way bound to a SetNewUsernameViewModel, which also
 * supplies the title, the button's command and enabled state, and the busy flag. A background
 * image sits behind the content in a RelativeLayout wrapped in a ScrollView. OnSizeAllocated
 * stores the latest size and swaps the background file on iOS and Android. The layout constraints
 * read that stored size through GetTopContentOffset and GetTopBackgroundOffset, and appearing and
 * disappearing events are passed on to the view model.
 */
using Xamarin.Forms;
using ALDEFEN.SecureDataSpace.Client;

namespace ALDEFEN.Mobile.Clients.SDS
{
	public partial class SetNewUsernamePage : ContentPage
	{
		SetNewUsernameViewModel viewModel;
		Image background;
		/// <summary>
		/// Last size seen by OnSizeAllocated. Both stay 0 until the first allocation, so until then
		/// the offset helpers take their portrait branch.
		/// </summary>
		double widthOld;
		double heightOld;

		public SetNewUsernamePage (INavigation navigation)
		{
		    viewModel = new SetNewUsernameViewModel(navigation);
		    // The path "Title" has no source of its own. It resolves once BindingContext is set on
		    // the next line, and children such as the activity indicator inherit that same context
		    // for their "IsBusy" bindings.
		    this.SetBinding(Page.TitleProperty, "Title");
            this.BindingContext = viewModel;

		    this.background = new Image();
            // iOS starts with App.BackgroundImage and the other platforms with "background.png".
            // On iOS and Android, OnSizeAllocated later replaces Source with a plain file name.
            this.background.Source = Device.OnPlatform(
                App.BackgroundImage,
                "background.png",
                "background.png"
            ).ToBrandingImageSource();

			Entry EntryUsername = new Entry {
				Placeholder = Branding.Texts.SetNewUsernameTextUsernameEntryPlaceholder,
				Keyboard = Keyboard.Email,
				BackgroundColor = Color.Transparent,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};

			EntryUsername.SetBinding<SetNewUsernameViewModel> (Entry.TextProperty, vm => vm.Username, BindingMode.TwoWay);

			Entry EntryUsernameConfirm = new Entry {
				Placeholder = Branding.Texts.SetNewUsernameTextUsernameConfirmEntryPlaceholder,
				Keyboard = Keyboard.Email,
				BackgroundColor = Color.Transparent,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};

			EntryUsernameConfirm.SetBinding<SetNewUsernameViewModel> (Entry.TextProperty, vm => vm.ConfirmUsername, BindingMode.TwoWay);

			Switch Checkbox = new Switch {

			};

			Checkbox.SetBinding<SetNewUsernameViewModel> (Switch.IsToggledProperty, vm => vm.AgreeEULA, BindingMode.TwoWay);

			var stackAgreement = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				Children = { 
					Checkbox,
					new ALDEFENLabel {
						Text = Branding.Texts.SetNewUsernameAgreeText,
						TextColor = Branding.Colors.TextColorOnLightBackground.ColorFromHexColor(),
						VerticalOptions = LayoutOptions.Center,
						FontSize = Branding.H6
					}
				}
			};

			Label Link = new Label{
				TextColor = Color.Blue,
				Text = Branding.Texts.SetNewUsernameEULAText,
				FontSize = Branding.H6
			};
			var linkTap = new TapGestureRecognizer();
			// A tap runs AcceptEULACommand with a null parameter. The label looks like a link only
			// because of its blue text colour.
			linkTap.Tapped += (sender, e) => {viewModel.AcceptEULACommand.Execute(null);};
			Link.GestureRecognizers.Add(linkTap);
			// Width of the box that holds the link: 170 units, narrowed to 100 on Android.
			var linkWidth = 170;
			if (Device.OS == TargetPlatform.Android){
				linkWidth = 100;
			}

			var stackEula = new StackLayout{
				Orientation = StackOrientation.Horizontal,
				Padding = new Thickness(0, 5, 0, 15),
				HorizontalOptions = LayoutOptions.Center,
				Children = { 
					stackAgreement,
					new StackLayout{
						WidthRequest = linkWidth,
						Padding = new Thickness (0, 8, 0, 0),
						Children = { 
							Link
						}
					}
				}
			};

			var SignupButton = new RoundedCornersButton(Branding.Texts.SetNewUsernameNextButtonText) {
				StyleId = "LoginButton",
				FontFamily = Branding.Texts.DefaultFontFamily,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				WidthRequest = 200
			};

			// Both the command and IsEnabled come from the view model, so the view model alone
			// decides when the button can be pressed.
			SignupButton.SetBinding<SetNewUsernameViewModel> (Button.CommandProperty, vm => vm.NextCommand, BindingMode.Default);
			SignupButton.SetBinding<SetNewUsernameViewModel> (VisualElement.IsEnabledProperty, vm => vm.IsNextButtonEnabled, BindingMode.Default);

			if (Device.OS == TargetPlatform.iOS){
				SignupButton.Style = ButtonDisableableStyle.ButtonDisableable;
			}

			var activityIndicator = new ActivityIndicator ();
			activityIndicator.SetBinding (ActivityIndicator.IsRunningProperty, "IsBusy");
			activityIndicator.SetBinding (ActivityIndicator.IsVisibleProperty, "IsBusy");

			// The button's Height is read here before any layout has run, so this value is not the
			// button's laid-out height.
			var SignupOverlay = new RelativeLayout {
				WidthRequest = SignupButton.WidthRequest,
				HeightRequest = SignupButton.Height,
				HorizontalOptions = LayoutOptions.Center
			};

			SignupOverlay.Children.Add(
				SignupButton,
				Constraint.Constant (0),
				Constraint.Constant (0)
			);
			// The spinner's left edge sits 50 units left of the button's right edge. Its y
			// position centres it vertically: for a button 44 high and a spinner 20 high, y = 22 -
			// 10 = 12.
			SignupOverlay.Children.Add(
				activityIndicator,
				Constraint.RelativeToView (SignupButton, (Parent, sibling) => {
					return sibling.Width-50;
				}),
				Constraint.RelativeToView (SignupButton, (rl, view) => {
					return view.Height/2 - activityIndicator.Height/2;
				})
			);

			var Headline = new Label () 
			{ 
				TextColor = Branding.Colors.TextColorOnLightBackground.ColorFromHexColor(),
				FontSize = Branding.H5, 
				HorizontalOptions = LayoutOptions.Center, 
				HorizontalTextAlignment = TextAlignment.Center,
				Text = Branding.Texts.SetNewUsernameMainText 
			};

			// Top padding of the input block is 100 on phones and 300 on every other idiom.
			var TopContentOffset = 100;
			if (Device.Idiom != TargetIdiom.Phone) {
				TopContentOffset = 300;
			}
			var loginStack = new StackLayout {
				Padding = new Thickness (40, TopContentOffset, 40, 15),
				HorizontalOptions = LayoutOptions.Center,
				Children = {
					Headline,
					EntryUsername,
					EntryUsernameConfirm
				}
			};

			// Both branches set the same 300 width. Only phones get the extra spacing of 20.
			if (Device.Idiom == TargetIdiom.Phone) {
				loginStack.Spacing = 20;
				EntryUsername.WidthRequest = 300;
				EntryUsernameConfirm.WidthRequest = 300;
			} else {
				EntryUsername.WidthRequest = 300;
				EntryUsernameConfirm.WidthRequest = 300;
			}

			var contentStack = new StackLayout
			{
				Children = 
				{
			        new StackLayout
				    {
				        Children =
				        {
				            loginStack,
				            stackEula,
				            SignupOverlay
				        }
				    }
				}
			};
			RelativeLayout rootLayout = new RelativeLayout();

            // The background starts at y = -offset and is offset taller than the parent, so it
            // extends above the layout's top while its bottom stays level with the layout's
            // bottom. Example: with App.ScreenHeight 667 and a parent height of 600, the offset is
            // 67, so y = -67 and the height is 667.
            rootLayout.Children.Add(
                background, 
                Constraint.Constant(0),
                Constraint.RelativeToParent((parent) =>-GetTopBackgroundOffset(parent)),
                 Constraint.RelativeToParent((parent) =>parent.Width),
                  Constraint.RelativeToParent((parent) => parent.Height+GetTopBackgroundOffset(parent))
            );

            // The content's top is 30 in portrait and -90 when the stored width exceeds the stored
            // height, which moves the content up in landscape.
            rootLayout.Children.Add (
                contentStack, 
                Constraint.Constant(0),
                Constraint.RelativeToParent((parent)=>GetTopContentOffset()),
                Constraint.RelativeToParent((parent)=>parent.Width),
                Constraint.RelativeToParent((parent) => parent.Height)
            );

			Content = new ScrollView { Content = rootLayout };
		}

		/// <summary>
		/// base runs first, then the view model is told the page has gone.
		/// </summary>
		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			viewModel.OnViewDisappearing();
		}

		/// <summary>
		/// base runs first, then the view model is told the page is showing.
		/// </summary>
		protected override void OnAppearing()
		{
			base.OnAppearing();
			viewModel.OnViewAppearing();
		}

        /// <summary>
        /// Decides from the size stored by OnSizeAllocated, not from the layout's own size, so the
        /// result follows the latest allocation.
        /// </summary>
        private int GetTopContentOffset() {
            if (widthOld > heightOld) {
                return -90;
            }

            return 30;
        }

        /// <summary>
        /// Returns the gap between a screen dimension taken from App and the parent's height. When
        /// the stored width exceeds the stored height, App.ScreenWidth is used instead of
        /// App.ScreenHeight.
        /// </summary>
        private double GetTopBackgroundOffset(RelativeLayout parent) {
            if (widthOld > heightOld) {
                return App.ScreenWidth - parent.Height;
            }

            return App.ScreenHeight - parent.Height;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // A change in height alone returns here. In that case the stored height keeps its old
            // value and the background is not reloaded.
            if (width == widthOld)
            {
                return;
            }

            if (widthOld != width)
            {
                widthOld = width;
                heightOld = height;
            }

            var bgPath = string.Empty;

            if (Device.OS == TargetPlatform.iOS)
            {
            	// The App screen dimensions are swapped when the page is wider than tall, so
            	// GetBackgroundImage receives them in landscape order.
            	if (width > height) 
				{
					bgPath = GetBackgroundImage(App.ScreenHeight, App.ScreenWidth);
				} else {
					bgPath = GetBackgroundImage(App.ScreenWidth, App.ScreenHeight);
				}

            	background.Source = bgPath;
            }

            if (Device.OS == TargetPlatform.Android)
            {
                bgPath = GetBackgroundImageForDroid(width, height);
                background.Source = bgPath;
            }
        }

        private string GetBackgroundImage(double width, double height)
        {
        	var image = "BackgroundImage.png";

			if (width == 480 && height == 320) {
				image = "BackgroundImage-Landscape-480h@2x.png";
			}
			if (width == 320 && height == 480) {
				image = "BackgroundImage.png";
			}
			if (width == 640 && height == 960) {
				image = "BackgroundImage@2x.png";
			}
			if (width == 640 && height == 1136) {
				image = "BackgroundImage-568h@2x.png";
			}
			if (width == 750 && height == 1334) {
				image = "BackgroundImage-667h@2x.png";
			}
			if (width == 1242 && height == 2208) {
				image = "BackgroundImage-736@3x.png";
			}
			if (width == 1136 && height == 640) {
				image = "BackgroundImage-Landscape-568h@2x.png";
			}
			if (width == 1334 && height == 640) {
				image = "BackgroundImage-Landscape-667h@2x.png";
			}
			if (width == 2208 && height == 1242) {
				image = "BackgroundImage-Landscape-736h@3x.png";
			}
			if (width == 768 && height == 1024) {
				image = "BackgroundImage-Portrait.png";
			}
			if (width == 1536 && height == 2048) {
				image = "BackgroundImage-Portrait@2x.png";
			}
			if (width == 1024 && height == 768) {
				image = "BackgroundImage-Landscape.png";
			}
			if (width == 2048 && height == 1536) {
				image = "BackgroundImage-Landscape@2x.png";
			}
			if (width == 320 && height == 568) {
				image = "BackgroundImage-568h@2x.png";
			}
			if (width == 375 && height == 667) {
				image = "BackgroundImage-667h@2x.png";
			}
			if (width == 414 && height == 736) {
				image = "BackgroundImage-736h@3x.png";
			}
			if (width == 568 && height == 320) {
				image = "BackgroundImage-Landscape-568h@2x.png";
			}
			if (width == 667 && height == 375) {
				image = "BackgroundImage-Landscape-667h@2x.png";
			}
			if (width == 736 && height == 414) {
				image = "BackgroundImage-Landscape-736h@3x.png";
			}
			if (width == 768 && height == 1024) {
				image = "BackgroundImage-Portrait@2x.png";
			}
			if (width == 1024 && height == 768) {
				image = "BackgroundImage-Landscape@2x.png";
			}
			return image;
        }

        /// <summary>
        /// Taller-than-wide sizes get the 736h file and wider-than-tall sizes the landscape file.
        /// The portrait default is kept only when width equals height.
        /// </summary>
        private string GetBackgroundImageForDroid(double width, double height)
        {
            var image = "BackgroundImage_Portrait_2x.png";

            if (width < height) {
                image = "BackgroundImage_736h_3x.png";
            }

            if (height < width) {
                image = "BackgroundImage_Landscape_736h_3x.png";
            }

            return image;
        }
	}
}
