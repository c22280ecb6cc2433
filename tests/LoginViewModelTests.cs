/*
 * Drives the login page's view model the way a user would: the app's services are registered,
 * Forms is started headless, and the login page is opened modally over an empty root page. The
 * test then sets the username and password and runs the authenticate command. Results are read
 * from three places: the alerts written to the captured console, whether the login page is still
 * on the modal stack, and the stored Settings. The constructor clears the token and host, and
 * Dispose restores the console, connectivity, settings and remote service, so each test starts
 * from the same state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ALDEFEN.Mobile;
using ALDEFEN.Mobile.Clients.SDS;
using ALDEFEN.Mobile.Clients.SDS.ViewModel;
using ALDEFEN.Mobile.Contracts.Data;
using ALDEFEN.Mobile.Data;
using ALDEFEN.Mobile.Helpers;
using Xamarin.Forms;
using Xunit;

namespace ALDEFEN.Tests
{
    /// <summary>
    /// J1: the login page's view model against the server stand-in, with Forms running headless
    /// and the app's remote layer (DefaultRemoteService) behind it.
    /// </summary>
    [Collection("Phone")]
    public partial class LoginViewModelTests : IClassFixture<ServerFixture>, IDisposable
    {
        private readonly ServerFixture _server;
        /// <summary>
        /// The remote service that was registered before the test; it is put back in Dispose
        /// because OpenLogin replaces it.
        /// </summary>
        private readonly IRemoteService _appRemoteService;
        private readonly TextWriter _console = Console.Out;
        /// <summary>
        /// Everything written to Console goes here while a test runs, which is where Alerts reads
        /// the dialogs' output.
        /// </summary>
        private readonly StringWriter _screen = new StringWriter();
        private ContentPage _root;

        public LoginViewModelTests(ServerFixture server)
        {
            _server = server;
            MobileTests.RegisterAppServices();
            _appRemoteService = DependencyService.Get<IRemoteService>();
            // Both values start empty, so a refused login can be recognised by the token still
            // being empty.
            Settings.TokenSettings = string.Empty;
            Settings.HostUriSettings = string.Empty;
            Console.SetOut(_screen);
        }

        /// <summary>
        /// The alerts the dialogs stand-in showed, each as "[alert] title: message [ok]".
        /// </summary>
        private List<string> Alerts => _screen.ToString().Split(Environment.NewLine).Where(l => l.StartsWith("[alert] ")).ToList();

        public void Dispose()
        {
            Console.SetOut(_console);
            // Leaves the connectivity plugin reporting a connection for whatever runs next,
            // because its state outlives this instance.
            Plugin.Connectivity.CrossConnectivity.Current.IsConnected = true;
            Settings.TokenSettings = string.Empty;
            Settings.HostUriSettings = string.Empty;
            Settings.UsernameSettings = string.Empty;
            DependencyService.RegisterSingleton(_appRemoteService);
        }

        /// <summary>
        /// Starts Forms on this thread and opens the login page over a root page as the app does;
        /// the user then types the host the server stand-in listens on.
        /// </summary>
        private LoginViewModel OpenLogin()
        {
            // Forms is initialised for every page opened, before the remote service and
            // application are set, because the page and navigation below depend on it.
            Forms.Init(null, null);
            DependencyService.RegisterSingleton<IRemoteService>(new DefaultRemoteService());
            _root = new ContentPage();
            Application.Current = new Application { MainPage = _root };
            App.Navigation = _root.Navigation;
            App.OpenLoginPageCommand.Execute(true);
            // Opening the page is completed by work on the main thread, so that thread is pumped
            // until the login page is on the modal stack.
            Pump(() => _root.Navigation.ModalStack.Contains(App.LoginPage));

            var viewModel = (LoginViewModel)App.LoginPage.RootPage.BindingContext;
            // The host is typed as _server.Root, while the successful test expects
            // Settings.HostUriSettings to equal _server.HostUri, so what gets stored is the form
            // the view model derives.
            viewModel.HostUrl = _server.Root;
            return viewModel;
        }

        private static void Pump(Func<bool> done)
        {
            // Gives up after 20 seconds without throwing; the caller's assertions then report what
            // did not happen.
            var until = DateTime.UtcNow.AddSeconds(20);
            while (!done() && DateTime.UtcNow < until)
                Headless.MainThread.Pump(20);
        }

        private void LogIn(LoginViewModel viewModel, string username, string password)
        {
            viewModel.Username = username;
            viewModel.Password = password;
            viewModel.AuthenticateCommand.Execute(null);
            // Either outcome ends the wait: an alert means the login was refused, and the login
            // page leaving the stack means it was accepted.
            Pump(() => Alerts.Count > 0 || !_root.Navigation.ModalStack.Contains(App.LoginPage));
        }

        [Fact]
        public void GoodCredentialsStoreTheTokenAndCloseTheLoginPage()
        {
            var viewModel = OpenLogin();

            LogIn(viewModel, "alice", "secret");

            Assert.Empty(Alerts);
            Assert.DoesNotContain(App.LoginPage, _root.Navigation.ModalStack);
            // A successful login stores the token, the host in its HostUri form and the username.
            Assert.False(string.IsNullOrEmpty(Settings.TokenSettings));
            Assert.Equal(_server.HostUri, Settings.HostUriSettings);
            Assert.Equal("alice", Settings.UsernameSettings);
        }

        [Theory]
        [InlineData("", "secret")]
        [InlineData("alice", "")]
        public void AnEmptyFieldGivesTheAlertAndStoresNoToken(string username, string password)
        {
            var viewModel = OpenLogin();

            LogIn(viewModel, username, password);

            var alert = Assert.Single(Alerts);
            // An empty username gets the empty-username alert and an empty password the
            // empty-password alert, with texts from Branding.Texts so the check follows the app's
            // strings.
            Assert.Equal(username == ""
                ? $"[alert] {Branding.Texts.AlertTitleEmptyUsername}: {Branding.Texts.AlertTextEmptyUsername} [{Branding.Texts.ButtonTextOK}]"
                : $"[alert] {Branding.Texts.AlertTitlePasswordEmpty}: {Branding.Texts.AlertTextPasswordEmpty} [{Branding.Texts.ButtonTextOK}]", alert);
            Assert.Contains(App.LoginPage, _root.Navigation.ModalStack);
            Assert.Equal(string.Empty, Settings.TokenSettings);
        }

        [Fact]
        public void AWrongPasswordGivesTheAlertAndStoresNoToken()
        {
            var viewModel = OpenLogin();

            LogIn(viewModel, "alice", "wrong");

            var alert = Assert.Single(Alerts);
            // A refused password is shown as the invalid-credentials alert, and the page stays
            // open.
            Assert.Equal($"[alert] {Branding.Texts.RemoteErrorInvalidCredentialsTextTitle}: {Branding.Texts.RemoteErrorInvalidCredentialsTextMessage} [{Branding.Texts.ButtonTextOK}]", alert);
            Assert.Contains(App.LoginPage, _root.Navigation.ModalStack);
            Assert.Equal(string.Empty, Settings.TokenSettings);
        }
    }
}
