using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Acr.UserDialogs;
using ALDEFEN.Mobile.Clients.SDS.Pages;
using ALDEFEN.Mobile.Helpers;
using ReactiveUI;
using Xamarin.Forms;

namespace ALDEFEN.Mobile.Clients.SDS.ViewModel
{
    /// <summary>
    /// The login page's view model: host, credentials and login method. A granted login stores
    /// the token, goes through the first-login steps the account asks for and closes the login.
    /// </summary>
    public class LoginViewModel : BaseViewModel
    {
        private readonly INavigation _navigation;
        private readonly IRemoteService _remoteService;

        /// <summary>
        /// The login method ids in picker order, e.g. "sql".
        /// </summary>
        private List<string> _authTypes = new List<string>();

        private string _hostUrl, _username, _password;
        private bool _rememberUsername, _rememberUsernameAndPassword;
        private int _selectedAuthTypeIndex;
        private ICommand _authenticateCommand, _forgotPasswordCommand, _loadAuthMethods;

        public LoginViewModel(INavigation navigation)
        {
            _navigation = navigation;
            _remoteService = DependencyService.Get<IRemoteService>();

            _hostUrl = Settings.HostUriSettings;
            _rememberUsername = Settings.RememberUsernameSettings;
            _rememberUsernameAndPassword = Settings.RememberUsernameAndPasswordSettings;
            if (_rememberUsername || _rememberUsernameAndPassword)
                _username = Settings.UsernameSettings;
            if (_rememberUsernameAndPassword)
                _password = Settings.PasswordSettings;
        }

        /// <summary>
        /// The first-login steps run as new username, then new password (EULA agreed on the
        /// username page); they save the account only at the end.
        /// </summary>
        public static bool MobileFirstFlow { get; set; }

        /// <summary>
        /// The password of the last granted login: the old password when a new one is set.
        /// </summary>
        public static string StoredPassword { get; set; }

        public string HostUrl
        {
            get { return _hostUrl; }
            set { this.RaiseAndSetIfChanged(ref _hostUrl, value); }
        }

        public bool HostUriIsVisible => bool.Parse(Branding.Texts.FeatureHostVisible);

        public bool AuthenticationMethodIsVisible => bool.Parse(Branding.Texts.FeatureAuthenticationTypeVisible);

        public string Username
        {
            get { return _username; }
            set { this.RaiseAndSetIfChanged(ref _username, value); }
        }

        public string Password
        {
            get { return _password; }
            set { this.RaiseAndSetIfChanged(ref _password, value); }
        }

        public bool RememberUsername
        {
            get { return _rememberUsername; }
            set { this.RaiseAndSetIfChanged(ref _rememberUsername, value); }
        }

        public bool RememberUsernameAndPassword
        {
            get { return _rememberUsernameAndPassword; }
            set { this.RaiseAndSetIfChanged(ref _rememberUsernameAndPassword, value); }
        }

        /// <summary>
        /// The picker's row, an index into the login methods.
        /// </summary>
        public int SelectedAuthTypeIndex
        {
            get { return _selectedAuthTypeIndex; }
            set { this.RaiseAndSetIfChanged(ref _selectedAuthTypeIndex, value); }
        }

        /// <summary>
        /// Turns what the user typed into the API base, e.g. "files.example.org" into
        /// "https://files.example.org/api/v3/"; a typed scheme and API path are kept.
        /// </summary>
        public static string GetValidHostUrl(string host)
        {
            host = host.Trim().TrimEnd('/');
            if (host.EndsWith("/api/v3"))
                host = host.Substring(0, host.Length - "/api/v3".Length);
            return (host.Contains("://") ? host : "https://" + host) + "/api/v3/";
        }

        /// <summary>
        /// Fills the page's picker with the host's login methods and selects the stored one.
        /// </summary>
        public ICommand LoadAuthMethods => _loadAuthMethods ?? (_loadAuthMethods = new Command(async () =>
        {
            var hostUri = ChooseHost();
            if (hostUri == null)
                return;

            // The host's customer branding decides what the login offers (reset link, quick links).
            App.RootPage?.DownloadAndApplyCustomBranding.Execute(null);
            var resources = await _remoteService.GetAuthenticationResources(hostUri);
            if (resources == null || resources.AuthTypes == null)
                return;

            _authTypes = resources.AuthTypes.Keys.ToList();
            SDSLoginPage.authenticationMethods.Items.Clear();
            foreach (var authType in resources.AuthTypes)
            {
                SDSLoginPage.authenticationMethods.Items.Add(
                    authType.Key == "sql" ? Branding.Texts.LoginPageAuthTypeSql
                    : authType.Key == "active_directory" ? Branding.Texts.LoginPageAuthTypeActiveDirectory
                    : authType.Key == "radius" ? Branding.Texts.LoginPageAuthTypeActiveRadius
                    : authType.Value);
            }
            SelectedAuthTypeIndex = Math.Max(0, _authTypes.IndexOf(Settings.AuthenticationType));
            // Clearing the items took the picker's row; it shows the selected one again.
            SDSLoginPage.authenticationMethods.SelectedIndex = SelectedAuthTypeIndex;
        }));

        public ICommand ForgotPasswordCommand => _forgotPasswordCommand ?? (_forgotPasswordCommand = new Command(async () =>
        {
            ChooseHost();
            await _navigation.PushAsync(new ResetPasswordNewScreenPage());
        }));

        public ICommand AuthenticateCommand => _authenticateCommand ?? (_authenticateCommand = new Command(async () =>
        {
            Log.Track("Enter Authenticate");

            Uri hostUri;
            if (string.IsNullOrWhiteSpace(HostUrl) || !Uri.TryCreate(GetValidHostUrl(HostUrl), UriKind.Absolute, out hostUri))
            {
                Alert(Branding.Texts.AlertTextInvalidUrl, Branding.Texts.AlertTitleInvalidUrl);
                return;
            }
            if (string.IsNullOrWhiteSpace(Username))
            {
                Alert(Branding.Texts.AlertTextEmptyUsername, Branding.Texts.AlertTitleEmptyUsername);
                return;
            }
            if (string.IsNullOrWhiteSpace(Password))
            {
                Alert(Branding.Texts.AlertTextPasswordEmpty, Branding.Texts.AlertTitlePasswordEmpty);
                return;
            }

            IsBusy = true;
            try
            {
                Settings.HostUriSettings = hostUri.ToString();
                _remoteService.Initialize(hostUri);
                Settings.AuthenticationType = SelectedAuthTypeIndex >= 0 && SelectedAuthTypeIndex < _authTypes.Count ? _authTypes[SelectedAuthTypeIndex] : "sql";

                // A new login starts without the last session's token.
                Settings.TokenSettings = string.Empty;
                string token = null;
                try
                {
                    token = await _remoteService.GetAuthenticationTokenAsync(Username, Password, hostUri.ToString(), Settings.AuthenticationType);
                }
                catch (Exception ex)
                {
                    Log.Track(ex.Message);
                }
                if (string.IsNullOrWhiteSpace(token))
                {
                    Alert(Branding.Texts.RemoteErrorInvalidCredentialsTextMessage, Branding.Texts.RemoteErrorInvalidCredentialsTextTitle);
                    return;
                }

                Settings.TokenSettings = token;
                // The system's file pickers query the document provider's roots again, now with the user.
                DependencyService.Get<IDocumentProviderService>()?.NotifyChange();
                Settings.RememberUsernameSettings = RememberUsername;
                Settings.RememberUsernameAndPasswordSettings = RememberUsernameAndPassword;
                Settings.UsernameSettings = Username;
                Settings.PasswordSettings = RememberUsernameAndPassword ? Password : string.Empty;
                StoredPassword = Password;
                App.Authenticated = true;
                // The login that the app's start asks for has happened.
                App.Started = false;

                App.LoadConfigurations.Execute(null);

                var account = await _remoteService.GetUserAccount();
                MobileFirstFlow = bool.Parse(Branding.Texts.FeatureMobileFirst) && account?.NeedsToChangeUserName == true;
                if (MobileFirstFlow)
                {
                    await _navigation.PushAsync(new SetNewUsernamePage(_navigation));
                }
                else if (account?.NeedsToAcceptEULA == true)
                {
                    await _navigation.PushAsync(new AcceptEULAPage(_navigation));
                }
                else if (account != null && account.NeedsToChangePassword)
                {
                    await _navigation.PushAsync(new SetNewPasswordPage(_navigation));
                }
                else if (account?.NeedsToChangeUserName == true)
                {
                    await _navigation.PushAsync(new SetNewUsernamePage(_navigation));
                }
                else
                {
                    App.ShowingLoginPage = false;
                    await _navigation.PopModalAsync();
                    MessagingCenter.Send<BaseViewModel>(this, "reload_menu_user");
                    MessagingCenter.Send<BaseViewModel>(this, "load_nodes");
                }
            }
            finally
            {
                IsBusy = false;
            }

            Log.Track("Exit Authenticate");
        }));

        /// <summary>
        /// The API base of the typed host, kept and handed on to the remote service as the login
        /// does, so a reset or a registration before any login reaches the server the user chose;
        /// null when it is no URL.
        /// </summary>
        private Uri ChooseHost()
        {
            Uri hostUri;
            if (string.IsNullOrWhiteSpace(HostUrl) || !Uri.TryCreate(GetValidHostUrl(HostUrl), UriKind.Absolute, out hostUri))
                return null;
            Settings.HostUriSettings = hostUri.ToString();
            _remoteService.Initialize(hostUri);
            return hostUri;
        }

        private static void Alert(string message, string title)
        {
            UserDialogs.Instance.Alert(message, title, Branding.Texts.ButtonTextOK);
        }
    }
}
