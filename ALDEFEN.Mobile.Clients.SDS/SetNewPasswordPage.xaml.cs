/*
 * Builds in code a page for entering and confirming a new password, bound to a
 * SetNewPasswordViewModel created from the navigation passed in. The constructor wires two
 * password entries, a change button and a busy indicator to view model properties. It stacks them
 * in the middle column of a grid and lays that grid over a background image inside a scroll view.
 * Appearing and disappearing are passed on to the view model. OnSizeAllocated records the latest
 * size, which the offset helpers read to tell landscape from portrait, and swaps the background
 * for an image chosen per platform and size.
 */
using System;
using Splat;
using Xamarin.Forms;

namespace ALDEFEN.Mobile.Clients.SDS
{
	public partial class SetNewPasswordPage : ContentPage
	{
		private SetNewPasswordViewModel viewModel;
		private Image background;

		/// <summary>
		/// Last allocated page size; both start at zero, so the offset helpers treat the page as
		/// portrait until the first allocation.
		/// </summary>
		private double widthOld;
		private double heightOld;

		public SetNewPasswordPage(INavigation navigation)
		{
			viewModel = new SetNewPasswordViewModel(navigation);

			// The title binding is set before BindingContext, and it resolves against the view
			// model's Title once the context is assigned.
			this.SetBinding(Page.TitleProperty, "Title");
			BindingContext = viewModel;

			background = new Image ();
			// Device.OnPlatform returns the first argument on iOS, the second on Android and the
			// third on Windows Phone.
			var imageUrl = Device.OnPlatform (App.BackgroundImage, "background.png", "background.png");
			background.Source = imageUrl.ToBrandingImageSource ();

			// bindable entry fields are needed in layout, therefore they are defined here:
			var entryNewPassword = new Entry {
				Placeholder = Branding.Texts.SetNewPasswordTextPasswordEntryPlaceholder,
				Keyboard = Keyboard.Default,
				IsPassword = true,
				BackgroundColor = Color.Transparent,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			// TwoWay keeps the entry and vm.Password in step in both directions, so the view model
			// can also clear or prefill the field.
			entryNewPassword.SetBinding (Entry.TextProperty, (SetNewPasswordViewModel vm) => vm.Password, BindingMode.TwoWay);

			var entryConfirmPassword = new Entry {
				Placeholder = Branding.Texts.SetNewPasswordTextConfirmPasswordEntryPlaceholder,
				Keyboard = Keyboard.Default,
				IsPassword = true,
				BackgroundColor = Color.Transparent,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			entryConfirmPassword.SetBinding (Entry.TextProperty, (SetNewPasswordViewModel vm) => vm.ConfirmPassword, BindingMode.TwoWay);

			var changePasswordButton = new RoundedCornersButton (Branding.Texts.SetNewPasswordTextChangePassword) {
				StyleId = "LoginButton",
				FontFamily = Branding.Texts.DefaultFontFamily,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				WidthRequest = 200
			};
			changePasswordButton.SetBinding (Button.CommandProperty, (SetNewPasswordViewModel vm) => vm.ChangePasswordCommand);
			// Enabled state comes from the view model property, in addition to whatever the bound
			// command reports.
			changePasswordButton.SetBinding (VisualElement.IsEnabledProperty, (SetNewPasswordViewModel vm) => vm.IsChangeButtonEnabled);
			if (Device.OS == TargetPlatform.iOS)
				changePasswordButton.Style = ButtonDisableableStyle.ButtonDisableable;

			var activityIndicator = new ActivityIndicator ();
			// Both properties follow IsBusy, so the spinner exists on screen only while the view
			// model is busy.
			activityIndicator.SetBinding (ActivityIndicator.IsRunningProperty, "IsBusy");
			activityIndicator.SetBinding (ActivityIndicator.IsVisibleProperty, "IsBusy");

			// Relative Layout for changePasswordButton and its ActivityIndicator
			var changePasswordLayout = new RelativeLayout () {
				WidthRequest = changePasswordButton.WidthRequest,
				HeightRequest = changePasswordButton.Height,
				HorizontalOptions = LayoutOptions.Center
			};

			changePasswordLayout.Children.Add(changePasswordButton,Constraint.Constant(0),Constraint.Constant(0));
			// The indicator sits 50 units left of the button's right edge and is centred
			// vertically. For example, a 44-high button and a 20-high indicator give y = 22 - 10 =
			// 12.
			changePasswordLayout.Children.Add(activityIndicator,
				Constraint.RelativeToView(changePasswordButton,(rl, view) => { 
					return view.Width - 50; }),
				Constraint.RelativeToView(changePasswordButton,(rl, view) => {
					return (view.Height / 2) - (activityIndicator.Height / 2); })
				);

			// label

			var mainText = new Label {
				TextColor = Branding.Colors.TextColorOnLightBackground.ColorFromHexColor(), 
				FontSize = Branding.H5, 
				HorizontalOptions = LayoutOptions.Center, 
				HorizontalTextAlignment = TextAlignment.Center, 
				Text = Branding.Texts.SetNewPasswordMainText
			};

			// stack layout for main content

			var topSpace = 100;
			// Non-tablet devices get 300 of top padding and tablets get 100.
			if (Device.Idiom != TargetIdiom.Tablet) {
				topSpace = 300;
			}

			var stackLayout = new StackLayout {
				Padding = new Thickness (10, topSpace, 15, 30),
				HorizontalOptions = LayoutOptions.Center,
				Children = {
					mainText,
					entryNewPassword,
					entryConfirmPassword
				}
			};

			// Both idioms use 300-wide entries; only tablets add 20 spacing between the stacked
			// children.
			if (Device.Idiom == TargetIdiom.Tablet) {
				stackLayout.Spacing = 20;
				entryNewPassword.WidthRequest = 300;
				entryConfirmPassword.WidthRequest = 300;
			} else {
				entryNewPassword.WidthRequest = 300;
				entryConfirmPassword.WidthRequest = 300;
			}

			// grid (1 row and 3 columns) (necessary for landscape adjustment)
			var grid = new Grid {
				RowDefinitions = {
					new RowDefinition { Height = new GridLength (300, GridUnitType.Star) }
				},

				ColumnDefinitions = {
					new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength (280, GridUnitType.Auto) },
					new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) }
				}
			};

			// Goes into column 1, row 0. Its width request reads the Auto column's stored value of
			// 280, and the two star columns share the remaining width, which centres the content.
			grid.Children.Add (new StackLayout {
				HorizontalOptions = LayoutOptions.Center,
				Children = {
					stackLayout,
					changePasswordLayout
				},
				WidthRequest = grid.ColumnDefinitions[1].Width.Value
			},1,0);

			// on page layout

			var rootLayout = new RelativeLayout ();
			// The image is moved up by the offset and made taller by the same amount, so its
			// bottom stays at the parent's bottom. For example, a screen height of 812 and a
			// parent height of 768 give y = -44 and height 812.
			rootLayout.Children.Add (background,
				Constraint.Constant(0), 
				Constraint.RelativeToParent(parent => { return -GetTopBackgroundOffset (parent); }),
				Constraint.RelativeToParent(parent => { return parent.Width; }),
				Constraint.RelativeToParent(parent => { return parent.Height + GetTopBackgroundOffset (parent); })
			);
			// The grid is shifted down by 40 in portrait or up by 70 in landscape, as decided from
			// the last recorded size.
			rootLayout.Children.Add (grid,
				Constraint.Constant(0), 
				Constraint.RelativeToParent(parent => { return GetTopContentOffset (); }),
				Constraint.RelativeToParent(parent => { return parent.Width; }),
				Constraint.RelativeToParent(parent => { return parent.Height; })
			);

			Content = new ScrollView {
				Content = rootLayout
			};
		}

		protected override void OnDisappearing ()
		{
			base.OnDisappearing ();

			viewModel.OnViewDisappearing ();
		}

		protected override void OnAppearing ()
		{
			base.OnAppearing ();

			viewModel.OnViewAppearing ();
		}

		// workaround for iPhone x (WS-364)
		private Int32 GetTopContentOffset()
		{
			if (widthOld > heightOld) {
				return -70;
			} else {
				return 40;
			}
		}

		// workaround for iPhone x (WS-364)
		double GetTopBackgroundOffset(RelativeLayout parent)
		{
			// In landscape the screen width is compared with the parent height, because that is
			// the long side now running vertically.
			if (widthOld > heightOld) {
				// landscape
				return App.ScreenWidth - parent.Height;
			} else {
				return App.ScreenHeight - parent.Height;
			}
		}

		protected override void OnSizeAllocated (double width, double height)
		{
			base.OnSizeAllocated (width, height);

			// Only a width change updates the stored size and background. A height-only change
			// keeps the old values, while a rotation changes the width and passes.
			if (width == widthOld) {
				return;
			}

			if (widthOld != width) {
				widthOld = width;
				heightOld = height;
			}

			String imageName = string.Empty;

			// On iOS the screen dimensions are passed swapped when the page is wider than tall, so
			// GetBackgroundImage sees them in landscape order.
			if (Device.OS == TargetPlatform.iOS) {
				//Navigation orientation
				//Landscape
				if (width > height) {
					imageName = GetBackgroundImage (App.ScreenHeight, App.ScreenWidth);
				} else {
					//Portrait
					imageName = GetBackgroundImage (App.ScreenWidth, App.ScreenHeight);
				}

				// A plain file name replaces the branding source set in the constructor.
				background.Source = imageName;
			}

			if (Device.OS == TargetPlatform.Android) {
				// Android chooses by the allocated page size rather than by screen dimensions.
				imageName = GetBackgroundImageForDroid (width, height);
				background.Source = imageName;
			}
	
		}

		private string GetBackgroundImage(double width, double height)
		{
			// Used when no listed size matches.
			var image = "BackgroundImage.png";
			// Every check runs in sequence and a later match overwrites an earlier one.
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


		private string GetBackgroundImageForDroid(double width, double height)
		{
			// Kept only when width equals height, since each unequal case is replaced below.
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
