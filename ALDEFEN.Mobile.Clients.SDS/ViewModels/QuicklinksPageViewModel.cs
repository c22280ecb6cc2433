/*
 * Gets an upload key from the user by a prompt or a QR scan, or opens the template overview page
 * modally. The key ends up in ULKey, which only this class can set. Navigation and the barcode
 * scanner are captured once in the constructor. Authenticated reads and writes App.Authenticated
 * and raises a change notification on every set. The commands are built lazily and cached, so each
 * property returns the same command each time.
 */
using static ALDEFEN.Mobile.Branding;
using ReactiveUI;
using ALDEFEN.Mobile.DependencyServices;
using ALDEFEN.Mobile.Views.Pages;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace ALDEFEN.Mobile.Clients.SDS.ViewModels
{
    public class QuicklinksPageViewModel : BaseViewModel
    {
        protected IBarCodeScanner scanner;
        private INavigation _navigation;
        private ICommand _promptEnterUlKeyDialog;
        private ICommand _readQRCodeAsync;
        private ICommand _fromtemplate;

        public QuicklinksPageViewModel()
        {
            _navigation = App.Navigation;
            // Null when no implementation is registered; ScanUlKey then throws.
            scanner = DependencyService.Get<IBarCodeScanner>();

        }

        public string ULKey
        {
            get;
            private set;
        }
        public bool Authenticated
        {
            get
            {
                return App.Authenticated;
            }
            set
            {
                App.Authenticated = value;
                // Raised even when the value is unchanged.
                this.RaisePropertyChanged ("Authenticated");
            }
        }


        public ICommand PromptEnterUlKeyDialog
        {
            get
            {
                return _promptEnterUlKeyDialog ??
                    (_promptEnterUlKeyDialog = new Command(async () =>
                        {
                            var promptResult =
                                await Acr.UserDialogs.UserDialogs.Instance.PromptAsync(
                                    Texts.QuicklinksPageEnterUlKeyText,
                                    Texts.QuicklinksPageEnterUlKeyTitle, 
                                    Texts.ButtonTextOK, 
                                    Texts.ButtonTextCancel,
                                    Texts.QuicklinksPageEnterUlKeyPlaceholder, 
                                    Acr.UserDialogs.InputType.Default);

                            if (promptResult.Ok)
                            {
                                // OK stores the text as typed. Cancel clears ULKey so an older key
                                // does not stay behind.
                                ULKey = promptResult.Text;
                            }
                            else
                            {
                                ULKey = string.Empty;
                            }
                        }));
            }
        }

        public ICommand ReadQRCodeAsync
        {
            get
            {
                return _readQRCodeAsync ??
                    (_readQRCodeAsync = new Command(async () =>
                        {
                            // The scanned value is not used here; it stays available through
                            // ULKey.
                            await ScanUlKey();
                        }));
            }
        }


        /// <summary>
        /// Returns the scanned key as well as storing it, so callers such as the upload footer can
        /// use it directly. Throws ArgumentNullException when no scanner was resolved.
        /// </summary>
        public async Task<string> ScanUlKey()
        {
            if (scanner == null)
                throw new ArgumentNullException("scanner", "Please use constructor with IBarCodeScanner property. If you did this, there is a problem with the instance.");

            // Overwrites any earlier key with whatever the scanner returns.
            ULKey = await scanner.ReadAsync();

            return ULKey;
        }

        public ICommand FromTemplate
        {
            get
            {
                return _fromtemplate ??
                    (_fromtemplate = new Command(async () =>
                        {
                            // Uses the navigation captured at construction, not a later value of
                            // App.Navigation.
                            await _navigation.PushModalAsync(new StyledNavigationPage(new Pages.UlKeysOverviewPage()));
                        }));
            }
        }
    }
}
