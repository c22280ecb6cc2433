/*
 * Base for login pages that shows connectivity on a shared LoginButton through its colour, enabled
 * state and text. OnAppearing only disables the button when offline, and only
 * EnableLoginButtonAfterReconnect turns it back on.
 */
using static ALDEFEN.Mobile.Branding;
using Plugin.Connectivity;
using Xamarin.Forms;

namespace ALDEFEN.Mobile.Clients.SDS
{
    public class LoginPageBase : DefaultStyledPage
    {
        public LoginPageBase ()
        {
            // Created here so the state methods never work on null. Assigning a different button
            // later makes them style that one instead.
            LoginButton = new Button ();
            StyleId = "LoginPage";
            Title = Texts.LoginPageTextTitle;
        }
        public Button LoginButton {
            get;
            set;
        }
        protected override void OnAppearing ()
        {
            base.OnAppearing ();
            // A page that appears while online keeps whatever state its button already had.
            if(!CrossConnectivity.Current.IsConnected)
            {
                DisableLoginButtonAfterConnectionLost();
            }
        }
        public void DisableLoginButtonAfterConnectionLost()
        {                 
            LoginButton.BackgroundColor = Colors.ButtonColorNotConnected.ColorFromHexColor();
            LoginButton.IsEnabled = false;
            LoginButton.Text = Texts.ButtonTextNotConnected;
        }
        public void EnableLoginButtonAfterReconnect()
        {
            LoginButton.BackgroundColor = Colors.ButtonColor.ColorFromHexColor();
            LoginButton.IsEnabled = true;
            LoginButton.Text = Texts.ButtonTextLogin;
        }

    }
}
