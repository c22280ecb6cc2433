/*
 * Builds a white page with scrollable agreement text above an accept button, with
 * AcceptEULAViewModel as the binding context. The view model supplies the page title, the accept
 * command and the busy flag. A spinner is overlaid on the button while the view model reports
 * busy. The page's appearing and disappearing events are passed on to the view model.
 */
using ALDEFEN.Mobile.Pages;
using Xamarin.Forms;
using System.Linq.Expressions;

namespace ALDEFEN.Mobile.Clients.SDS
{
public class AcceptEULAPage : BasePage
    {
        private AcceptEULAViewModel viewModel;

            
    public AcceptEULAPage(INavigation navigation)
    {
            NavigationPage.SetHasNavigationBar(this, true);

            viewModel = new AcceptEULAViewModel(navigation);
            // Every path-based binding on this page, such as "Title" and "IsBusy", resolves
            // against this view model instance.
            BindingContext = viewModel;

            this.SetBinding(Page.TitleProperty, "Title");
            this.BackgroundColor = Color.White;

            var scrollView = new ScrollView();
            var eulaText = new Label {Text=Branding.Texts.AcceptEULAMainText, FontSize=Branding.H5};
            scrollView.Content = new StackLayout{Padding = new Thickness (20,20,20,20), Children = {eulaText}};

            var acceptEULAButton = new RoundedCornersButton(Branding.Texts.AcceptEULATextButton) {
                    StyleId = "LoginButton",
                    FontFamily=Branding.Texts.DefaultFontFamily,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    WidthRequest=200,
                };

            // Tapping the button runs the view model's AcceptEULACommand, and the command's
            // CanExecute state also governs whether the button is enabled.
            acceptEULAButton.SetBinding<AcceptEULAViewModel>(Button.CommandProperty, vm => vm.AcceptEULACommand);

            var activityIndicator = new ActivityIndicator ();
            // Both running and visibility follow IsBusy, so when idle the spinner is hidden and
            // not just stopped.
            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            activityIndicator.SetBinding (IsVisibleProperty, "IsBusy");

            var acceptEULARL = new RelativeLayout {
                WidthRequest=acceptEULAButton.WidthRequest,
                HeightRequest=acceptEULAButton.Height,
                HorizontalOptions = LayoutOptions.Center
            };
            acceptEULARL.Children.Add(acceptEULAButton,
                Constraint.Constant(0),
                Constraint.Constant(0));
            // The spinner's left edge sits 50 units in from the button's right edge, and it is
            // centred vertically on the button. For example, a 200-wide, 40-high button and a
            // 20-high spinner give x = 150 and y = 10.
            acceptEULARL.Children.Add(activityIndicator,
                Constraint.RelativeToView(acceptEULAButton, (rl, view) => view.Width - 50),
                Constraint.RelativeToView(acceptEULAButton, (rl, view) => (view.Height / 2) - (activityIndicator.Height/2)));

            var rootLayout = new Grid();
            rootLayout.Children.Add(new StackLayout {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions= LayoutOptions.Fill,
                Padding = new Thickness (0,0,0,10),
                Children = {
                        scrollView,
                        acceptEULARL
                    }
                },
                0, 0
            );
            Content = rootLayout;
    }

        protected override void OnDisappearing ()
        {
            base.OnDisappearing ();
            // Base handling runs first, then the view model is told the page is gone, matching the
            // order used in OnAppearing.
            viewModel.OnViewDisappearing ();         
        }

        protected override void OnAppearing ()
        {
            base.OnAppearing ();
            viewModel.OnViewAppearing();
        }

    }
}
