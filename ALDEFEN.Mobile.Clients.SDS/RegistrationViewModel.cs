/*
 * Drives a multi-page registration flow: the user obtains an upload key (ULKey) by scanning a
 * barcode or typing it in, enters personal details and a password, and the collected values are
 * sent to the remote service to register an online customer. Each pushed page receives this same
 * view model, so the key and details set on one page are still present on the next. Validation
 * gates the move from the credentials page to the publish page, and failures from the remote call
 * are turned into specific alerts whose OK buttons send the user back to the step that must be
 * redone. Dependencies come from the Xamarin.Forms DependencyService at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using Refractored.Xam.Settings;
using Refractored.Xam.Settings.Abstractions;

using Xamarin;
using Xamarin.Forms;
using ReactiveUI;

using ALDEFEN.Mobile;
using ALDEFEN.SecureDataSpace.Client.Exceptions;
using ALDEFEN.Mobile.DependencyServices;
using ALDEFEN.Mobile.Models;
using ALDEFEN.Mobile.Controls;
using Acr.UserDialogs;
using static ALDEFEN.Mobile.Branding;
using ALDEFEN.Mobile.Clients.SDS.Pages;

namespace ALDEFEN.Mobile.Clients.SDS
{
    /// <summary>
    /// Holds all registration state; commands are created lazily on first access and cached in
    /// their backing fields, so every binding to a command gets the same instance.
    /// </summary>
    public class RegistrationViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved in the constructor from DependencyService; if no implementation is registered
        /// it stays null and ReadQRCodeAsync reports and throws instead of scanning.
        /// </summary>
        protected IBarCodeScanner scanner;
        private IRemoteService remoteService;
        /// <summary>
        /// Navigation stack handed in by the constructor; used for all page pushes and the pop to
        /// root after success or error, whereas CloseModalPageCommand and OpenLoginCommand use the
        /// global App.Navigation instead.
        /// </summary>
        private INavigation navigation;
        private ICommand _closeModalPageCommand;

        #region properties

        public int Steps = 2;

        /// <summary>
        /// The upload key captured by ReadQRCodeAsync or EnterQRCodeAsync and later sent with the
        /// registration; only this class can set it.
        /// </summary>
        public string ULKey { get; private set; }

        public ICommand CloseModalPageCommand
        {
            // Pops from App.Navigation, not from the injected navigation field.
            get { return _closeModalPageCommand ?? (_closeModalPageCommand = new Command(async () => await App.Navigation.PopAsync())); }
        }

        /// <summary>
        /// Each bindable property below uses RaiseAndSetIfChanged, which stores the value and
        /// raises a change notification only when the new value differs from the old one.
        /// </summary>
        private int selectedSalutationIndex;
        public int SelectedSalutationIndex
        {
            get { return selectedSalutationIndex; }
            set { this.RaiseAndSetIfChanged(ref selectedSalutationIndex, value); }
        }

        private string mail;
        public string Mail
        {
            get { return mail; }
            set { this.RaiseAndSetIfChanged(ref mail, value); }
        }

        private string firstName;
        public string FirstName
        {
            get { return firstName; }
            set { this.RaiseAndSetIfChanged(ref firstName, value); }
        }

        private int currentStep;
        public int CurrentStep
        {
            get { return currentStep; }
            set { this.RaiseAndSetIfChanged(ref currentStep, value); }
        }

        private string lastName;
        public string LastName
        {
            get { return lastName; }
            set { this.RaiseAndSetIfChanged(ref lastName, value); }
        }

        private string password;
        public string Password
        {
            get { return password; }
            set { this.RaiseAndSetIfChanged(ref password, value); }
        }

        private string title;
        public string Title
        {
            get { return title; }
            set { this.RaiseAndSetIfChanged(ref title, value); }
        }

        private ICommand _sendRegistrationCommand;
        public ICommand SendRegistrationCommand
        {
            get { return _sendRegistrationCommand ?? (_sendRegistrationCommand = new Command(async (o) =>
                {
                    Insights.Track("Enter SendRegistrationCommand");

                    // Name is built by plain concatenation, so missing names still yield a value
                    // such as " Doe" for a null first name.
                    var userDetails = new Dictionary<string, string> {
                                                                        { "Email", Mail },
                                                                        { "Name", FirstName + " " + LastName },
                                                                        { "UlKey", ULKey }
                    };

                    // A fresh random GUID is used as the identity on every submission, so repeated
                    // attempts appear as separate users carrying the same traits.
                    Insights.Identify(Guid.NewGuid().ToString(), userDetails);

                    try
                    {
                        // getParsedSalutation currently yields the constant "mr".
                        var salutation = getParsedSalutation();
                        // Any exception from the remote call, including the BadRequestException
                        // types examined below, lands in the catch block; navigation to root
                        // happens only when the call completes.
                        await remoteService.RegisterOnlineCustomer(ULKey, Mail, salutation, FirstName, LastName, Password, Title);

                        Insights.Track("Registration successfull!");
                        await navigation.PopToRootAsync();
                    }
                    catch (Exception ex)
                    {
                        // Error handling shows a dialog and returns; the command then continues to
                        // the exit tracking call.
                        handleRegistrationServiceException(ex);
                    }

                    Insights.Track("Exit SendRegistrationCommand");
                })); }
        }

        /// <summary>
        /// Maps BadRequestException status/error-code pairs to specific alerts; each matched case
        /// sets result so the general alert is skipped, and every unmatched case, including
        /// non-BadRequest exceptions, falls through to the general alert.
        /// </summary>
        private void handleRegistrationServiceException(Exception ex)
        {
            // Stays false unless a specific alert was shown; it decides whether the general alert
            // and logging run.
            bool result = false;
            if (ex is BadRequestException)
            {
                var badRequestException = ex as BadRequestException;

                // WrongSalutationSelected
                if (badRequestException.HttpStatusCode == 400)
                {
                    // Hyphens are stripped before comparing, so error codes "70-504" and "70504"
                    // both match this branch.
                    if (badRequestException.ErrorCode.Replace("-", string.Empty).Equals("70504"))
                    {
                        // OK reopens the credentials page so the user can correct the input
                        // without rescanning the key.
                        UserDialogs.Instance.Alert(new AlertConfig
                        {
                            Title = Texts.RemoteErrorRegistrationWrongSalutationTitle,
                            Message = Texts.RemoteErrorRegistrationWrongSalutationMessage,
                            OkText = Texts.ButtonTextOK,
                            OnOk = () => openCredentialsPageCommand.Execute(null)
                        });
                        result = true;
                    }
                    // CredentialsMissing
                    else if (badRequestException.ErrorCode.Replace("-", string.Empty).Equals("80000"))
                    {
                        UserDialogs.Instance.Alert(new AlertConfig
                        {
                            Title = Texts.RemoteErrorRegistrationCredentialsMissingTitle,
                            Message = Texts.RemoteErrorRegistrationCredentialsMissingMessage,
                            OkText = Texts.ButtonTextOK,
                            OnOk = () => openCredentialsPageCommand.Execute(null)
                        });
                        result = true;
                    }
                    // ContractHubMissing
                    else if (badRequestException.ErrorCode.Replace("-", string.Empty).Equals("80007"))
                    {
                    }
                }
                // UploadKeyInvalid
                else if (badRequestException.HttpStatusCode == 412)
                {
                    // A 412 response means the key itself is rejected, so OK returns to the scan
                    // page to obtain a new one.
                    UserDialogs.Instance.Alert(new AlertConfig
                    {
                        Title = Texts.RemoteErrorRegistrationInvalidUploadKeyTitle,
                        Message = Texts.RemoteErrorRegistrationInvalidUploadKeyMessage,
                        OkText = Texts.ButtonTextOK,
                        OnOk = () => openScanPageCommand.Execute(null),
                    });
                    result = true;
                }
                else if (badRequestException.HttpStatusCode == 409)
                {
                    // UploadKey used already
                    if (badRequestException.ErrorCode.Replace("-", string.Empty).Equals("20011"))
                    {
                        // Also sends the user back to scanning, since the key cannot be reused.
                        UserDialogs.Instance.Alert(new AlertConfig
                        {
                            Title = Texts.RemoteErrorRegistrationUploadKeyUsedAlreadyTitle,
                            Message = Texts.RemoteErrorRegistrationUploadKeyUsedAlreadyMessage,
                            OkText = Texts.ButtonTextOK,
                            OnOk = () => openScanPageCommand.Execute(null),
                        });
                        result = true;
                    }
                    // UserExistsAlready
                    else if (badRequestException.ErrorCode.Replace("-", string.Empty).Equals("70026"))
                    {
                        // The account already exists, so OK abandons the flow by popping to the
                        // root page.
                        UserDialogs.Instance.Alert(new AlertConfig
                        {
                            Title = Texts.RemoteErrorRegistrationUserExistsAlreadyTitle,
                            Message = Texts.RemoteErrorRegistrationUserExistsAlreadyMessage,
                            OkText = Texts.ButtonTextOK,
                            OnOk = () => navigation.PopToRootAsync(),
                        });
                        result = true;
                    }
                }
            }

            // show general error message
            if (!result)
            {
                // Fallback for every case above that did not set result, for example a 400 whose
                // code matches none of the listed values.
                UserDialogs.Instance.Alert(new AlertConfig
                {
                    Title = Texts.AlertTextErrorTitle,
                    Message = Texts.RemoteGeneralErrorTextMessage,
                    OkText = Texts.ButtonTextOK,
                    OnOk = () => navigation.PopToRootAsync(),
                });

                // Logging happens only on this general path; the specific cases are not logged
                // here.
                Log.Write(ex, Insights.Severity.Error);
            }
        }

        private ICommand _openScanPageCommand;
        /// <summary>
        /// Private commands used only as OnOk callbacks of the alerts above, letting the dialogs
        /// trigger async page pushes.
        /// </summary>
        private ICommand openScanPageCommand
        {
            get { return _openScanPageCommand ?? (_openScanPageCommand = new Command(async (o) =>
            {
                await openScanPage();
            })); }
        }

        private ICommand _openCredentialsPageCommand;
        private ICommand openCredentialsPageCommand
        {
            get { return _openCredentialsPageCommand ?? (_openCredentialsPageCommand = new Command(async (o) =>
                {
                    await openCredentialsPage();
                })); }
        }

        private string getParsedSalutation()
        {
            // Returns the same salutation string regardless of any user input.
            return "mr";
        }

        private ICommand _validateCredentialsCommand;
        public ICommand ValidateCredentialsCommand
        {
            get
            {
                return _validateCredentialsCommand ?? (_validateCredentialsCommand = new Command(async (o) =>
                    {
                        Xamarin.Insights.Track("Enter ValidateCredentialsCommand");
                        // The publish page is pushed only when all field checks pass; otherwise
                        // the validator has already shown an alert.
                        if (validateUsercredentials())
                        {
                            await openPublishPage();
                            Xamarin.Insights.Track("Push RegistrationPublishPage");
                        }
                        Xamarin.Insights.Track("Enter ValidateCredentialsCommand");
                    })); 
            }
        }

        private ICommand _openLoginCommand;
        public ICommand OpenLoginCommand
        {
            get { return _openLoginCommand ?? (_openLoginCommand = new Command(o =>
                {
                    Insights.Track("Push LoginPage");
                    // Only records the event and checks App.Navigation's modal stack for
                    // App.LoginPage; no page is pushed by this command.
                    if (App.Navigation.ModalStack.Contains(App.LoginPage))
                    {
                        // Already navigated!
                    }
                })); }
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, so only one alert appears: empty
        /// names or mail first, then mail format, then password.
        /// </summary>
        private bool validateUsercredentials()
        {
            // IsNullOrEmpty accepts whitespace, so a first name of "  " passes here, unlike the
            // password check below.
            if (string.IsNullOrEmpty(FirstName) || string.IsNullOrEmpty(LastName) || string.IsNullOrEmpty(Mail))
            {
                Acr.UserDialogs.UserDialogs.Instance.Alert(Texts.RegistrationInvalidCredentialsMessage, Texts.RegistrationInvalidCredentialsTitle, Texts.ButtonTextOK);
                Insights.Track(Texts.RegistrationInvalidCredentialsMessage);
                return false;
            }

            // Format check is delegated to EmailExtension.IsMail and only runs once Mail is known
            // to be non-empty.
            if (!EmailExtension.IsMail(Mail))
            {
                Acr.UserDialogs.UserDialogs.Instance.Alert(Texts.RegistrationInvalidMailMessage, Texts.RegistrationInvalidMailTitle, Texts.ButtonTextOK);
                Insights.Track(Texts.RegistrationInvalidMailMessage);
                return false;
            }

            // Whitespace-only passwords such as "   " are rejected here.
            if (string.IsNullOrWhiteSpace(Password))
            {
                Acr.UserDialogs.UserDialogs.Instance.Alert(Texts.RegistrationInvalidPasswordMessage, Texts.RegistrationInvalidPasswordTitle, Texts.ButtonTextOK);
                Insights.Track(Texts.RegistrationInvalidPasswordMessage);
                return false;
            }

            return true;
        }

        private ICommand _enterQRCodeAsync;
        public ICommand EnterQRCodeAsync
        {
            get
            {
                return _enterQRCodeAsync ?? (_enterQRCodeAsync = new Command(o =>
                    {
                        // Offers manual entry of the key with a numeric keyboard as an alternative
                        // to scanning.
                        var prompt = Acr.UserDialogs.UserDialogs.Instance.Prompt(new PromptConfig()
                        {
                            InputType = Acr.UserDialogs.InputType.Number,
                            IsCancellable = true,
                            OkText = Texts.ButtonTextOK,
                            CancelText = Texts.ButtonTextCancel,
                            Title = Texts.RegistrationCodePageEnterQRCodeAlertTitle,
                            Message = Texts.RegistrationCodePageEnterQRCodeAlertMessage,
                            Placeholder = Texts.RegistrationCodePageEnterQRCodeAlertPlaceholder,
                            OnResult = async (result) =>
                            {
                                // Cancelling leaves ULKey unchanged and stays on the current page;
                                // OK stores the typed text as-is, even if empty, and moves on.
                                if (result.Ok)
                                {
                                    ULKey = result.Text;
                                    await openCredentialsPage();
                                }
                            }
                        });
                    }));
            }
        }

        private async Task openScanPage()
        {
            // The page receives this view model so the scan and entry commands act on the shared
            // state.
            await navigation.PushAsync(new RegistrationCodePage(this));
        }

        private async Task openCredentialsPage()
        {
            await navigation.PushAsync(new RegistrationCredentialsPage(this));
        }

        private async Task openPublishPage()
        {
            await navigation.PushAsync(new RegistrationPublishPage(this));
        }

        private ICommand _readQRCodeAsync;
        public ICommand ReadQRCodeAsync
        {
            get
            {
                // Scanning sets ULKey and, when something was read, moves the flow to the
                // credentials page.
                return _readQRCodeAsync ?? (_readQRCodeAsync = new Command(async (o) =>
                {
                    Insights.Track("Enter ReadQRCodeAsync");
                    // Without a scanner the error is reported to Insights and rethrown, so no scan
                    // is attempted.
                    if (scanner == null)
                    {
                        var ex = new ArgumentNullException("scanner", "Please use constructor with IBarCodeScanner property. If you did this, there is a problem with the instance.");
                        Insights.Report(ex);
                        throw ex;
                    }

                    // ULKey is overwritten even when the scan returns nothing, so a failed scan
                    // clears a previously stored key.
                    ULKey = await scanner.ReadAsync();
                    // A null, empty or whitespace result counts as a failed scan and shows an
                    // alert instead of navigating.
                    if (!string.IsNullOrWhiteSpace(ULKey))
                    {
                        Insights.Track("BarCode: " + ULKey);
                        Insights.Track("Push RegistrationCredentialsPage");
                        await openCredentialsPage();
                    }
                    else
                    {
                        Insights.Track("No code scanned");
                        UserDialogs.Instance.Alert(Texts.RegistrationCantReadQRMessage, Texts.RegistrationCantReadQRTitle, Texts.ButtonTextOK);
                    }
                    Insights.Track("Exit ReadQRCodeAsync");
                }));
            }
        }

        /// <summary>
        /// Resolves the scanner and remote service from DependencyService and keeps the caller's
        /// navigation stack for all pushes and pops.
        /// </summary>
        public RegistrationViewModel(INavigation navigation) : base()
        {
            this.scanner = Xamarin.Forms.DependencyService.Get<IBarCodeScanner>();
            remoteService = Xamarin.Forms.DependencyService.Get<IRemoteService>();
            this.navigation = navigation;
        }
        #endregion
    }
}
