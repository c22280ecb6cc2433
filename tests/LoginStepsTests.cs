using System;
using System.IO;
using System.Linq;
using ALDEFEN.Mobile;
using ALDEFEN.Mobile.Clients.SDS;
using ALDEFEN.Mobile.Clients.SDS.Pages;
using ALDEFEN.Mobile.Clients.SDS.ViewModel;
using ALDEFEN.Mobile.Helpers;
using InboxSettings = ALDEFEN.SecureDataSpace.Client.InboxSettings;
using ALDEFEN.SecureDataSpace.Client.Services;
using Microsoft.AspNetCore.Builder;
using Xamarin.Forms;
using Xunit;

namespace ALDEFEN.Tests
{
    /// <summary>
    /// J3, J4, J5: what the login page leads to besides the login, through the app's view models
    /// against the server stand-in, on a device that has no host yet.
    /// </summary>
    public partial class LoginViewModelTests
    {
        /// <summary>
        /// A server stand-in with an account that must accept the EULA and set a new password and
        /// user name, and one whose login is a mail address; the login page is typed its address.
        /// </summary>
        private LoginViewModel OpenLoginAtOwnServer(out WebApplication server)
        {
            server = ServerApp.Build(new[] { "--urls", "http://127.0.0.1:0", "--user", "carol:start:eula,password,username", "--user", "dora@example.org:dorapw" });
            server.StartAsync().Wait();
            var viewModel = OpenLogin();
            viewModel.HostUrl = server.Urls.First();
            return viewModel;
        }

        [Fact]
        public void J3_AResetRequestReachesTheTypedHostAndAnUnknownMailGivesTheAlert()
        {
            var viewModel = OpenLoginAtOwnServer(out var server);
            using (server)
            {
                viewModel.ForgotPasswordCommand.Execute(null);
                Pump(() => App.LoginPage.CurrentPage is ResetPasswordNewScreenPage);
                var reset = (ResetPasswordNewScreenViewModel)App.LoginPage.CurrentPage.BindingContext;

                // Offline nothing is sent: the form stays with the alert.
                Plugin.Connectivity.CrossConnectivity.Current.IsConnected = false;
                reset.Username = "dora@example.org";
                reset.ActionButton.Execute(null);
                Pump(() => Alerts.Count > 0);
                Plugin.Connectivity.CrossConnectivity.Current.IsConnected = true;
                Assert.IsType<ResetPasswordNewScreenPage>(App.LoginPage.CurrentPage);
                reset.Username = "nobody@example.org";
                reset.ActionButton.Execute(null);
                Pump(() => Alerts.Count > 1);
                reset.Username = "dora@example.org";
                reset.ActionButton.Execute(null);
                Pump(() => App.LoginPage.CurrentPage is SDSLoginPage);

                Assert.All(Alerts, alert => Assert.Equal($"[alert] {Branding.Texts.AlertTextErrorTitle}: {Branding.Texts.ResetPasswordErrorText} [{Branding.Texts.ButtonTextOK}]", alert));
                Assert.Equal(2, Alerts.Count);
                Assert.Contains("Password reset token for dora@example.org: ", _screen.ToString());
            }
        }

        [Fact]
        public void J4_AFirstLoginAcceptsTheEulaSetsPasswordAndUserNameThenTheNewOnesLogIn()
        {
            var viewModel = OpenLoginAtOwnServer(out var server);
            using (server)
            {
                viewModel.Username = "carol";
                viewModel.Password = "start";
                viewModel.AuthenticateCommand.Execute(null);
                Pump(() => App.LoginPage.CurrentPage is AcceptEULAPage);
                var eula = (AcceptEULAViewModel)App.LoginPage.CurrentPage.BindingContext;
                var accept = new Button { Command = eula.AcceptEULACommand };
                // Offline the account can't be read: the page stays, ready for another tap.
                Plugin.Connectivity.CrossConnectivity.Current.IsConnected = false;
                eula.AcceptEULACommand.Execute(null);
                Pump(() => !eula.IsBusy);
                Plugin.Connectivity.CrossConnectivity.Current.IsConnected = true;
                Assert.IsType<AcceptEULAPage>(App.LoginPage.CurrentPage);
                ((IButtonController)accept).SendClicked();
                // While the acceptance is sent, the button takes no second tap.
                Assert.False(accept.IsEnabled);
                Pump(() => App.LoginPage.CurrentPage is SetNewPasswordPage);
                var password = (SetNewPasswordViewModel)App.LoginPage.CurrentPage.BindingContext;
                password.Password = password.ConfirmPassword = "newpass";
                password.ChangePasswordCommand.Execute(null);
                Pump(() => App.LoginPage.CurrentPage is SetNewUsernamePage);
                var username = (SetNewUsernameViewModel)App.LoginPage.CurrentPage.BindingContext;
                username.Username = username.ConfirmUsername = "carol@example.org";
                username.AgreeEULA = true;
                username.NextCommand.Execute(null);
                Pump(() => !_root.Navigation.ModalStack.Contains(App.LoginPage));

                Assert.Empty(Alerts);
                Assert.DoesNotContain(App.LoginPage, _root.Navigation.ModalStack);
                var authentication = new Authentication(server.Urls.First() + "/api/v3/");
                Assert.False(string.IsNullOrEmpty(authentication.GetAuthenticationToken("carol@example.org", "newpass", "en").Result));
            }
        }

        [Fact]
        public void J5_ARegistrationWithAnUploadKeyReachesTheChosenHostAndItsAccountLogsIn()
        {
            var alice = new Authentication(_server.HostUri).GetAuthenticationToken("alice", "secret", "en").Result;
            var uploadKey = new InboxSettings(_server.HostUri).GetSettings(alice).Result.Identity.UploadKey;
            var viewModel = OpenLogin();
            // The typed host loses the focus: the server is chosen.
            viewModel.LoadAuthMethods.Execute(null);
            Pump(() => SDSLoginPage.authenticationMethods.Items.Count > 0);
            var registration = new RegistrationViewModel(App.LoginPage.Navigation);
            void Register(string key)
            {
                Console.SetIn(new StringReader(key + Environment.NewLine));
                registration.EnterQRCodeAsync.Execute(null);
                registration.Mail = "erin@example.org";
                registration.FirstName = "Erin";
                registration.LastName = "Example";
                registration.Password = "erinpw";
                registration.ValidateCredentialsCommand.Execute(null);
                Pump(() => App.LoginPage.CurrentPage is RegistrationPublishPage);
                registration.SendRegistrationCommand.Execute(null);
                // Back at the login page, or at the code page that a key error's alert leads to.
                Pump(() => App.LoginPage.CurrentPage is SDSLoginPage || App.LoginPage.CurrentPage is RegistrationCodePage);
            }

            Register("wrong");
            Assert.Contains($"[alert] {Branding.Texts.RemoteErrorRegistrationInvalidUploadKeyTitle}: {Branding.Texts.RemoteErrorRegistrationInvalidUploadKeyMessage} [", _screen.ToString());
            Register(uploadKey);
            LogIn(viewModel, "erin@example.org", "erinpw");

            Assert.DoesNotContain(App.LoginPage, _root.Navigation.ModalStack);
            Assert.Equal("erin@example.org", Settings.UsernameSettings);
            // With registration switched on, as by a customer's bundle, the login opens on the quick links.
            Branding.Texts.FeatureRegistration = "true";
            App.OpenLoginPageCommand.Execute(true);
            Branding.Texts.FeatureRegistration = "false";
            Assert.IsType<QuicklinksPage>(App.LoginPage.RootPage);
        }
    }
}
