namespace ALDEFEN.Mobile.Clients.SDS
{
    using System;
    using System.Linq;
    using System.Reactive.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Plugin.Connectivity;
    using Plugin.Connectivity.Abstractions;
    using ALDEFEN.Mobile;
    using ALDEFEN.Mobile.Clients.SDS;
    using ALDEFEN.Mobile.Data;
    using ALDEFEN.Mobile.Helpers;
    using ALDEFEN.Mobile.Views.Pages;
    using Xamarin;
    using Xamarin.Forms;

#if DEBUG
#endif

    public class App : Application
    {
        public App()
        {
            Init();
            // The branding is applied once a start; the root page starts it while it is built.
            Settings.BaseBrandingLoaded = false;
            Settings.BrandingLoaded = false;
            RootPage = new ALDEFEN.Mobile.Clients.SDS.RootPage();
            Navigation = RootPage.Navigation;

            MainPage = RootPage;
        }


        public static double ScreenHeight;
        public static double ScreenWidth;
        public static bool RestartVideo = true;
        public static bool IsIphone5 = false;
        public static bool IsIphone6 = false;
        
        public static string InsightsKey = "YOUR_INSIGHTS_API_KEY";
        public static NodeViewModel NodeViewModel = new NodeViewModel();
        public static INavigation Navigation = null;
        public static PinProtectionViewModel PinViewModel = null;
        public static UploadPageViewModel UploadPageViewModel = null;
        public static string AppVersion;
        public static System.Reflection.Assembly ClientAssembly = null;

        public static BannerViewModel BannerViewModel = null;
        public static string BackgroundImage = string.Empty;
        public static RootPage RootPage;
        private static ICommand openLoginPageCommand;
        public static bool Test = true;
        public static bool Started = false;
        public static bool Resumed = false;
        public static bool LoadBanners = false;
        public static bool Authenticated = false;
        public static bool IsSDS = false;
        public static bool ShowingLoginPage = false;
        private static StyledNavigationPage loginPage = null;
        private static StyledNavigationPage evrarixLoginPage = null;
        private static ICommand _loadConfigurations = null;
        public static IFileImportService FileImportService { get; private set; }

        public static void Init()
        {
            Log.Track("Start Init");

            using (Insights.TrackTime("Init PinProtectionViewModel"))
            {
                // create app scope objects
                PinViewModel = new PinProtectionViewModel();
            }
            UploadPageViewModel = new UploadPageViewModel();

            startIoc();

            Log.Track("End Init");
        }

        private static void RegisterViewsAndViewModels()
        {
        }

        public static async Task OpenLogin(bool expired)
        {
            Log.Track("Start OpenLogin");

            var remoteService = DependencyService.Get<IRemoteService>();

            if (string.IsNullOrWhiteSpace(Settings.HostUriSettings))
            {
                OpenLoginPageCommand.Execute(expired);
                Started = false;
            }
            else if (string.IsNullOrWhiteSpace(Settings.TokenSettings))
            {
                Log.Track("OpenLogin - first auth");
                OpenLoginPageCommand.Execute(expired);
                Started = false;
            }
            else if (!Settings.RememberUsernameAndPasswordSettings && Started)
            {
                Log.Track("OpenLogin - did not remember credentials");
                OpenLoginPageCommand.Execute(expired);
                Started = false;
            }
            else if (!Settings.RememberUsernameAndPasswordSettings && expired)
            {
                OpenLoginPageCommand.Execute(expired);
            }
            else
            {
                Authenticated = true;
            }

            if (Authenticated && Settings.DisplayPinOnNextStartup)
            {
                if (Navigation.ModalStack.Contains(loginPage))
                {
                    // do nothing   
                }
                else
                {
                    HandleAppPinValidityTimeoutCallback();
                }
            }

            Log.Track("End OpenLogin");

            return;
        }

        public static StyledNavigationPage LoginPage
        {
            get { return loginPage; }
        }

        public static StyledNavigationPage EvrarixLoginPage
        {
            get { return evrarixLoginPage; }
        }

        public static void SetEVRARIXFeatures()
        {
        }

        public static void SetSDSFeatures()
        {
            Branding.Texts.FeatureUploadSync = "true";
            // The customer's branding bundle is served per product.
            Settings.BrandingProductId = "sds";
        }

        public static ICommand OpenLoginPageCommand
        {
            get
            {
                return openLoginPageCommand ??
                       (openLoginPageCommand = new Command(async o =>
                       {
                           Authenticated = false;
                           var isExpired = false;
                           bool.TryParse(o.ToString(), out isExpired);

                           if (loginPage == null || isExpired)
                           {
                               if (bool.Parse(Branding.Texts.FeatureSDS))
                               {
                                   // With registration on, the quick links stand before the login page: their
                                   // Login item opens it, "No account?" the registration.
                                   loginPage = new StyledNavigationPage(bool.Parse(Branding.Texts.FeatureRegistration) ? (Page)new Pages.QuicklinksPage() : new SDSLoginPage());
                               }
                               else
                               {
                                   loginPage = new StyledNavigationPage(new SDSLoginPage());
                               }
                           }

                           if (Navigation.ModalStack == null || !Navigation.ModalStack.Contains(loginPage))
                           {
                               try
                               {
                                   if (ShowingLoginPage && Navigation.ModalStack.Count > 0)
                                   {
                                       // do nothing
                                   }
                                   else
                                   {
                                       ShowingLoginPage = true;
                                       await Navigation.PushModalAsync(loginPage, false);
                                   }

                                   if (Settings.ShowLoginScreenAterResetPin)
                                   {
                                       Settings.ShowLoginScreenAterResetPin = false;
                                       ShowingLoginPage = true;
                                       await Navigation.PushModalAsync(loginPage, false);
                                   }
                               }
                               catch (Exception ex)
                               {
                               }
                           }
                       }));
            }
        }

        public static ICommand LoadConfigurations
        {
            get
            {
                return _loadConfigurations ?? (_loadConfigurations = new Command(async () =>
                {
                    var remoteService = DependencyService.Get<IRemoteService>();
                    if (!string.IsNullOrWhiteSpace(Settings.TokenSettings))
                    {
                        var configurations = await remoteService.GetConfiguration();
                        if (configurations != null)
                        {
                            var enableClientSideCrypto = string.Empty;
                            configurations.TryGetValue(
                                "enable_client_side_crypto",
                                out enableClientSideCrypto);
                            var enableClientSideCryptoBoolean = false;
                            bool.TryParse(
                                enableClientSideCrypto,
                                out enableClientSideCryptoBoolean);
                            Settings.EnableClientSideCrypto = enableClientSideCryptoBoolean;
                        }

                        if (remoteService != null)
                        {
                            var user = await remoteService.GetUser();
                            if (user != null)
                            {
                                Settings.UsersLastnameSettings = user.LastName;
                                Settings.UsersnameSettings = user.Name;
                            }
                        }
                    }
                }));
            }
        }

        private static StyledNavigationPage pinValidationPage = null;
        public static PinValidationPage PinValidationPage = null;

        public static void HandleAppPinValidityTimeoutCallback()
        {
            Log.Track("Enter HandleAppPinValidityTimeoutCallback");

            Device.BeginInvokeOnMainThread(async () =>
            {
                // initialize on first usage
                if (pinValidationPage == null)
                {
                    PinValidationPage = new PinValidationPage(PinValidationMode.Validate);
                    pinValidationPage = new StyledNavigationPage(PinValidationPage);
                }

                // ignore if the page itself is already pushed on the stack
                // or in case the pin-related members have not been initialized yet to prevent exceptions
                // or in case the pin validation has been suspended (e.g. while in admin role)
                if (pinValidationPage == null ||
                    Navigation.ModalStack.Contains(pinValidationPage) ||
                    PinViewModel.SuspendAppPinTimer ||
                    string.IsNullOrWhiteSpace(Settings.AppPinSettings))
                {
                    return;
                }

                // active page has to be suspended ASAP since it is about to be pushed causing the
                // currently displayed page to become inactive
                PinViewModel.SuspendAppPinTimer = true;

                await Navigation.PushModalAsync(pinValidationPage);
            });

            Log.Track("Exit HandleAppPinValidityTimeoutCallback");
        }

        protected override async void OnStart()
        {
            // Handle when your app starts
            Log.Track("Start OnStart");
            var databaseSchema = new DatabaseSchema();
            var result = await databaseSchema.CreateSchemaAsync().ConfigureAwait(false);

            LoadBanners = true;
            
            PinViewModel.AppPinValidityTimeoutCallback += HandleAppPinValidityTimeoutCallback;
            PinViewModel.SuspendAppPinTimer = false;
            PinViewModel.StartAppValidityTimer();

            if (PinViewModel.IsAppPinTimedOut)
            {
                PinViewModel.ExecuteAppPinTimeoutCallback();
            }

            Started = true;

            /// if upload functionality got enables through (pre-) branding in the past but there is 
            /// no valid upload node id stored, disable upload functionality until (pre-) branding is properly
            /// retrieved, causing a new upload node to be set and rights to be obtained
            if (Settings.EnableUploadSync && Settings.UploadNodeId == 0)
            {
                Settings.EnableUploadSync = false;
            }

            // Clear session settings 
            Log.Track("Clear session settings and file cache");
            Settings.ClearSessionData();
            var fileStorage = DependencyService.Get<IFileStorage>();
            await fileStorage.DeleteDecFiles(new System.Threading.CancellationToken()).ConfigureAwait(false);

            if (PinViewModel.IsAppPinTimedOut)
            {
                PinViewModel.ExecuteAppPinTimeoutCallback();
            }

            subscribeMessages();

            CheckHostIsSet();

            Log.Track("End OnStart");
        }

        protected override async void OnSleep()
        {
            // Handle when your app sleeps
            Log.Track("Start OnSleep");

            PinViewModel.SuspendAppPinTimer = true;
            PinViewModel.AppPinValidityTimeoutCallback -= HandleAppPinValidityTimeoutCallback;
            Started = false;
            Resumed = false;
            try
            {
                // Clear session settings 
                Log.Track("Clear session settings and file cache");
                Settings.ClearSessionData();
            }
            catch (Exception ex)
            {
                Log.Track("Clear session settings and file cache - error");
                Insights.Report(ex, Insights.Severity.Error);
            }
            unsubscribeMessages();
            PinViewModel.UpdateLastActivity(true);

            Log.Track("End OnSleep");
        }

        protected override async void OnResume()
        {
            // Handle when your app resumes
            Log.Track("Start OnResume");
            PinViewModel.AppPinValidityTimeoutCallback += HandleAppPinValidityTimeoutCallback;
            PinViewModel.SuspendAppPinTimer = false;
            LoadBanners = true;
            Resumed = true;
            PinViewModel.StartAppValidityTimer();
            subscribeMessages();

            if (PinViewModel.IsAppPinTimedOut)
            {
                PinViewModel.ExecuteAppPinTimeoutCallback();
            }

            CheckHostIsSet();

            var fileStorage = DependencyService.Get<IFileStorage>();
            // Awaited on the main thread, so the import alert below is shown from there.
            await fileStorage.DeleteDecFiles(new System.Threading.CancellationToken());

            //found pending file import
            if (FileImportService != null && FileImportService.HasPendingFileImport)
            {
                var alertMessage = string.Format(
                    Branding.Texts.ImportInstructions,
                    App.FileImportService.PendingImportFilename);

                var doImport = await MainPage.DisplayAlert(
                                            string.Empty,
                                            alertMessage,
                                            Branding.Texts.ImportButtonImport,
                                            Branding.Texts.ImportButtonDelete);

                if (!doImport)
                {
                    App.FileImportService.DeletePendingImport();
                }
            }

            Log.Track("End OnResume");
        }

        private void subscribeMessages()
        {
            Log.Track("Start subscribeMessages");

            MessagingCenter.Subscribe<BaseViewModel>(
                this,
                "Pause_Timer",
                o => { PinViewModel.SuspendAppPinTimer = true; });

            MessagingCenter.Subscribe<BaseViewModel>(
                this,
                "Restart_Timer",
                o => { PinViewModel.SuspendAppPinTimer = false; });

            MessagingCenter.Subscribe<BaseViewModel>(
                this,
                "Update_Timer",
                obj => { PinViewModel.UpdateLastActivity(true); });

            MessagingCenter.Subscribe<BaseViewModel>(
                this,
                "Request_Pin_Timeout",
                obj => { HandleAppPinValidityTimeoutCallback(); });

            MessagingCenter.Subscribe<IRemoteService>(
                this,
                "Update_Timer",
                obj => { PinViewModel.UpdateLastActivity(true); });
            
            MessagingCenter.Subscribe<IRemoteService, bool>(
                this,
                "open_login_page",
                (o, value) => { OpenLoginPageCommand.Execute(value); });
            
             CrossConnectivity.Current.ConnectivityChanged +=
                 CrossConnectivity_Current_ConnectivityChanged;            

            Log.Track("End subscribeMessages");
        }

        private void unsubscribeMessages()
        {
            Log.Track("Start unsubscribeMessages");
            Log.Track("Unsubscribe messages");
            MessagingCenter.Unsubscribe<BaseViewModel>(this, "Pause_Timer");
            MessagingCenter.Unsubscribe<BaseViewModel>(this, "Restart_Timer");
            MessagingCenter.Unsubscribe<BaseViewModel>(this, "Update_Timer");
            MessagingCenter.Unsubscribe<IRemoteService>(this, "Update_Timer");
            MessagingCenter.Unsubscribe<IRemoteService, bool>(this, "open_login_page");
            MessagingCenter.Unsubscribe<BaseViewModel>(this, "Request_Pin_Timeout");
            CrossConnectivity.Current.ConnectivityChanged -=
                CrossConnectivity_Current_ConnectivityChanged;
            Log.Track("End unsubscribeMessages");
        }

        private void CrossConnectivity_Current_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
            }
        }

        private void CheckHostIsSet()
        {
            Log.Track("Start CheckHostIsSet", "Host", Settings.HostUriSettings);

            if (string.IsNullOrWhiteSpace(Settings.HostUriSettings))
            {
                Settings.HostUriSettings = Settings.HostUriDefault;
            }

            Log.Track("End CheckHostIsSet", "Host", Settings.HostUriSettings);
        }

        private static void startIoc()
        {
            Log.Track("Enter startIoc");
            //Services
            DependencyService.Register<DefaultRemoteService>();
            DependencyService.Register<TripleCryptService>();
            DependencyService.Register<DefaultFileStorage>();

            //Misc
            DependencyService.Register<CameraUploadRepository>();
            DependencyService.Register<DatabaseSchema>();
            DependencyService.Register<NodesRepository>();
            DependencyService.Register<UserRepository>();

            FileImportService = DependencyService.Get<IFileImportService>();

            Log.Track("Exit startIoc");
        }
    }
}
