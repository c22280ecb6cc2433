/*
 * Builds the login screen entirely in code and binds its host, username and password entries, its
 * remember switches, its method picker and its login button to a LoginViewModel, which the
 * constructor creates and sets as BindingContext. The method picker is one static control shared
 * by every page instance, so each new page detaches it from the previous layout and rebinds it.
 * When the page appears it holds the app PIN timer and notifies the view model, and when it
 * disappears it reverses both. Auth methods are requested again after each binding-context change
 * and each time the host entry loses focus. Every size allocation picks a background image, by
 * exact pixel size on iOS and by orientation on Android.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ALDEFEN.Mobile.Clients.SDS.ViewModel;
using ALDEFEN.Mobile.Clients.SDS;
using Splat;

namespace ALDEFEN.Mobile.Clients.SDS
{
    public class SDSLoginPage : LoginPageBase
    {
        /// <summary>
        /// Assigned before BindingContext is set, so the binding-context change raised by that
        /// assignment already finds it non-null and loads the auth methods.
        /// </summary>
        private readonly LoginViewModel _viewModel;
        /// <summary>
        /// Its WidthRequest of 200 also sizes the relative layout that overlays the activity
        /// indicator on it.
        /// </summary>
        RoundedCornersButton _loginButton;
        /// <summary>
        /// Static, so every SDSLoginPage shares this one picker; its title and bindings carry over
        /// between page instances, and the newest page holds it.
        /// </summary>
        public static Picker authenticationMethods = new Picker { StyleId = "AuthenticationMethodPicker" };

        public SDSLoginPage()
        {

            Log.Track("Enter LoginPage");

            // Hides the navigation bar so the login form is the only thing on screen.
            NavigationPage.SetHasNavigationBar(this, false);

            // The view model gets this page's Navigation, so navigation after login is driven from
            // the view model, not from the page.
            _viewModel = new LoginViewModel(Navigation);
            BindingContext = _viewModel;

            // The picker has no BindingContext of its own, so once it sits in this page's layout
            // it inherits this page's view model through the visual tree.
            authenticationMethods.SetBinding<LoginViewModel>(Picker.IsVisibleProperty, vm => vm.AuthenticationMethodIsVisible);

            // set page background image
            if (bool.Parse(Branding.Texts.FeatureLoginPageBackgroundImage))
            {
                // Device.OnPlatform takes its values in the order iOS, Android, WinPhone, so only
                // iOS reuses App.BackgroundImage, which OnSizeAllocated stores there.
                BackgroundImage = Device.OnPlatform<string>(App.BackgroundImage, "background.png", "background.png");
            }

            // The title is set only while it is blank, so a title from an earlier page instance
            // carries over to later pages.
            if (string.IsNullOrWhiteSpace(authenticationMethods.Title))
            {
                authenticationMethods.Title = Branding.Texts.LoginPageTextAuthTypesLabel;
            }

            // TwoWay, so a user choice writes SelectedAuthTypeIndex and a change made in the view
            // model moves the selection.
            authenticationMethods.SetBinding<LoginViewModel>(Picker.SelectedIndexProperty, vm => vm.SelectedAuthTypeIndex, BindingMode.TwoWay);

            var hostEntry = new Entry
            {
                Placeholder = Branding.Texts.LoginPageTextHostEntryPlaceholder,
                Keyboard = Keyboard.Default,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // These bindings name properties as strings, so renaming a view-model property isn't
            // caught at compile time and the entry simply stops updating.
            hostEntry.SetBinding(Entry.TextProperty, "HostUrl", BindingMode.TwoWay);
            hostEntry.StyleId = "HostUrlEntry";
            hostEntry.SetBinding(Entry.IsVisibleProperty, "HostUriIsVisible");
            // Runs on every loss of focus, even when the text is unchanged, so each tap away from
            // the host field executes the view model's LoadAuthMethods command again.
            hostEntry.Unfocused += delegate
            {
                this.LoadAuthMethods();
            };


            var usernameEntry = new Entry
            {
                Placeholder = Branding.Texts.LoginPageTextUsernameEntryPlaceholder,
                Keyboard = Keyboard.Email,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            usernameEntry.SetBinding(Entry.TextProperty, "Username", BindingMode.TwoWay);

            var passwordEntry = new Entry
            {
                Placeholder = Branding.Texts.LoginPageTextPasswordEntryPlaceholder,
                Keyboard = Keyboard.Default,
                IsPassword = true,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            passwordEntry.SetBinding(Entry.TextProperty, "Password", BindingMode.TwoWay);

            var rememberSwitch = new Switch();
            rememberSwitch.SetBinding(Switch.IsToggledProperty, "RememberUsername", BindingMode.TwoWay);
            var rememberLayout = new StackLayout { Orientation = StackOrientation.Horizontal, Children = 
            { 
                rememberSwitch, 
                new ALDEFENLabel { Text = Branding.Texts.LoginPageTextRememberUsername, TextColor = Branding.Colors.TextColorOnLightBackground.ColorFromHexColor(), VerticalOptions = LayoutOptions.Center }
            }};

            var rememberPasswordSwitch = new Switch();
            // Bound to a property separate from the username switch; any link between the two
            // settings lives in the view model.
            rememberPasswordSwitch.SetBinding(Switch.IsToggledProperty, "RememberUsernameAndPassword", BindingMode.TwoWay);
            var rememberPasswordLayout = new StackLayout { Orientation = StackOrientation.Horizontal, Children = 
            { 
                rememberPasswordSwitch, 
                new ALDEFENLabel { Text = Branding.Texts.LoginPageTextRememberCredentials, TextColor = Branding.Colors.TextColorOnLightBackground.ColorFromHexColor(), VerticalOptions = LayoutOptions.Center }
            }};

            _loginButton = new RoundedCornersButton(Branding.Texts.ButtonTextLogin)
            {
                StyleId = "LoginButton",
                FontFamily = Branding.Texts.DefaultFontFamily,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 200
            };

            _loginButton.SetBinding<LoginViewModel>(Button.CommandProperty, vm => vm.AuthenticateCommand);
            // InvertBoolConverter turns IsBusy true into IsEnabled false, so the button can't
            // start a second authentication while one is running.
            _loginButton.SetBinding<LoginViewModel>(Button.IsEnabledProperty, vm => vm.IsBusy, converter: new InvertBoolConverter());


            var activityIndicator = new ActivityIndicator();

            // Both bindings follow IsBusy, so the spinner appears only while it is turning.
            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            activityIndicator.SetBinding(ActivityIndicator.IsVisibleProperty, "IsBusy");

            // Matches the button's width so the indicator can be placed relative to the button
            // inside the same box.
            var rl = new RelativeLayout()
            {
                WidthRequest = _loginButton.WidthRequest,
                HeightRequest = _loginButton.Height,
                HorizontalOptions = LayoutOptions.Center
            };

            rl.Children.Add(_loginButton,
                Constraint.Constant(0),
                Constraint.Constant(0));
            // The indicator sits 50 units in from the button's right edge and is vertically
            // centred on it; for a 200×40 button and a 20-high indicator, x = 200 − 50 = 150 and y
            // = 40/2 − 20/2 = 10.
            rl.Children.Add(activityIndicator,
                Constraint.RelativeToView(_loginButton, (parent, view) => view.Width - 50),
                Constraint.RelativeToView(_loginButton, (parent, view) => view.Height / 2 - activityIndicator.Height / 2));

            // The shared picker leaves the page before, so it never stands in two layouts.
            (authenticationMethods.Parent as StackLayout)?.Children.Remove(authenticationMethods);
            var content = new StackLayout { Padding = new Thickness(10, 20, 15, 5), HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, Children =
            { 
                hostEntry, 
                usernameEntry, 
                passwordEntry, 
                authenticationMethods,
            }};

            // On tablets only the username and password entries get the fixed 300 width, while the
            // host entry and picker keep their natural width and the rows are spaced 20 apart. On
            // phones all four fields are fixed at 300.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                content.Spacing = 20;
                usernameEntry.WidthRequest = 300;
                passwordEntry.WidthRequest = 300;
            }
            else {
                hostEntry.WidthRequest = 300;
                usernameEntry.WidthRequest = 300;
                passwordEntry.WidthRequest = 300;
                authenticationMethods.WidthRequest = 300;
            }

            // The bottom padding is 10 on iOS and WinPhone and 0 on Android, because OnPlatform
            // orders its values as iOS, Android, WinPhone.
            var loginOptionsContent = new StackLayout { Padding = new Thickness(0, 10, 0, Device.OnPlatform(10, 0, 10)), HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, Children =
            { 
                rememberLayout, 
                rememberPasswordLayout, 
                rl,
            }};

            // bool.Parse accepts only "True" or "False" in any letter case, so a branding flag
            // holding any other text throws here and the page isn't built.
            var company = new Image() { Source = Branding.Images.LoginCompanyIcon.ToBrandingImageSource(), WidthRequest = 100, IsVisible = bool.Parse(Branding.Texts.FeatureLoginPageProductIcon) };
            var product = new ALDEFENLabel { TextColor = Branding.Colors.TextColorOnLightBackground.ColorFromHexColor(), FontSize = Branding.H3, HorizontalOptions = LayoutOptions.Center, Text = Branding.Texts.LoginProductTitle };

            // A two-unit separator line that shows only when both the product-icon and
            // product-text flags are true.
            var lineContent = new StackLayout()
            {
                Padding = new Thickness(20, 0),
                Children = {
                    new BoxView()
                    {
                        HorizontalOptions = LayoutOptions.Fill,
                        HeightRequest = 2,
                        Color = Branding.Colors.OutlineColor.ColorFromHexColor(),
                    },
                },
                IsVisible = bool.Parse(Branding.Texts.FeatureLoginPageProductIcon) && bool.Parse(Branding.Texts.FeatureLoginPageProductText),
            };

            var resetPassword = new Label()
                { 
                    Text = Branding.Texts.ResetPasswordPagePasswordForgotten,
                    TextColor = Branding.Colors.TextColorOnLightBackground.ColorFromHexColor(),
                    HorizontalOptions = LayoutOptions.Center,
                    IsVisible = bool.Parse(Branding.Texts.FeatureResetPassword),
                };
            // The tap calls Execute on ForgotPasswordCommand directly with a null parameter.
            var resetPasswordTap = new TapGestureRecognizer();
            resetPasswordTap.Tapped += delegate
            {
                _viewModel.ForgotPasswordCommand.Execute(null);
            };
            resetPassword.GestureRecognizers.Add(resetPasswordTap);
            // Uses the small system font on iOS and the medium one on Android and WinPhone.
            var subProduct = new ALDEFENLabel()
                { 
                    TextColor = Branding.Colors.TextColorGray.ColorFromHexColor(),
                    HorizontalOptions = LayoutOptions.Center,
                    Text = Branding.Texts.LoginProductSubTitle,
                    Font = Font.SystemFontOfSize(Device.OnPlatform(NamedSize.Small, NamedSize.Medium, NamedSize.Medium)), 
                    IsVisible = bool.Parse(Branding.Texts.FeatureLoginPageProductText)
                };
            // The two outer star columns share the spare width equally, and the form goes into the
            // middle Auto column, which keeps it horizontally centred. The single star row takes
            // the whole height.
            var loginPageContent = new Grid()
            {
                RowDefinitions = { new RowDefinition { Height = new GridLength(300, GridUnitType.Star) } },
                ColumnDefinitions =
                { 
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(280, GridUnitType.Auto) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                }
            };
            // Moves the grid down 30 units on iOS only.
            if (Device.OS == TargetPlatform.iOS)
            {
                loginPageContent.Padding = new Thickness(0, 30, 0, 0);
            }
            // Placed at column 1, row 0: the middle Auto column of the single row.
            loginPageContent.Children.Add(new StackLayout()
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 10,
                    Padding = new Thickness(0, 0, 0, 10), 
                    Children = {
                        company,
                        product,
                        lineContent,
                        subProduct,
                        content,
                        loginOptionsContent,
                        resetPassword
                    },
                    WidthRequest = 280
                }, 1, 0);

           
            // Wrapping the grid in a ScrollView lets the form scroll when it is taller than the
            // space it is given.
            Content = new ScrollView() { Content = loginPageContent };

            Log.Track("Exit LoginPage");
        }

        /// <summary>
        /// Undoes the work of OnAppearing: the view model is told it is leaving, the PIN timer runs
        /// again, and any "login" message subscription for this page is dropped.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            _viewModel.OnViewDisappearing();

            App.PinViewModel.SuspendAppPinTimer = false;

            MessagingCenter.Unsubscribe<SDSLoginPage>(this, "login");
        }

        /// <summary>
        /// The PIN timer is held before the view model is told the page is showing, and stays held
        /// until OnDisappearing releases it.
        /// </summary>
        protected override void OnAppearing()
        {
            Log.Track("Enter OnAppearing");

            base.OnAppearing();

            App.PinViewModel.SuspendAppPinTimer = true;

            _viewModel.OnViewAppearing();

            Log.Track("Exit OnAppearing");
        }

        /// <summary>
        /// On Android the back button closes the app through IAndroidApp. Returning false leaves
        /// the framework's default back handling in place.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (Device.OS == TargetPlatform.Android)
            {
                DependencyService.Get<IAndroidApp>().Close();
            }

            return false;
        }

        /// <summary>
        /// Also runs for the assignment in the constructor, so a freshly built page asks for auth
        /// methods at once.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            LoadAuthMethods();
        }

        /// <summary>
        /// Runs the view model's command with a null parameter, and only when both the view model
        /// and the shared picker exist. Because the picker is a public static field, other code
        /// could set it to null.
        /// </summary>
        protected void LoadAuthMethods()
        {
            if (_viewModel != null && authenticationMethods != null)
            {
                _viewModel.LoadAuthMethods.Execute(null);
            }
        }

        /// <summary>
        /// Called on every layout size change, including rotation, so the background is chosen
        /// again each time. When the branding flag is off it returns at once and leaves the
        /// background unset.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // As in the constructor, the background image follows the branding switch.
            if (!bool.Parse(Branding.Texts.FeatureLoginPageBackgroundImage))
                return;

            // On iOS the chosen name is also stored in App.BackgroundImage, which the constructor
            // of later page instances reads on iOS.
            if (Device.OS == TargetPlatform.iOS)
            {
                // image
                BackgroundImage = App.BackgroundImage = GetBackgroundImage(width, height);
            }

            if (Device.OS == TargetPlatform.Android)
            {
                BackgroundImage = App.BackgroundImage = GetBackgroundImageForDroid(width, height);
                // Sets the same value a second time from a main-thread post after the direct
                // assignment.
                Device.BeginInvokeOnMainThread(() =>
                {
                    BackgroundImage = App.BackgroundImage;
                });
            }
        }

        private string GetBackgroundImage(double width, double height)
        {
            string image = "BackgroundImage.png";

            // iPhone 3, 3GS
            if (width == 480 && height == 320)
                image = "BackgroundImage-Landscape-568h@2x.png";

            // iPhone 4, 4S
            if (width == 320 && height == 480)
                image = "BackgroundImage.png";

            // iPhone 4, 4S
            if (width == 640 && height == 960)
                image = "BackgroundImage@2x.png";

            // iPhone 5, 5S, 5C
            if (width == 640 && height == 1136)
                image = "BackgroundImage-568h@2x.png";

            // iPhone 6 
            if (width == 750 && height == 1334)
                image = "BackgroundImage-667h@2x.png";

            // iPhone 6+
            if (width == 1242 && height == 2208)
                image = "BackgroundImage-736@3x.png";

            // iPhone 5, 5S, 5C
            if (width == 1136 && height == 640)
                image = "BackgroundImage-Landscape-568h@2x.png";

            // iPhone 6
            if (width == 1334 && height == 640)
                image = "BackgroundImage-Landscape-667h@2x.png";

            // iPhone 6+
            if (width == 2208 && height == 1242)
                image = "BackgroundImage-Landscape-736h@3x.png";

            // iPads
            if (width == 768 && height == 1024)
                image = "BackgroundImage-Portrait.png";

            // iPads retina
            if (width == 1536 && height == 2048)
                image = "BackgroundImage-Portrait@2x.png";
            // iPads
            if (width == 1024 && height == 768)
                image = "BackgroundImage-Landscape.png";

            // iPads retina
            if (width == 2048 && height == 1536)
                image = "BackgroundImage-Landscape@2x.png";


            // iPhone 5, 5S, 5C
            if (width == 320 && height == 568)
                image = "BackgroundImage-568h@2x.png";

            // iPhone 6 
            if (width == 375 && height == 667)
                image = "BackgroundImage-667h@2x.png";

            // iPhone 6+
            if (width == 414 && height == 736)
                image = "BackgroundImage-736h@3x.png";

            // iPhone 5, 5S, 5C
            if (width == 568 && height == 320)
                image = "BackgroundImage-Landscape-568h@2x.png";

            // iPhone 6
            if (width == 667 && height == 375)
                image = "BackgroundImage-Landscape-667h@2x.png";

            // iPhone 6+
            if (width == 736 && height == 414)
                image = "BackgroundImage-Landscape-736h@3x.png";

            // iPads retina
            if (width == 768 && height == 1024)
                image = "BackgroundImage-Portrait@2x.png";

            // iPads
            if (width == 1024 && height == 768)
                image = "BackgroundImage-Landscape@2x.png";

            return image;
        }

        /// <summary>
        /// Chooses by orientation only: 360×640 gives the portrait 736h image, and 640×360 gives
        /// the landscape one. An exactly square size keeps BackgroundImage_Portrait_2x.png.
        /// </summary>
        private string GetBackgroundImageForDroid(double width, double height)
        {
            string image = "BackgroundImage_Portrait_2x.png";

            if (width < height)
                image = "BackgroundImage_736h_3x.png";

            if (height < width)
                image = "BackgroundImage_Landscape_736h_3x.png";

            return image;
        }
    }
}
